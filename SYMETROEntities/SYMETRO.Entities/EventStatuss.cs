/*
 * Fills the lookup collection with one EventStatus per row of the given table, in order.
 */
using System.Data;

namespace SYMETRO.Entities
{
	/// <summary>
	/// Collection of event statuses
	/// </summary>
	public class EventStatuss : ExtendedDataLookups
	{
		#region overloads
        public EventStatuss(DataTable table)
		{
			foreach (DataRow row in table.Rows)
				this.Add(new EventStatus(row));
		}
		#endregion overloads
	}
}
