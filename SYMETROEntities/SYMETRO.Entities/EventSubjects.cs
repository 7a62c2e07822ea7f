/*
 * Builds the event subject lookup collection by adding one EventSubject for each table row, in
 * order.
 */
using System.Data;

namespace SYMETRO.Entities
{
	/// <summary>
	/// Collection of event subjects
	/// </summary>
	public class EventSubjects : ExtendedDataLookups
	{
		#region overloads
        public EventSubjects(DataTable table)
		{
			foreach (DataRow row in table.Rows)
				this.Add(new EventSubject(row));
		}
		#endregion overloads
	}
}
