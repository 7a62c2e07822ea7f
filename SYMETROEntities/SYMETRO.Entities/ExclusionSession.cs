using System.Data;
using SYMETRO.Entities;

namespace SYMETRO.Entities
{
	public class ExclusionSession : ExtendedDataLookup
	{
		#region overloads
        public ExclusionSession(DataRow row) : base(row) {}
		#endregion overloads
	}
}
