using System.Data;
using SYMETRO.Entities;

namespace SYMETRO.Entities
{
	/// <summary>
	/// Summary description for StudentExclusionAppealResult.
	/// </summary>
	public class ExclusionAppealResult : ExtendedDataLookup
	{
        /// <summary>
        /// All row binding is done by the ExtendedDataLookup base.
        /// </summary>
        public ExclusionAppealResult(DataRow row) : base(row) {}
	}
}
