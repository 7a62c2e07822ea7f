using System.Data;

namespace SYMETRO.Entities
{
	/// <summary>
	/// A lookup value read from a row's id, code, description and active columns.
	/// </summary>
	public class DataLookup : AbstractDataLookup
	{
		protected DataLookup()
		{
		}

		public DataLookup(DataRow row)
		{
			SqlBinding.BindAttribute(row, "id", id);
			SqlBinding.BindAttribute(row, "code", code);
			SqlBinding.BindAttribute(row, "description", description);
			SqlBinding.BindAttribute(row, "active", active);
		}
	}

	/// <summary>
	/// A list of lookup values.
	/// </summary>
	public class DataLookupCollection : AbstractCollection
	{
	}
}
