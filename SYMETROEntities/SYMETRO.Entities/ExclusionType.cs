using System.Data;
using SYMETRO.Entities;

namespace SYMETRO.Entities
{
	public class ExclusionType : ExtendedDataLookup
	{
		#region overloads
        public ExclusionType(DataRow row) : base(row) {}
		#endregion overloads
	}
}
