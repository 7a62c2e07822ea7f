/*
 * Builds a collection of tagged lookup entries from a DataTable or any sequence of DataRows,
 * adding one LookUpType per row in row order, and filters the entries by tag. The filter returns
 * null rather than an empty list when nothing matches.
 */
using System.Collections;
using System.Collections.Generic;

namespace SYMETRO.Entities
{
    /// <summary>
    /// LookUpTypes Collection
    /// </summary>
    public class LookUpTypes : ExtendedDataLookups
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public LookUpTypes()
            : base()
        { }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="table"></param>
        public LookUpTypes(System.Data.DataTable table)
        {
            // Each LookUpType built from a row also binds that row's tag column.
            foreach (System.Data.DataRow row in table.Rows)
            {
                Add(new LookUpType(row));
            }
        }

        /// <summary>
        /// LookUpTypes Constructor
        /// </summary>
        /// <param name="dataRows"></param>
        public LookUpTypes(IEnumerable<System.Data.DataRow> dataRows)
        {
            foreach (System.Data.DataRow row in dataRows)
            {
                Add(new LookUpType(row));
            }
        }

        /// <summary>
        /// Filter for LookUp Type
        /// </summary>
        /// <returns></returns>
        public List<LookUpType> GetTaggedEntities(string tag)
        {
            List<LookUpType> taggedEntities = new List<LookUpType>();
            foreach (LookUpType lookUpType in this)
            {
                // String == is ordinal and case-sensitive, so "a" does not match "A", and a null
                // argument matches only entries whose Tag is also null.
                if (lookUpType.Tag == tag)
                {
                    taggedEntities.Add(lookUpType);
                }
            }
            // For example, entries tagged A, B, A filtered by A give a two-item list in collection
            // order, while filtering by C gives null. Callers must therefore check for null before
            // iterating.
            if (taggedEntities.Count > 0)
            {
                return taggedEntities;
            }
            return null;
        }
    }
}
