using System.Data;

namespace SYMETRO.Entities
{
	public class ExclusionTypes : ExtendedDataLookups
	{
		#region overloads
        public ExclusionTypes(DataTable table)
		{
			foreach (DataRow row in table.Rows)
				this.Add(new ExclusionType(row));
		}
		#endregion overloads
	}
}
