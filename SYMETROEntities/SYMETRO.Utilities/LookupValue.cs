using System.Data;
using SYMETRO.Entities;

namespace SYMETRO.Utilities
{
	/// <summary>
	/// A value of a named lookup list, read from one row of the lookups table (id, code, description, active).
	/// </summary>
	public class LookupValue : DataLookup
	{
		public LookupValue(DataRow row) : base(row)
		{
		}
	}
}
