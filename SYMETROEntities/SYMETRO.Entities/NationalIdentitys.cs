using System.Data;

namespace SYMETRO.Entities
{
    /// <summary>
    /// Collection of objects of National Identity type
    /// </summary>
    public class NationalIdentitys : ExtendedDataLookups
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="table">DataTable containing the rows to initialise from.</param>
        public NationalIdentitys(DataTable table) 
        {
            foreach (DataRow row in table.Rows) 
            {
                // Every row is added; this does not check for duplicates.
                base.Add(new NationalIdentity(row));
            }
        }
    }
}
