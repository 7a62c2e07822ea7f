using System.Data;

namespace SYMETRO.Entities
{
	/// <summary>
	/// A positive behaviour outcome lookup value.
	/// </summary>
	public class PosOutcome : ExtendedDataLookup
	{
		public PosOutcome(DataRow row) : base(row)
		{
		}
	}

	/// <summary>
	/// The positive behaviour outcomes, one per table row in table order.
	/// </summary>
	public class PosOutcomes : ExtendedDataLookups
	{
		public PosOutcomes(DataTable table)
		{
			foreach (DataRow row in table.Rows)
				Add(new PosOutcome(row));
		}
	}
}
