using System.Data;

namespace SYMETRO.Entities
{
	/// <summary>
	/// ConcessionType is an ExtendedDataLookup.
	/// </summary>
	public class ConcessionType : ExtendedDataLookup
	{
        /// <summary>
        /// A lookup entry built from one data row; the empty constructor allows one to be built
        /// with no row.
        /// </summary>
        public ConcessionType(System.Data.DataRow row) : base(row)
		{
		}
        public ConcessionType()
        {
        }
	}
}
