using System.Data;

namespace SYMETRO.Entities
{
	/// <summary>
	/// A lookup value of the school's lookup tables, read from a row's id, code, description and
	/// active columns.
	/// </summary>
	public class ExtendedDataLookup : DataLookup
	{
		public ExtendedDataLookup()
		{
		}

		public ExtendedDataLookup(DataRow row) : base(row)
		{
		}
	}

	/// <summary>
	/// A list of ExtendedDataLookup values.
	/// </summary>
	public class ExtendedDataLookups : AbstractCollection
	{
	}
}
