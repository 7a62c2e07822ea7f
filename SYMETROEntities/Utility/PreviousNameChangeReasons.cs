using System.Data;
using SYMETRO.Entities;

namespace Utility
{
	/// <summary>
	/// A reason for a change of name.
	/// </summary>
	public class PreviousNameChangeReason : ExtendedDataLookup
	{
		public PreviousNameChangeReason(DataRow row) : base(row)
		{
		}
	}

	/// <summary>
	/// The reasons for a change of name, one per table row in table order.
	/// </summary>
	public class PreviousNameChangeReasons : ExtendedDataLookups
	{
		public PreviousNameChangeReasons(DataTable table)
		{
			foreach (DataRow row in table.Rows)
				Add(new PreviousNameChangeReason(row));
		}
	}
}
