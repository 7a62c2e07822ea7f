using System.Data;

namespace SYMETRO.Entities
{
	/// <summary>
	/// Collection of event times
	/// </summary>
	public class EventTimes : ExtendedDataLookups
	{
		#region overloads
        /// <summary>
        /// One entry is added per row, in table row order. An empty table gives an empty list.
        /// </summary>
        public EventTimes(DataTable table)
		{
			foreach (DataRow row in table.Rows)
				this.Add(new EventTime(row));
		}
		#endregion overloads
	}
}
