using System.Data;

namespace SYMETRO.Entities
{
	/// <summary>
	/// AsylumStatus is an ExtendedDataLookup.
	/// </summary>
	public class AsylumStatus : ExtendedDataLookup
	{
		/// <summary>
		/// A lookup entry built from one data row.
		/// </summary>
		public AsylumStatus(System.Data.DataRow row):base(row)
		{
		}
	}
}
