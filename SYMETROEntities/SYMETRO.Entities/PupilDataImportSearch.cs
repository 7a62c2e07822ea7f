/*
 * Holds one pupil search result, with its fields kept in attribute objects bound from a DataRow by
 * column name. Populate binds all eight fields and clears change flags, so freshly loaded results
 * report no change. GetValueForColumn turns the fields into display text for list view columns,
 * matched on the column's display name.
 */
using System;
using System.Data;
using System.Security.Permissions;
using System.Xml.Serialization;

namespace SYMETRO.Entities
{
	/// <summary>
	/// Summary description for PupilDataImportSearch.
	/// </summary>
	[DataDictionaryAttribute("")]
    public class PupilDataImportSearch
	{
		#region Data Elements

		[DataDictionaryAttribute("")] 
		protected IntegerAttribute personID				= new IntegerAttribute(1, InformationDomainEnum.None);
		[DataDictionaryAttribute("")] 
		protected StringAttribute	surname				= new StringAttribute(1,40, InformationDomainEnum.None);
		[DataDictionaryAttribute("")] 
		protected StringAttribute	forename			= new StringAttribute(1,122, InformationDomainEnum.None);
		[DataDictionaryAttribute("")] 
		protected StringAttribute gender			    = new StringAttribute(1, 15, InformationDomainEnum.None);
		[DataDictionaryAttribute("")] 
        protected StringAttribute regGroup			= new StringAttribute(1,15, InformationDomainEnum.None);
		[DataDictionaryAttribute("")] 
		protected DateTimeAttribute	dOB					= new DateTimeAttribute(InformationDomainEnum.None);
		/// <summary>
		/// Bound from the "admissionNo" column in Populate; the mixed case in the name must match
		/// the data source's column name.
		/// </summary>
		[DataDictionaryAttribute("")] 
		protected StringAttribute admissionNo		    = new StringAttribute(0, 6, InformationDomainEnum.None);
		[DataDictionaryAttribute("")] 
        protected StringAttribute upn				= new StringAttribute(0,40, InformationDomainEnum.None);

		#endregion

		#region Public Properties

		public int PersonID
		{
			get { return personID.Value; }
			set { personID.Value = value; }
		}

		public string Surname
		{
			get { return surname.Value; }
			set { surname.Value = value; }
		}

		public string Forename
		{
			get { return forename.Value; }
			set { forename.Value = value; }
		}

		public string Gender
		{
			get { return gender.Value; }
			set { gender.Value = value; }
		}

		public string RegGroup
		{
			get { return regGroup.Value; }
			set { regGroup.Value = value; }
		}

		public DateTime DOB
		{
			get { return dOB.Value; }
			set { dOB.Value = value; }
		}

		public string AdmissionNo
		{
			get { return admissionNo.Value; }
			set { admissionNo.Value = value; }
		}

		public string UPN
		{
			get { return upn.Value; }
			set { upn.Value = value; }
		}

		public IntegerAttribute PersonIDAttribute
		{
			get { return personID; }
		}

		public StringAttribute SurnameAttribute
		{
			get	{ return surname; }
		}

		public StringAttribute ForenameAttribute
		{
			get { return forename; }
		}

		public StringAttribute GenderAttribute
		{
			get { return gender; }
		}

		public StringAttribute RegGroupAttribute
		{
			get { return regGroup; }
		}

		public DateTimeAttribute DOBAttribute
		{
			get	{ return dOB; }
		}

		public StringAttribute AdmissionNoAttribute
		{
			get	{ return admissionNo; }
		}

		public StringAttribute UPNAttribute
		{
			get	{ return upn; }
		}

		#endregion

		#region Constructors

		public PupilDataImportSearch()
		{
		}

		public PupilDataImportSearch(DataRow dataRow, DataColumnCollection dataColumns)
		{
			Populate(dataRow, dataColumns);
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// dataColumns is not used; each column is looked up by name. Clearing the flags last makes
		/// the bound values the baseline for Changed and UndoChanges.
		/// </summary>
		public void Populate(DataRow dataRow, DataColumnCollection dataColumns)
		{
			SqlBinding.BindAttribute(dataRow, "person_id", personID);
			SqlBinding.BindAttribute(dataRow, "surname", surname);
			SqlBinding.BindAttribute(dataRow, "forename", forename);
			SqlBinding.BindAttribute(dataRow, "gender", gender);
			SqlBinding.BindAttribute(dataRow, "reg_group", regGroup);
			SqlBinding.BindAttribute(dataRow, "dob", dOB);
			SqlBinding.BindAttribute(dataRow, "admissionNo", admissionNo);
			SqlBinding.BindAttribute(dataRow, "upn", upn);
			ClearChangeFlags();
		}

		public void ClearChangeFlags()
		{
			AbstractAttribute.ClearChangeFlags(this);
		}

		public bool Valid()
		{
			return AbstractAttribute.Valid(this);
		}

		public bool Changed()
		{
			return AbstractAttribute.Changed(this);
		}

		public void UndoChanges()
		{
			AbstractAttribute.UndoChanges(this);
		}

		/// <summary>
		/// Matches exact display names. For example, a column named "Reg Group" (with the space)
		/// returns regGroup. AdmissionNo, UPN and any unknown name fall through to null. DOB is
		/// formatted with ToShortDateString, so its text depends on the current culture.
		/// </summary>
		public string GetValueForColumn(PupilDataImportListViewColumn aColumn)
		{
			if (aColumn.DisplayName == "PersonID")
				return personID.Value.ToString();
			else if (aColumn.DisplayName == "Surname")
				return surname.Value;
			else if (aColumn.DisplayName == "Forename")
				return forename.Value;
			else if (aColumn.DisplayName == "Gender")
				return gender.Value;
			else if (aColumn.DisplayName == "DOB")
				return dOB.Value.ToShortDateString();
			else if (aColumn.DisplayName == "Reg Group")
				return regGroup.Value;
			return null;
		}

        // Hard coded as don't want to saved groups as this consumes lots of space with little overall benefit.
        public static string[] GetXMLColumnNames()
		{
			// Only the person id is returned as a column, so XML built from these names identifies
			// a pupil and carries no other field.
			return new string[] { "person_id" };
		}
		#endregion
	}
}
