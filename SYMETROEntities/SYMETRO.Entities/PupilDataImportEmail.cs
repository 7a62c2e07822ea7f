/*
 * Carries one pupil's email entry for the import, with its values kept in attribute objects.
 * Populate reads only the person_id and tagid columns from a row; the email text, location and
 * category type stay at their defaults until their setters are called.
 */
using System;
using System.Data;


namespace SYMETRO.Entities
{
    /// <summary>
    /// Summary description for Email.
    /// </summary>
    public class PupilDataImportEmail
    {
        #region Public Properties

        /// <summary>
        /// Each integer or string property reads and writes the Value of its attribute field, so
        /// any rules that attribute applies also apply to assignments made here.
        /// </summary>
        public Int32 TagID
        {
            get { return tagID.Value; }
            set { tagID.Value = value; }
        }

        public Int32 PersonID
        {
            get { return personID.Value; }
            set { personID.Value = value; }
        }

        public String Email
        {
            get { return email.Value; }
            set { email.Value = value; }
        }

        public Location ELocation
        {
            get { return emailLocation; }
            set { emailLocation = value; }
        }

        public CategoryType Etype
        {
            get { return emailType; }
            set { emailType = value; }
        }

        #endregion

        #region Public Methods

        public PupilDataImportEmail()
        {
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Reads only the column objects for person_id and tagid from the collection, so a row that
        /// lacks either column gives a null column to the binder.
        /// </summary>
        public PupilDataImportEmail(DataRow dataRow, DataColumnCollection columns)
        {
            Populate(dataRow, columns);
        }

        #endregion

        #region Public Methods

        public void Populate(DataRow dataRow, DataColumnCollection columns)
        {
            SqlBinding.BindAttribute(dataRow, columns["person_id"], personID);
            SqlBinding.BindAttribute(dataRow, columns["tagid"], tagID);
            // Only personID's change flag is cleared after binding; tagID keeps whatever flag the
            // binding left on it.
            personID.ClearChangeFlag();
        }

        public void BuildImportXML(DatabaseXMLParameter xmlParameter)
        {
        }

        #endregion

        #region Public Static Methods

        /// <summary>
        /// The isSurnameForename argument is ignored: every call returns the same eight column
        /// names in the same order.
        /// </summary>
        public static string[] GetPopulateXMLColumnNames(bool isSurnameForename)
        {
            return new string[] { "upn", "adno", "forename", "surname", "surnameforename", "gender", "dob", "tagid" };
        }

        #endregion

        #region Data Elements

        [DataDictionaryAttribute("")]
        private IntegerAttribute tagID = new IntegerAttribute(InformationDomainEnum.None);
        [DataDictionaryAttribute("")]
        private IntegerAttribute personID = new IntegerAttribute(InformationDomainEnum.None);
        [DataDictionaryAttribute("")]
        private StringAttribute email = new StringAttribute(InformationDomainEnum.None);
        private Location emailLocation;
        private CategoryType emailType;
        #endregion

    }
}
