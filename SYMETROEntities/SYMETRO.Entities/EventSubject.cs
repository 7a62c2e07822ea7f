/*
 * Event subject lookup entry; the base constructor does all binding from the row.
 */
using System.Data;

namespace SYMETRO.Entities
{
	public class EventSubject : ExtendedDataLookup
	{
		#region overloads
        public EventSubject(DataRow row) : base(row) {}
		#endregion overloads
	}
}
