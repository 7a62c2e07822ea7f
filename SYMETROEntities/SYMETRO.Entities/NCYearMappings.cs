using System.Data;
using System.Collections;

namespace SYMETRO.Entities
{
    /// <summary>
    /// Holds a collection of NCYearMapping objects.
    /// </summary>
    public class NCYearMappings : ArrayList
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="dtTable">DataTable containing the rows to initialise from.</param>
        public NCYearMappings(DataTable dtTable)
        {
            // Rows are kept in table order, and GetNCYear uses that order.
            foreach(DataRow row in dtTable.Rows)
            {
                NCYearMapping ncYearMap = new NCYearMapping(row);
                Add(ncYearMap);
            }
        }

        /// <summary>
        /// Returns NCYearId corresponding to YearId.
        /// </summary>
        /// <param name="YearId">Year Id for which NCYearId has to be returned.</param>
        /// <returns>The NCYearId, or 0 if no mapping exists.</returns>
        public int GetNCYear(int YearId)
        {
            // 0 stands for "no mapping"; only the first match for a year is used.
            int NCYearId = 0;
            foreach(NCYearMapping ncYearMap in this)
            {
                if(ncYearMap.YearId == YearId)
                {
                    NCYearId = ncYearMap.NCYearId;
                    break;
                }
            }
            return NCYearId;
        }
    }
}
