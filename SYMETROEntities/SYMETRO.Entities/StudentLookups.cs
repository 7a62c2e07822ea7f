/*
 * Lookup lists for service-children indicators, their sources and Welsh speaking. Each one wraps
 * every row of a data table in its item type, in row order, so an empty table gives an empty list.
 */
namespace SYMETRO.Entities
{
    using System.Data;

    public class ServiceChildrenEducationIndicator : ExtendedDataLookup
    {
        /// <summary>
        /// Row handling is left to ExtendedDataLookup; this subclass only fixes the item type.
        /// </summary>
        public ServiceChildrenEducationIndicator(DataRow row) : base(row) { }
    }

    public class ServiceChildrenEducationIndicators : ExtendedDataLookups
    {
        /// <summary>
        /// Adds one indicator per row of the table passed in.
        /// </summary>
        public ServiceChildrenEducationIndicators(DataTable table)
        {
            foreach (DataRow row in table.Rows)
            {
                Add(new ServiceChildrenEducationIndicator(row));
            }
        }
    }

    public class SourceofServiceChildren : ExtendedDataLookup
    {
        public SourceofServiceChildren(DataRow row) : base(row) { }
    }

    public class SourceofServiceChildrens : ExtendedDataLookups
    {
        /// <summary>
        /// Adds one item per row of the table passed in, in the same way as the indicator list.
        /// </summary>
        public SourceofServiceChildrens(DataTable table)
        {
            foreach (DataRow row in table.Rows)
            {
                Add(new SourceofServiceChildren(row));
            }
        }
    }

    public class SpeakWelsh : ExtendedDataLookup
    {
        public SpeakWelsh(DataRow row) : base(row) { }
    }

    public class SpeakWelshs : ExtendedDataLookups
    {
        /// <summary>
        /// Adds one item per row of the table passed in, matching the other lookup lists here.
        /// </summary>
        public SpeakWelshs(DataTable table)
        {
            foreach (DataRow row in table.Rows)
            {
                Add(new SpeakWelsh(row));
            }
        }
    }

}
