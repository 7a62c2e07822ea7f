/*
 * Wraps each row of a DataTable as a SourceofLivingArrangement lookup entry and adds the entries
 * to the collection in row order.
 */
namespace SYMETRO.Entities
{
    /// <summary>
    /// Summary description for SourceofLivingArrangement.
    /// </summary>
    public class SourceofLivingArrangement : ExtendedDataLookup
    {

        public SourceofLivingArrangement(System.Data.DataRow row) : base(row)
        {
        }

    }

    /// <summary>
    /// Summary description for SourceofLivingArrangements.
    /// </summary>
    public class SourceofLivingArrangements : ExtendedDataLookups
    {
        #region Constructors

        public SourceofLivingArrangements(System.Data.DataTable table)
        {
            // Each row goes unchanged to the ExtendedDataLookup base constructor.
            foreach (System.Data.DataRow row in table.Rows)
                this.Add(new SourceofLivingArrangement(row));
        }

        #endregion

    }
}
