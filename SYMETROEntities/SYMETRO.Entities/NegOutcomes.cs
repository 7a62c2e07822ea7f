using System.Data;

namespace SYMETRO.Entities
{
    /// <summary>
    /// Holds a collection of NegOutcome objects.
    /// </summary>
    public class NegOutcomes : ExtendedDataLookups
    {

        /// <summary>
        /// Constructor.
        /// </summary>
        public NegOutcomes() 
        {
        }
        
        /// <summary>
        /// Constructor, sets up object from a database DataTable.
        /// </summary>
        /// <param name="table">DataTable containing the rows to initialise from.</param>
        public NegOutcomes(DataTable table) 
        {
            foreach (DataRow row in table.Rows) 
            {
                // Each row becomes a NegOutcome; nothing here filters rows or checks for
                // duplicates.
                Add(new NegOutcome(row));
            }
        }

    }

}
