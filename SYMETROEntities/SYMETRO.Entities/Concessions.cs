using System.Data;

namespace SYMETRO.Entities
{
	/// <summary>
	/// Concessions is a collection of Concessions.
	/// </summary>
	public class Concessions : AbstractCollection 
	{
		/// <summary>
		/// One concession per row; each is built without documents, because those only load from a
		/// data set.
		/// </summary>
		public Concessions(System.Data.DataTable table)
		{
			foreach (DataRow row in table.Rows)
				this.Add(new Concession(row));
		}
 
	}
}
