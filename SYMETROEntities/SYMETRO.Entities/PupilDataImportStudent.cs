/*
 * Represents one pupil row in a data import, keeping each field in an attribute object behind a
 * public property. Populate binds a different set of columns depending on the import type and then
 * clears the change flags of the person id and admission number. BuildImportXML writes the
 * identifying fields as one row of an XML parameter under the column names from
 * GetPopulateXMLColumnNames. PupilDataImportStudents creates these objects row by row, matches
 * them against each other and drives the XML building across the whole list.
 */
using System;
using System.Data;
using SYMETRO.AttributeCommon;
using SYMETRO.EntityCommon;

namespace SYMETRO.Entities
{
	#region PupilDataImportStudent

    [DataDictionaryAttribute("")]
	public class PupilDataImportStudent
	{
		[DataDictionaryAttribute("")]
		IntegerAttribute tagID = new IntegerAttribute(InformationDomainEnum.itNone);
		public int TagID
		{
			get { return tagID.Value; }
			set { tagID.Value = value; }		
		}

        [DataDictionaryAttribute("")]
        IntegerAttribute personID = new IntegerAttribute(InformationDomainEnum.itNone);
        public int PersonID
        {
            get { return personID.Value; }
            set { personID.Value = value; }
        }

		[DataDictionaryAttribute("")]
		StringAttribute surname = new StringAttribute(0, 40, InformationDomainEnum.itNone);
        public string Surname
        {
            get { return surname.Value; }
            set { surname.Value = value; }
        }

		[DataDictionaryAttribute("")]
		StringAttribute forename = new StringAttribute(0, 40, InformationDomainEnum.itNone); 
        public string Forename
        {
            get { return forename.Value; }
            set { forename.Value = value; }
        }

        /// <summary>
        /// Not bound by Populate; it is set only through its property, yet it is written to the
        /// import XML and used for matching.
        /// </summary>
        [DataDictionaryAttribute("")]
        StringAttribute surnameForename = new StringAttribute(0, 80, InformationDomainEnum.itNone); 
        public string SurnameForename
        {
            get { return surnameForename.Value; }
            set { surnameForename.Value = value; }
        }

		[DataDictionaryAttribute("")]
		StringAttribute gender = new StringAttribute(0, 1, InformationDomainEnum.itNone);
		public string Gender
        {
            get { return gender.Value; }
            set { gender.Value = value; }
        }

		[DataDictionaryAttribute("")]
		DateAttribute dob = new DateAttribute(Cache.DBMinDate, Cache.DBMaxDate, InformationDomainEnum.itNone);
        public DateTime DOB
        {
            get { return dob.Value; }
            set { dob.Value = value; }
        }

		/// <summary>
		/// Filled from student_upn, and only for UCAS rows; the UPN that is written to XML and used
		/// for matching is UPNFromFile, bound from the upn column.
		/// </summary>
		[DataDictionaryAttribute("")]
		StringAttribute upnFromDatabase = new StringAttribute(0, 40, InformationDomainEnum.itNone);
        public string UPNFromDatabase
        {
            get { return upnFromDatabase.Value; }
            set { upnFromDatabase.Value = value; }
        }

		[DataDictionaryAttribute("")]
		StringAttribute admissionNo = new StringAttribute(0, 10, InformationDomainEnum.itNone);
        public string AdmissionNo
        {
            get { return admissionNo.Value; } 
            set { admissionNo.Value = value; }
        }

        [DataDictionaryAttribute("")]
        StringAttribute schoolName = new StringAttribute(0, 100, InformationDomainEnum.itNone); 
        public string SchoolName
        {
            get { return schoolName.Value; }
            set { schoolName.Value = value; }
        }

		[DataDictionaryAttribute("")]
		StringAttribute upnFromFile = new StringAttribute(0, 40, InformationDomainEnum.itNone);
        public string UPNFromFile
        { 
            get { return upnFromFile.Value; }
            set { upnFromFile.Value = value; }
        }

        [DataDictionaryAttribute("")]
        StringAttribute status = new StringAttribute(0, 1, InformationDomainEnum.itNone); 
        public string Status
        {
            get { return status.Value; }
            set { status.Value = value; }
        }

        /// <summary>
        /// This field and ucasCode are neither bound by Populate nor written by BuildImportXML;
        /// they are reached only through their properties.
        /// </summary>
        [DataDictionaryAttribute("")]
        StringAttribute yearofentry = new StringAttribute(0, 100, InformationDomainEnum.itNone);
        public string YearOfEntry
        {
            get { return yearofentry.Value; }
            set { yearofentry.Value = value; }
        }

        [DataDictionaryAttribute("")]
        StringAttribute ucasCode = new StringAttribute(0, 100, InformationDomainEnum.itNone);
        public string UCASCode
        {
            get { return ucasCode.Value; }
            set { ucasCode.Value = value; }
        }

        /// <summary>
        /// Both collections start as new instances and can be replaced whole through their setters.
        /// </summary>
        [DataDictionaryAttribute("")]
        PupilDataImportTelephones telephones = new PupilDataImportTelephones();
        public PupilDataImportTelephones Telephones
        {
            get { return telephones; }
            set { telephones = value; }
        }

        [DataDictionaryAttribute("")]
        PupilDataImportEmails emails = new PupilDataImportEmails();
        public PupilDataImportEmails Emails
        {
            get { return emails; }
            set { emails = value; }
        }

        /// <summary>
        /// Exposes the date attribute itself so callers can test IsNull, which the DateTime
        /// property cannot show; GetIndex relies on this.
        /// </summary>
        public DateAttribute DOBAttribute
        {
            get { return dob; }
        }

		//Constructors: empty and overloaded
		public PupilDataImportStudent()
		{
		}

		public PupilDataImportStudent (DataRow dataRow, DataColumnCollection columns, PupilDataImportType importtype)	
		{
			Populate(dataRow, columns, importtype);
		}
		//Populaters... 

		public void Populate (DataRow dataRow, DataColumnCollection columns, PupilDataImportType importtype)
		{
            // The properties that are populated when the file type is "UCAS"
            if (importtype == PupilDataImportType.UCAS)
            {
                // UCAS rows bind eleven columns, including student_upn and school_name that the
                // phone and email type lacks; any other import type binds nothing.
                SqlBinding.BindAttribute(dataRow, columns["person_id"], personID);
                SqlBinding.BindAttribute(dataRow, columns["surname"], surname);
                SqlBinding.BindAttribute(dataRow, columns["forename"], forename);
                SqlBinding.BindAttribute(dataRow, columns["gender"], gender);
                SqlBinding.BindAttribute(dataRow, columns["dob"], dob);
                SqlBinding.BindAttribute(dataRow, columns["student_upn"], upnFromDatabase);
                SqlBinding.BindAttribute(dataRow, columns["admission_no"], admissionNo);
                SqlBinding.BindAttribute(dataRow, columns["school_name"], schoolName);
                SqlBinding.BindAttribute(dataRow, columns["upn"], upnFromFile);
                SqlBinding.BindAttribute(dataRow, columns["tagid"], tagID);
                SqlBinding.BindAttribute(dataRow, columns["status"], status);
            }
            // The properties that are populated when the file type is "Phone & Email
            else if (importtype == PupilDataImportType.PhoneEmail)
            {
                // Phone and email rows bind the same columns minus student_upn and school_name, so
                // UPNFromDatabase and SchoolName stay unset.
                SqlBinding.BindAttribute(dataRow, columns["person_id"], personID);
                SqlBinding.BindAttribute(dataRow, columns["surname"], surname);
                SqlBinding.BindAttribute(dataRow, columns["forename"], forename);
                SqlBinding.BindAttribute(dataRow, columns["gender"], gender);
                SqlBinding.BindAttribute(dataRow, columns["dob"], dob);
                SqlBinding.BindAttribute(dataRow, columns["admission_no"], admissionNo);
                SqlBinding.BindAttribute(dataRow, columns["upn"], upnFromFile);
                SqlBinding.BindAttribute(dataRow, columns["tagid"], tagID);
                SqlBinding.BindAttribute(dataRow, columns["status"], status);
            }
			// Runs for every import type; only these two flags are cleared here, and the other
			// attributes are left as binding set them.
			personID.ClearChangeFlag();
			admissionNo.ClearChangeFlag();
		}

        /// <summary>
        /// Appends eight values in the order of GetPopulateXMLColumnNames; gender and dob go in as
        /// attribute objects, the rest as property values. TagID is written only when at least one
        /// identifying field has content, so a row with blank UPN, admission number, names and
        /// gender and a null dob gets a null tag. The cast to Object gives the conditional a common
        /// type, since int and null alone have none.
        /// </summary>
        public void BuildImportXML(DatabaseXMLParameter xmlParameter)
        {
            xmlParameter.AppendData(UPNFromFile,
                                    AdmissionNo,
                                    Forename,
                                    Surname,
                                    SurnameForename,
                                    gender,
                                    dob,
                                    ((UPNFromFile.Trim().Length > 0 ||
                                    AdmissionNo.Trim().Length > 0 ||
                                    Forename.Trim().Length > 0 ||
                                    Surname.Trim().Length > 0 ||
                                    SurnameForename.Trim().Length > 0 ||
                                    dob.IsNull == false || Gender.Trim().Length > 0) ? TagID : (Object)null));
        }

        /// <summary>
        /// The two arrays differ only in the fifth name, surnameforename or forenamesurname; the
        /// value written there always comes from SurnameForename, so the flag renames the column,
        /// not the data.
        /// </summary>
        public static string[] GetPopulateXMLColumnNames(bool isSurnameForename)
        {
            if (isSurnameForename)
            {
                return new string[] { "upn", "adno", "forename", "surname", "surnameforename", "gender", "dob", "tagid" };
            }
            else
            {
                return new string[] { "upn", "adno", "forename", "surname", "forenamesurname", "gender", "dob", "tagid" };

            }
        }

	}
    #endregion

}
