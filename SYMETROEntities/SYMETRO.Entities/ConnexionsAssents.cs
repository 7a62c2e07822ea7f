using System.Data;

namespace SYMETRO.Entities
{
	/// <summary>
	/// ConnexionsAssents is a collection of ConnexionsAssent's.
	/// </summary>
	public class ConnexionsAssents : ExtendedDataLookups
	{
		/// <summary>
		/// Adds one lookup entry per table row, in table order.
		/// </summary>
		public ConnexionsAssents(System.Data.DataTable table)
		{
			foreach (DataRow row in table.Rows)
				this.Add(new ConnexionsAssent(row));
		}

	}
}
