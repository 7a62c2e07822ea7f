using System.Data;

namespace SYMETRO.Entities
{
	/// <summary>
	/// Collection of exclusion appeal results
	/// </summary>
	public class ExclusionAppealResults : ExtendedDataLookups
	{
        /// <summary>
        /// One entry is added per row, in table row order. An empty table gives an empty list.
        /// </summary>
        public ExclusionAppealResults(DataTable table)
		{
			foreach (DataRow row in table.Rows)
				this.Add(new ExclusionAppealResult(row));
		}
	}
}
