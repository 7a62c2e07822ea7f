using System.Data;

namespace SYMETRO.Entities
{
	/// <summary>
	/// AsylumStatuss is a collection of AsylumStatus's.
	/// </summary>
	public class AsylumStatuss : ExtendedDataLookups
	{
		/// <summary>
		/// Adds one lookup entry per table row, in table order.
		/// </summary>
		public AsylumStatuss(System.Data.DataTable table)
		{
			foreach (DataRow row in table.Rows)
				this.Add(new AsylumStatus(row));
		}

	}
}
