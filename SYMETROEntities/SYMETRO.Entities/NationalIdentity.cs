using System.Data;

namespace SYMETRO.Entities
{
    /// <summary>
    /// This class holds the National Identity information
    /// </summary>
    public class NationalIdentity : ExtendedDataLookup 
    {
        /// <summary>
        /// Contructor.
        /// </summary>
        /// <param name="row">DataRow from database.</param>
        public NationalIdentity(DataRow row) : base (row)
        {
        }
    }
}
