using System.Data;

namespace SYMETRO.Entities
{
	/// <summary>
	/// ConnexionsAssent is an ExtendedDataLookup.
	/// </summary>
	public class ConnexionsAssent : ExtendedDataLookup
	{
		/// <summary>
		/// A lookup entry built from one data row.
		/// </summary>
		public ConnexionsAssent(System.Data.DataRow row):base(row)
		{
		}
	}
}
