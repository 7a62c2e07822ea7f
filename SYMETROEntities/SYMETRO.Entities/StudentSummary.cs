/*
 * Extends PersonSummary with student fields such as registration group, year, house, admission
 * number, admission date, photo and NC year, each held in an attribute. A summary is filled either
 * by doPopulate from a DataRow bound by column name, or by Assign from a Student or another
 * IStudentSummary. The typed properties read and write the attributes' Value. setInformationDomain
 * gives the inherited person attributes their domains. The IStudentSummary members are implemented
 * explicitly by forwarding to PersonSummary.
 */
using System;
using System.Data;
using System.Drawing;

namespace SYMETRO.Entities
{
	public class StudentSummary : PersonSummary, IStudentSummary
	{
		public StringAttribute RegGroupAttribute
		{
			get { return regGroup; }
		}

		public StringAttribute RegWithYearGroupAttribute
		{
			get { return m_RegWithYear; }
		}

		public StringAttribute YearGroupAttribute
		{
			get { return yearGroup; }
		}

		public StringAttribute HouseAttribute
		{
			get { return house; }
		}

		public StringAttribute AdmissionNumberAttribute
		{
			get { return admissionNumber; }
		}
        
		public DateAttribute DateOfAdmissionAttribute
		{
			get { return dateOfAdmission; }
		}

		public StringAttribute CohortDescriptionAttribute
		{
			get { return cohortDescription; }
		}

		public StringAttribute YTIAttribute
		{
			get { return yti; }
		}
		
		public ObjectAttribute PhotoAttribute
		{
			get { return photo; }
		}

		public string RegGroup
		{
			get { return regGroup.Value; }
			set { regGroup.Value = value; }
		}

		public string RegWithYearGroup
		{
			get { return m_RegWithYear.Value; }
			set { m_RegWithYear.Value = value; }
		}

		public string YearGroup
		{
			get { return yearGroup.Value; }
			set { yearGroup.Value = value; }
		}

		public string House
		{
			get { return house.Value; }
			set { house.Value = value; }
		}
		public string AdmissionNumber
		{
			get { return admissionNumber.Value; }
			set { admissionNumber.Value = value; }
		}
        
		public DateTime DateOfAdmission
		{
			get { return dateOfAdmission.Value; }
			set { dateOfAdmission.Value = value; }
		}	

		public string CohortDescription
		{
			get { return cohortDescription.Value; }
			set { cohortDescription.Value = value; }
		}

		/// <summary>
		/// The as cast returns null when the stored object is not an Image.
		/// </summary>
		public Image Photo
		{
			get { return photo.Value as Image; }
			set { photo.Value = value; }
		}

		public string YTI
		{
			get { return yti.Value; }
			set { yti.Value = value; }
		}
		
		/// <summary>
		/// Every one of these is filled by doPopulate except cohortDescription. Only some of them
		/// are copied by the Assign overloads.
		/// </summary>
		protected StringAttribute regGroup = new StringAttribute(0, 32, InformationDomainEnum.domainSE0003);
		private StringAttribute m_RegWithYear = new StringAttribute(true, InformationDomainEnum.domainSE0003);
		protected StringAttribute yearGroup = new StringAttribute(0, 10, InformationDomainEnum.domainSE0003);
		protected StringAttribute house = new StringAttribute(0, 10, InformationDomainEnum.domainSE0003);
		protected StringAttribute admissionNumber = new StringAttribute(0, 6, InformationDomainEnum.domainSE0003);
		/// <summary>
		/// Starts in the Undefined domain; setInformationDomain later moves it to domainSE0004 if
		/// it is still Undefined.
		/// </summary>
		protected DateAttribute dateOfAdmission = new DateAttribute(DateTime.MinValue, DateTime.MaxValue, InformationDomainEnum.Undefined);
		protected StringAttribute cohortDescription = new StringAttribute(0, 100, InformationDomainEnum.Undefined);
		protected ObjectAttribute photo = new ObjectAttribute(InformationDomainEnum.domainSE0003);
		private StringAttribute yti = new StringAttribute(0, 10, InformationDomainEnum.domainSE0003);

		public StudentSummary()
		{

		}

		public StudentSummary(System.Data.DataRow dataRow) : this()
		{
			Populate(dataRow);
		}
		public StudentSummary(Student student)
			: this()
		{
			Assign(student);
		}
		/// <summary>
		/// The cast selects the IStudentSummary overload of Assign.
		/// </summary>
		public StudentSummary(StudentSummary studentSummary)
			: this()
		{
			Assign((IStudentSummary)studentSummary);
		}
		public StudentSummary(PersonSummary personSummary) : base(personSummary)
		{
		}
		/// <summary>
		/// Binds the person fields and the student fields from named columns. The NC_Year column
		/// feeds yti and Latest_AdNo feeds admissionNumber. CohortDescription has no column here.
		/// </summary>
		protected override void doPopulate(DataRow basicRow)
		{
			SqlBinding.BindAttribute(basicRow, "ID", personID);
			SqlBinding.BindAttribute(basicRow, "Surname", surname);
			SqlBinding.BindAttribute(basicRow, "Forename", forename);
			SqlBinding.BindAttribute(basicRow, "MiddleName", middleName);
			SqlBinding.BindAttribute(basicRow, "ChosenForename", chosenName);
			SqlBinding.BindAttribute(basicRow, "LegalSurname", legalSurname);
			SqlBinding.BindAttribute(basicRow, "TitleID", title);
			SqlBinding.BindAttribute(basicRow, "Gender", gender);
			SqlBinding.BindAttribute(basicRow, "AggregateRole", role);
			SqlBinding.BindAttribute(basicRow, "RegGroup", regGroup);
			SqlBinding.BindAttribute(basicRow, "Year", yearGroup);
			SqlBinding.BindAttribute(basicRow, "House", house);
			SqlBinding.BindAttribute(basicRow, "Latest_AdNo", admissionNumber);
			SqlBinding.BindAttribute(basicRow, "DateOfAdmission", dateOfAdmission);
			SqlBinding.BindAttribute(basicRow, "Photo", photo);
			SqlBinding.BindAttribute(basicRow, "RegWithYear", m_RegWithYear);
			SqlBinding.BindAttribute(basicRow, "NC_Year", yti);
		}

		/// <summary>
		/// The cast to PersonSummary throws for an IStudentSummary that is not a PersonSummary.
		/// Only registration group, year, house, admission number and photo are copied.
		/// RegWithYear, date of admission, cohort and YTI keep their current values.
		/// </summary>
		public virtual void Assign(IStudentSummary studentSummary)
		{
			base.Assign((PersonSummary)studentSummary);
            
			this.regGroup.Value = studentSummary.RegGroup;
			this.yearGroup.Value = studentSummary.YearGroup;
			this.house.Value = studentSummary.House;
			this.admissionNumber.Value = studentSummary.AdmissionNumber;
			this.photo.Value = studentSummary.Photo;
		}

		/// <summary>
		/// Unlike the other overload, each field also copies IsNull, so a null source stays null
		/// here. The registration group, year, house and YTI values come from the source
		/// attributes' ToString(). The YTI value comes from the student's
		/// NationalCurriculumYearAttribute. Date of admission and RegWithYear are not copied.
		/// </summary>
		public virtual void Assign(Student student)
		{
			base.Assign((PersonSummary)student);

			regGroup.Value = student.RegGroupAttribute.ToString();
			regGroup.IsNull = student.RegGroupAttribute.IsNull;

			yearGroup.Value = student.YearGroupAttribute.ToString();
			yearGroup.IsNull = student.YearGroupAttribute.IsNull;

			house.Value = student.HouseAttribute.ToString();
			house.IsNull = student.HouseAttribute.IsNull;

			admissionNumber.Value = student.AdmissionNumberAttribute.Value;
			admissionNumber.IsNull = student.AdmissionNumberAttribute.IsNull;

			photo.Value = student.PhotoAttribute.Value;
			photo.IsNull = student.PhotoAttribute.IsNull;

			yti.Value = student.NationalCurriculumYearAttribute.ToString();
			yti.IsNull = student.NationalCurriculumYearAttribute.IsNull;
		}

		/// <summary>
		/// Person attributes get domainSE0003, except personID, which is set to Undefined.
		/// dateOfAdmission is only changed while it is still Undefined, so a domain given to it
		/// elsewhere is kept.
		/// </summary>
		protected override void setInformationDomain()
		{
			personID.InformationDomain = InformationDomainEnum.Undefined;
			surname.InformationDomain = InformationDomainEnum.domainSE0003;
			forename.InformationDomain = InformationDomainEnum.domainSE0003;
			middleName.InformationDomain = InformationDomainEnum.domainSE0003;
			chosenName.InformationDomain = InformationDomainEnum.domainSE0003;
			legalSurname.InformationDomain = InformationDomainEnum.domainSE0003;
			title.InformationDomain = InformationDomainEnum.domainSE0003;
			gender.InformationDomain = InformationDomainEnum.domainSE0003;
			role.InformationDomain = InformationDomainEnum.domainSE0003;

			if(dateOfAdmission.InformationDomain == InformationDomainEnum.Undefined)
			{
				dateOfAdmission.InformationDomain = InformationDomainEnum.domainSE0004;
			}

		}

		#region IStudentSummary Members

		/// <summary>
		/// Each member below forwards to the same-named PersonSummary member. PersonID and the name
		/// and role text members are read-only.
		/// </summary>
		int IStudentSummary.PersonID
		{
			get	{return base.PersonID;}
		}

		string IStudentSummary.Surname
		{
			get{ return base.Surname; }
			set { base.Surname = value;	}
		}

		string IStudentSummary.Forename
		{
			get{ return base.Forename; }
			set { base.Forename = value;}
		}

		string IStudentSummary.MiddleName
		{
			get{ return base.MiddleName; }
			set { base.MiddleName = value;	}
		}

		string IStudentSummary.ChosenName
		{
			get{ return base.ChosenName; }
			set { base.ChosenName = value;	}
		}

		string IStudentSummary.LegalSurname
		{
			get{ return base.LegalSurname; }
			set { base.LegalSurname = value; }
		}

		Title IStudentSummary.Title
		{
			get{ return base.Title; }
			set { base.Title = value; }
		}

		Gender IStudentSummary.Gender
		{
			get{ return base.Gender; }
			set { base.Gender = value; }
		}

		int IStudentSummary.Role
		{
			get{ return base.Role; }
			set { base.Role = value; }
		}

		string IStudentSummary.LegalFullName
		{
			get{ return base.LegalFullName; }
		}

		string IStudentSummary.ChosenFullName
		{
			get{ return base.ChosenFullName; }
		}

		string IStudentSummary.ChosenAbbreviatedName
		{
			get{ return base.ChosenAbbreviatedName; }


		}

		string IStudentSummary.LegalListName
		{
			get{ return base.LegalListName; }
		}

		string IStudentSummary.ChosenListName
		{
			get{ return base.ChosenListName; }
		}

		string IStudentSummary.RoleText
		{
			get{ return base.RoleText; }
		}
		#endregion

	}
}
