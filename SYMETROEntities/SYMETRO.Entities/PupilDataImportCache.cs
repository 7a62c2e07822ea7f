/*
 * Holds the academic start and end dates used by the pupil data import, in static fields shared by
 * every caller. Populate fills them from the first row of the first table in a DataSet and sets
 * Initialised, so callers should check Initialised before reading the two date attributes.
 */
using System.Data;
using System.Security.Permissions;


namespace SYMETRO.Entities
{
	/// <summary>
	/// Cache for the pupil data import
	/// </summary>
    public class PupilDataImportCache  
	{
		#region constant values

        private const string MSG_CACHE_NOT_INITIALISED = "Pupil Import Cache is not initialised";
		const int ACADEMIC_YEAR_DATE_TABLE				= 0;
		const int ACADEMIC_YEAR_TABLE					= 1;

		#endregion

		#region private data members

		private static bool			initialised = false;
		/// <summary>
		/// Both date attributes are built once with the cache's database minimum and maximum dates
		/// as bounds, and Populate binds new values into these same objects.
		/// </summary>
		private static DateAttribute academicStartDate	= new DateAttribute(Cache.DBMinDate, Cache.DBMaxDate, InformationDomainEnum.None);
		private static DateAttribute academicEndDate	= new DateAttribute(Cache.DBMinDate, Cache.DBMaxDate, InformationDomainEnum.None);

		#endregion

		#region public properties 

        #region Cache Prepopulated values

		public static bool Initialised
		{
			get { return initialised; }
		}

		/// <summary>
		/// Academic Start Date of the current Academic Year
		/// </summary>
		public static DateAttribute AcademicStartDateAttribute
		{
			get	{ return academicStartDate; }
		}

        /// <summary>
		/// Academic End Date of the current Academic Year
		/// </summary>
		public static DateAttribute AcademicEndDateAttribute
		{
			get { return academicEndDate; }
		}
		#endregion

		#endregion

		#region constructor, populate & verify

		public static void Populate(DataSet dataSet)
		{
            // If the academic year table has no rows, the dates keep their earlier values and
            // initialised is still set to true below.
            if (dataSet.Tables[ACADEMIC_YEAR_DATE_TABLE].Rows.Count > 0)
            {
                SqlBinding.BindAttribute(dataSet.Tables[ACADEMIC_YEAR_DATE_TABLE].Rows[0], dataSet.Tables[ACADEMIC_YEAR_DATE_TABLE].Columns["acad_start_date"], academicStartDate);
                SqlBinding.BindAttribute(dataSet.Tables[ACADEMIC_YEAR_DATE_TABLE].Rows[0], dataSet.Tables[ACADEMIC_YEAR_DATE_TABLE].Columns["acad_end_date"], academicEndDate);
            }

			initialised = true;
		}
		#endregion
	}
}
