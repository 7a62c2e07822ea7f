using System.Data;
using SYMETRO.Entities;

namespace SYMETRO.Entities
{
	/// <summary>
	/// Summary description for ExclusionReason.
	/// </summary>
	public class ExclusionReason : ExtendedDataLookup
	{
		public ExclusionReason(DataRow row) : base(row) {}
	}
}
