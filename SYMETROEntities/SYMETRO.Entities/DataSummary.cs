/*
 * Reads a run of consecutive tables from a result set, starting at a given index. The run is a
 * header table (name, data set count, delete flag, message), a control table with one row per
 * section, and then one data table per section in control-row order. Each section gets its data
 * table attached, and that table is renamed to the section's entity. activeTable is left pointing
 * at the last table consumed.
 */
#region Using directives

using System;
using System.Data;

#endregion

namespace SYMETRO.Entities {
    public class DataSummary {
        
        #region Fields

        private string name="";
        private bool canDelete;
        private string message="";
        /// <summary>
        /// Public, and left at the index of the last table read, so a caller can continue with the
        /// next table.
        /// </summary>
        public int activeTable;
        private int numDataSets;
        private int numRows;
        private DataSummarySections sections = new DataSummarySections();
        #endregion

        #region Constructors

        /// <summary>
        /// For example, with tableId 4 and two control rows: the header is table 4, the control
        /// table is 5, and the sections take 6 and 7. activeTable ends at 7, and too few tables
        /// throws an index error.
        /// </summary>
        public DataSummary( int tableId, DataTableCollection tables ){
            activeTable = tableId;
            readHeader(tables[activeTable]);
            processControlData(tables[++activeTable]);
            foreach( DataSummarySection section in Sections){
                activeTable++;
                section.Data = tables[activeTable];
                // The rename changes the table in the caller's collection itself, not a copy held
                // here.
                tables[activeTable].TableName = section.Entity;
            }
        }
        #endregion

        #region Public Properties

        public int NumRows{
            get { return numRows; }
            set { numRows = value; }
        }

        public string Name{
            get { return name; }
        }

        public bool CanDelete{
            get { return canDelete; }
        }

        public string Message{
            get { return message; }
        }

        public int NumDataSets{
            get { return numDataSets; }
        }

        public DataSummarySections Sections{
            get { return sections; }
        }

        #endregion

        #region Private Functions

        private void readHeader(DataTable table){
            // Only the first row is read, by column position 0 to 3. An empty header table throws.
            name = table.Rows[0][0].ToString();
            if( table.Rows[0][1].ToString().Equals("") ){
                numDataSets = 0;
            }
            else{
                // int.Parse throws on text that is not an integer; only an empty value maps to 0.
                numDataSets = int.Parse(table.Rows[0][1].ToString());            
            }
            // The comparison is case-sensitive. Empty, F or False gives false, and T or True gives
            // true. Any other text leaves canDelete at its default, false.
            if( table.Rows[0][2].ToString().Equals("") || table.Rows[0][2].ToString().Equals("F") || table.Rows[0][2].ToString().Equals("False") ){
                canDelete = false;
            }
            else 
                if( table.Rows[0][2].ToString() == "T" || table.Rows[0][2].ToString() == "True" ){
                    canDelete = true;
                }
            message = table.Rows[0][3].ToString();
        }

        private void processControlData(DataTable table){
            foreach( DataRow row in table.Rows ){
                sections.Add(new DataSummarySection( row ));
            }
        }
        #endregion
        /// <summary>
        /// True when there are no sections or when every section's table has zero rows. It assumes
        /// each section's Data has been set, as the constructor does.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                foreach(DataSummarySection section in Sections)
                {
                    if (section.Data.Rows.Count > 0)
                    {
                        return false;
                    }
                }
                return true;
            }
        }
	}
}
