using System.Data;

namespace SYMETRO.Entities
{
    /// <summary>
	/// ConcessionTypes is a collection of ConcessionTypes.
    /// </summary>
    public class ConcessionTypes : ExtendedDataLookups
    {
        /// <summary>
        /// Adds one type per table row; this is the list the concession type attribute is resolved
        /// against.
        /// </summary>
        public ConcessionTypes(System.Data.DataTable table)
        {
            foreach (DataRow row in table.Rows)
                this.Add(new ConcessionType(row));
        }
 
    }
}
