using System.Data;

namespace SYMETRO.Entities
{
	/// <summary>
	/// The consents a pupil's parents gave, one per table row (id, code, description, active).
	/// </summary>
	public class ParentalConsents : AbstractCollection
	{
		public ParentalConsents()
		{
		}

		public ParentalConsents(DataTable table)
		{
			foreach (DataRow row in table.Rows)
				Add(new ParentalConsent(row));
		}
	}
}
