using System.Data;

namespace SYMETRO.Entities
{
	/// <summary>
	/// ConcessionStatus is an ExtendedDataLookup.
	/// </summary>
	public class ConcessionStatus : ExtendedDataLookup
	{
		/// <summary>
		/// A lookup entry built from one data row.
		/// </summary>
		public ConcessionStatus(System.Data.DataRow row):base(row)
		{
		}
	}
}
