/*
 * Carries one pupil's telephone entry for the import, with its values kept in attribute objects.
 * Populate binds only the person_id and tagid columns from a row; the phone number, location and
 * phone type stay at their defaults until their setters are called.
 */
using System;

using System.Data;


namespace SYMETRO.Entities
{
    /// <summary>
    /// Summary description for Telephone.
    /// </summary>
    [DataDictionaryAttribute("")]
    public class PupilDataImportTelephone
    {
        #region Public Properties

        /// <summary>
        /// The integer and string properties pass through to their attribute's Value, so reads and
        /// writes go through that attribute's handling.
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

        public String PhoneNumber
        {
            get { return phoneNumber.Value; }
            set { phoneNumber.Value = value; }
        }

        public Location PhoneLocation
        {
            get { return location; }
            set { location = value; }
        }

        public CategoryType PhoneType
        {
            get { return phoneType; }
            set { phoneType = value; }
        }

        #endregion

        #region Public Methods

        public PupilDataImportTelephone()
        {
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Looks up the person_id and tagid columns in the collection passed in, so both columns
        /// must be present for binding to find them.
        /// </summary>
        public PupilDataImportTelephone(DataRow dataRow, DataColumnCollection columns)
        {
            Populate(dataRow, columns);
        }

        #endregion

        #region Public Methods

        public void Populate(DataRow dataRow, DataColumnCollection columns)
        {
            SqlBinding.BindAttribute(dataRow, columns["person_id"], personID);
            SqlBinding.BindAttribute(dataRow, columns["tagid"], tagID);
            // Clears the change flag on personID only; tagID keeps whatever flag binding left on
            // it.
            personID.ClearChangeFlag();
        }

        public void BuildImportXML(DatabaseXMLParameter xmlParameter)
        {
        }

        #endregion

        #region Public Static Methods

        /// <summary>
        /// The isSurnameForename argument has no effect: the same eight column names come back in
        /// the same order for either value.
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
        private StringAttribute phoneNumber = new StringAttribute(InformationDomainEnum.None);
        /// <summary>
        /// Location and phone type are plain fields rather than attributes, so they are not bound
        /// from the row by Populate.
        /// </summary>
        private Location location;
        private CategoryType phoneType;

        #endregion

    }
}
