using System.Data;

namespace SYMETRO.Entities
{
	/// <summary>
	/// A category of Student Course Outcomes that are for Negative Outcomes Only
	/// Immutable entity
	/// </summary>
	public class NegOutcome : ExtendedDataLookup
	{
		/// <summary>
		/// Constructor, sets up object from a database DataRow.
		/// </summary>
		/// <param name="row">DataRow from database.</param>
		public NegOutcome(DataRow row) : base(row)
		{
		}

	}
}
