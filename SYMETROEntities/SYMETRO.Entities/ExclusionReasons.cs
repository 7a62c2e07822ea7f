using System.Data;

namespace SYMETRO.Entities
{
	/// <summary>
	/// Collection of exclusion reasons
	/// </summary>
	public class ExclusionReasons : ExtendedDataLookups
	{
		public ExclusionReasons(DataTable table)
		{
			foreach (DataRow row in table.Rows)
				this.Add(new ExclusionReason(row));
		}
	}
}
