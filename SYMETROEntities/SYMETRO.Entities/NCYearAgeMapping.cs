using System.Data;

namespace SYMETRO.Entities
{
    /// <summary>
    /// Maps a national curriculum year to an age.
    /// </summary>
    public class NCYearAgeMapping
    {
	    /// <summary>
	    /// Ages outside 0–100 are outside the attribute's range.
	    /// </summary>
	    protected IntegerAttribute age = new IntegerAttribute(0, 100, InformationDomainEnum.STU_NCYearLookupsBag);
	    protected NationalCurriculumYear ncYear = new NationalCurriculumYear();

        /// <summary>
        /// Constructor.
        /// </summary>
        public NCYearAgeMapping()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="row">DataRow to initialise values from.</param>
        /// <param name="cols">A DataColumnCollection with the columns in row.</param>
        public NCYearAgeMapping(DataRow row, DataColumnCollection cols) 
        {
            Populate(row, cols);
        }

        /// <summary>
        /// Initialises the NCYearAgeMapping with values from a DataRow.
        /// </summary>
        /// <param name="row">DataRow with values to populate from.</param>
        /// <param name="cols">A DataColumnCollection with the columns in row (used for optimisation).</param>
        public void Populate(DataRow row, DataColumnCollection cols) 
        {
            // Looking up the column by DataColumn avoids a name lookup on every row.
            SqlBinding.BindAttribute(row,cols["age"],this.age);

            // The NC year is read from the same row, so each row carries both the year and its
            // age.
            ncYear = new NationalCurriculumYear(null, row);
        }

        /// <summary>
        /// Gets / Sets the age.
        /// </summary>
        public int Age 
        {
            get { return age.Value; }
            set { age.Value = value; }
        }

        /// <summary>
        /// Gets / Sets the ncYear.
        /// </summary>
        public NationalCurriculumYear NCYear 
        {
            get { return ncYear; }
            set { ncYear = value; }
        }
    }
}
