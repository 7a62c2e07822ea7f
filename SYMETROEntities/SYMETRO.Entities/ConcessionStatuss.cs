using System.Data;

namespace SYMETRO.Entities
{
	/// <summary>
	/// ConcessionStatuss is a collection of ConcessionStatus's.
	/// </summary>
	public class ConcessionStatuss : ExtendedDataLookups
	{
		/// <summary>
		/// Adds one lookup entry per table row, in table order.
		/// </summary>
		public ConcessionStatuss(System.Data.DataTable table)
		{
			foreach (DataRow row in table.Rows)
				this.Add(new ConcessionStatus(row));
		}

	}
}
