/*
 * Builds the event location lookup collection, adding one EventLocation per table row in row
 * order.
 */
using System.Data;

namespace SYMETRO.Entities
{
	/// <summary>
	/// Collection of event locations
	/// </summary>
	public class EventLocations : ExtendedDataLookups
	{
		#region overloads
        public EventLocations(DataTable table)
		{
			foreach (DataRow row in table.Rows)
				this.Add(new EventLocation(row));
		}
		#endregion overloads
	}
}
