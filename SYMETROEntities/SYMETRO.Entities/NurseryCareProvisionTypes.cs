namespace SYMETRO.Entities
{
    /// <summary>
    /// A collection of Nursery Care Provision Type wrapper classes
    /// </summary>
    public class NurseryCareProvisionTypes : ExtendedDataLookups
    {
        /// <summary>
        /// Default constructor for the collection
        /// </summary>
        public NurseryCareProvisionTypes() : base()
        {
        }

        /// <summary>
        /// Adds one NurseryCareProvisionType per table row; an empty table gives an empty
        /// collection.
        /// </summary>
        public NurseryCareProvisionTypes(System.Data.DataTable table) 
            : this()
        {
            foreach (System.Data.DataRow row in table.Rows)
            {
                Add(new NurseryCareProvisionType(row));
            }
        }
    }
}
