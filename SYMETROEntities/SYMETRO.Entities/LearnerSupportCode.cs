/*
 * Turns lookup rows into learner support codes: LearnerSupportCodes adds one LearnerSupportCode
 * per table row through the base row constructor.
 */
using System.Data;

namespace SYMETRO.Entities
{
	/// <summary>
	/// Summary description for LearnerSupportCode.
	/// </summary>
	public class LearnerSupportCode : ExtendedDataLookup
	{
		public LearnerSupportCode(DataRow row) : base(row){}
	}

	public class LearnerSupportCodes : ExtendedDataLookups
	{
		public LearnerSupportCodes(DataTable table)
		{
			foreach(DataRow row in table.Rows)
			{
				Add(new LearnerSupportCode(row));
			}
		}
	}
}
