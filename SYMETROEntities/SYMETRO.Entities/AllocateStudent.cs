/*
 * Holds one student's registration group and house placement, with admission details, on top of
 * the PersonSummary name fields, and turns changes to those placements into rows of a
 * DatabaseXMLParameter. Values arrive from a DataRow through Populate and doPopulate, or are
 * copied from a Student or another AllocateStudent by Assign. Each GetAllocateTo method compares
 * the current reg group or house with the attribute's previous value and appends at most one row.
 * Those rows follow the column order from GetSaveXMLColumnNames, and AllocateStudents gathers them
 * for a whole list of students.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Data;

namespace SYMETRO.Entities
{
	#region AllocateStudent
	public class AllocateStudent : PersonSummary, IIDEntity, IValidateable
	{
		#region Attributes, Properties and Private Members

		/// <summary>
		/// Its allowed values come from GroupCache.GetRegistrationGroups through an
		/// AbstractCollectionReference.
		/// </summary>
		protected EntityAttribute regGroup = new EntityAttribute(InformationDomainEnum.StoredPupilAttribute, new AbstractCollectionReference(GroupCache.GetRegistrationGroups));
		public EntityAttribute RegGroupAttribute
		{
			get {return regGroup;}
		}

		/// <summary>
		/// Year group as text; set read-only in initialiseAttributes, and Assign(Student) fills it
		/// with the string form of the student's year group attribute.
		/// </summary>
		protected StringAttribute yearGroup = new StringAttribute(0, 10, InformationDomainEnum.StoredPupilAttribute);
		public StringAttribute YearGroupAttribute
		{
			get {return yearGroup;}
		}

		protected EntityAttribute house = new EntityAttribute(InformationDomainEnum.StoredPupilAttribute, new AbstractCollectionReference(GroupCache.GetHouses));
		public EntityAttribute HouseAttribute
		{
			get {return house;}
		}
	
		protected StringAttribute admissionNumber = new StringAttribute(0, 6, InformationDomainEnum.StoredPupilAttribute);
		public StringAttribute AdmissionNumberAttribute
		{
			get {return admissionNumber;}
		}

		protected ObjectAttribute photo = new ObjectAttribute(InformationDomainEnum.StoredPupilAttribute);
		public ObjectAttribute PhotoAttribute
		{
			get {return photo;}
		}

		protected DateAttribute regStartDate = new DateAttribute(Cache.DBMinDate, Cache.DBMaxDate, InformationDomainEnum.StoredPupilAttribute);
		public DateAttribute RegStartDateAttribute
		{
			get {return regStartDate;}
		}

		protected DateAttribute regEndDate = new DateAttribute(Cache.DBMinDate, Cache.DBMaxDate, InformationDomainEnum.StoredPupilAttribute);
		public DateAttribute RegEndDateAttribute
		{
			get {return regEndDate;}
		}
	
		protected DateAttribute houseStartDate = new DateAttribute(Cache.DBMinDate, Cache.DBMaxDate, InformationDomainEnum.StoredPupilAttribute);
		public DateAttribute HouseStartDateAttribute
		{
			get {return houseStartDate;}
		}

		protected DateAttribute houseEndDate = new DateAttribute(Cache.DBMinDate, Cache.DBMaxDate, InformationDomainEnum.StoredPupilAttribute);
		public DateAttribute HouseEndDateAttribute
		{
			get {return houseEndDate;}
		}
	
		protected DateAttribute admissionDate = new DateAttribute(Cache.DBMinDate, Cache.DBMaxDate, InformationDomainEnum.StoredPupilAttribute);
		public DateAttribute AdmissionDateAttribute
		{
			get {return admissionDate;}
		}

		public RegistrationGroup RegGroup
		{
			// Returns null when the stored value is null or is not a RegistrationGroup, because of
			// the as cast.
			get {return this.regGroup.Value as RegistrationGroup;}
			set {this.regGroup.Value = value;}
		}

		public string YearGroup
		{
			get {return yearGroup.Value;}
			set {yearGroup.Value = value;}
		}
	
		public House House
		{
			// Same as RegGroup: null unless the stored value is a House.
			get {return this.house.Value as House;}
			set {this.house.Value = value;}
		}
		
		public string AdmissionNumber
		{
			get {return admissionNumber.Value;}
			set {admissionNumber.Value = value;}
		}

		public Image Photo
		{
			get {return photo.Value as Image;}
			set {photo.Value = value;}
		}

		public DateTime RegStartDate
		{
			get {return regStartDate.Value;}
			set {regStartDate.Value = value;}
		}

		public DateTime RegEndDate
		{
			get {return regEndDate.Value;}
			set {regEndDate.Value = value;}
		}
	
		public DateTime HouseStartDate
		{
			get {return houseStartDate.Value;}
			set {houseStartDate.Value = value;}
		}

		public DateTime HouseEndDate
		{
			get {return houseEndDate.Value;}
			set {houseEndDate.Value = value;}
		}
	
		public DateTime AdmissionDate
		{
			get {return admissionDate.Value;}
			set {admissionDate.Value = value;}
		}

		/// <summary>
		/// Public field; Valid clears it, and AllocateStudents.Valid copies it into the list's
		/// errors when a student fails.
		/// </summary>
		public ValidationErrors ValidationErrors = new ValidationErrors();

		#endregion

		#region Constructors

		/// <summary>
		/// Runs initialiseAttributes so reg group and house read with Basic binding and the name,
		/// gender and year fields are read-only from the start.
		/// </summary>
		public AllocateStudent() : base()
		{
			this.initialiseAttributes();
		}
		
		/// <summary>
		/// Chains to this(), which already runs initialiseAttributes; the second call only repeats
		/// the same assignments, then base.Populate loads the row.
		/// </summary>
		public AllocateStudent(DataRow dataRow) : this()
		{
			this.initialiseAttributes();
			base.Populate(dataRow);
		}

		/// <summary>
		/// See Assign(Student) for which fields come across from the student.
		/// </summary>
		public AllocateStudent(Student student) : this()
		{
			this.initialiseAttributes();
			this.Assign(student);
		}

		public AllocateStudent(AllocateStudent allocateStudent) : this()
		{
			this.initialiseAttributes();
			this.Assign(allocateStudent);
		}
		
		/// <summary>
		/// Starts from a copy of the PersonSummary part; the placement and date attributes keep
		/// their initial state.
		/// </summary>
		public AllocateStudent(PersonSummary personSummary) : base(personSummary)
		{
			this.initialiseAttributes();
		}


		#endregion

		#region Methods

		// Initialise attributes.
		private void initialiseAttributes()
		{
			// Reg group and house are read with Basic binding; surname, forename, gender and year
			// group are locked read-only, leaving the placement and date attributes as the ones
			// not made read-only here.
			this.regGroup.TypeOfBindingUsedWhenReading = EntityAttribute.enumEntityAttributeBinding.Basic;
			this.house.TypeOfBindingUsedWhenReading = EntityAttribute.enumEntityAttributeBinding.Basic;
			this.surname.ReadOnly = true;
			this.forename.ReadOnly = true;
			this.gender.ReadOnly = true;
			this.yearGroup.ReadOnly = true;
		}

		// Used internally by SqlBinding to populate the entity with attribute values.
		protected override void doPopulate(DataRow basicRow)
		{			
			// Column names map onto attributes here: ID feeds PersonID, Year feeds the year group
			// and Latest_AdNo feeds the admission number.
			SqlBinding.BindAttribute(basicRow, "ID", base.PersonIDAttribute);
			SqlBinding.BindAttribute(basicRow, "Surname", base.SurnameAttribute);
			SqlBinding.BindAttribute(basicRow, "Forename", base.ForenameAttribute);
			SqlBinding.BindAttribute(basicRow, "MiddleName", base.MiddleNameAttribute);
			SqlBinding.BindAttribute(basicRow, "ChosenForename", base.ChosenNameAttribute);
			SqlBinding.BindAttribute(basicRow, "LegalSurname", base.LegalSurnameAttribute);
			SqlBinding.BindAttribute(basicRow, "TitleID", base.TitleAttribute);
			SqlBinding.BindAttribute(basicRow, "Gender", base.GenderAttribute);
			SqlBinding.BindAttribute(basicRow, "AggregateRole", base.RoleAttribute);
			// RegGroup and House also hand BindAttribute a CodeDescriptionEntity with ID -1 and
			// asterisk code and description.
			SqlBinding.BindAttribute(basicRow, "RegGroup", this.RegGroupAttribute, new CodeDescriptionEntity(-1, "***","*******"));
			SqlBinding.BindAttribute(basicRow, "Year", this.YearGroupAttribute);
			SqlBinding.BindAttribute(basicRow, "House", this.HouseAttribute, new CodeDescriptionEntity(-1, "***","*******"));
			SqlBinding.BindAttribute(basicRow, "Latest_AdNo", this.admissionNumber);
			SqlBinding.BindAttribute(basicRow, "Photo", this.PhotoAttribute);
			SqlBinding.BindAttribute(basicRow, "RegStart", this.regStartDate);
			SqlBinding.BindAttribute(basicRow, "RegEnd", this.regEndDate);
			SqlBinding.BindAttribute(basicRow, "HouseStart", this.houseStartDate);
			SqlBinding.BindAttribute(basicRow, "HouseEnd", this.houseEndDate);
			SqlBinding.BindAttribute(basicRow, "DateOfAdmission", this.admissionDate);
		}

		

		#region Assignment
		
		public virtual void Assign(AllocateStudent allocateStudent)
		{
			// Copies the PersonSummary part first, then each attribute's Value followed by IsNull
			// so the source's null state is kept.
			base.Assign(allocateStudent);

			this.regGroup.Value = allocateStudent.regGroup.Value;
			this.regGroup.IsNull = allocateStudent.regGroup.IsNull;

			this.yearGroup.Value = allocateStudent.yearGroup.Value;
			this.yearGroup.IsNull = allocateStudent.yearGroup.IsNull;
		
			this.house.Value = allocateStudent.house.Value;
			this.house.IsNull = allocateStudent.house.IsNull;

			this.admissionNumber.Value = allocateStudent.admissionNumber.Value;
			this.admissionNumber.IsNull = allocateStudent.admissionNumber.IsNull;

			this.photo.Value = allocateStudent.photo.Value;
			this.photo.IsNull = allocateStudent.photo.IsNull;

			this.regStartDate.Value = allocateStudent.regStartDate.Value;
			this.regStartDate.IsNull = allocateStudent.regStartDate.IsNull;

			this.regEndDate.Value = allocateStudent.regEndDate.Value;
			this.regEndDate.IsNull = allocateStudent.regEndDate.IsNull;
	
			this.houseStartDate.Value = allocateStudent.houseStartDate.Value;
			this.houseStartDate.IsNull = allocateStudent.houseStartDate.IsNull;

			this.houseEndDate.Value = allocateStudent.houseEndDate.Value;
			this.houseEndDate.IsNull = allocateStudent.houseEndDate.IsNull;
	
			this.admissionDate.Value = allocateStudent.admissionDate.Value;
			this.admissionDate.IsNull = allocateStudent.admissionDate.IsNull;
		}

		public virtual void Assign(Student student)
		{
			// RegGroup and House go through their setters, so their IsNull is not copied directly;
			// the four reg and house start and end dates are not copied and keep their current
			// values.
			base.Assign(student);

			this.RegGroup = student.RegGroup;

			// The year group is stored as the string form of the student's attribute, since here
			// it is a StringAttribute.
			this.yearGroup.Value = student.YearGroupAttribute.ToString();
			this.yearGroup.IsNull = student.YearGroupAttribute.IsNull;

			this.House = student.House;

			this.admissionNumber.Value = student.AdmissionNumberAttribute.Value;
			this.admissionNumber.IsNull = student.AdmissionNumberAttribute.IsNull;

			this.photo.Value = student.PhotoAttribute.Value;
			this.photo.IsNull = student.PhotoAttribute.IsNull;

			this.admissionDate.Value = student.DateOfAdmissionAttribute.Value;
			this.admissionDate.IsNull = student.DateOfAdmissionAttribute.IsNull;
		}

		#endregion

		public override bool Valid()
		{
			// Clears the errors and reports valid without checking any attribute.
			this.ValidationErrors.Clear();
			return true;
		}

		/// <summary>
		/// Allocates a student to a specified reg group
		/// </summary>
		public void GetAllocateToRegXML(DatabaseXMLParameter xmlParameter)
		{
			// Case 1, reg group removed: re-sends the previous group with its RegStartDate and
			// ends it one minute before AdmissionDate, so an admission time of 09:00 gives an end
			// of 08:59, with action 'T'.
			if(this.regGroup.IsNull && !this.regGroup.PreviousIsNull)
			{
				//If there was a reg group previously and now there isn't, we save the same thing again and end date it.
				xmlParameter.AppendData(base.PersonID, this.regGroup.PreviousValue.ID, this.RegStartDate, this.AdmissionDate.AddMinutes(-1), 'T');
			}
			else if(!this.regGroup.IsNull && (this.regGroup.PreviousIsNull || this.regGroup.Value != this.regGroup.PreviousValue))
			{
				// Case 2, a group is set and is new or differs from the previous one: one 'I' row
				// starts it at the admission date with an empty end date. Moving from group A to B
				// gives only this row and no 'T' row for A, and an unchanged group gives no row at
				// all.
				xmlParameter.AppendData(base.PersonID, this.RegGroup.BaseGroupID, this.admissionDate, string.Empty, 'I');
			}
		}

		/// <summary>
		/// Allocates a student to a specified reg group but with a user defined effective date.
		/// </summary>
		public void GetAllocateToRegXML(DatabaseXMLParameter xmlParameter, DateTime startDate)
		{
			// Same two cases as above, but startDate replaces AdmissionDate: a removed group ends
			// one minute before startDate and a new group starts on it.
			if(this.regGroup.IsNull && !this.regGroup.PreviousIsNull)
			{
				//If there was a reg group previously and now there isn't, we save the same thing again and end date it.
				xmlParameter.AppendData(base.PersonID, this.regGroup.PreviousValue.ID, this.RegStartDate, startDate.AddMinutes(-1), 'T');
			}
			else if(!this.regGroup.IsNull && (this.regGroup.PreviousIsNull || this.regGroup.Value != this.regGroup.PreviousValue))
			{
				xmlParameter.AppendData(base.PersonID, this.RegGroup.BaseGroupID, startDate, string.Empty, 'I');
			}
		}

		/// <summary>
		/// Allocates a student to a specified house
		/// </summary>
		public void GetAllocateToHouseXML(DatabaseXMLParameter xmlParameter)
		{
			// House version of the reg group logic: removal ends the previous house one minute
			// before AdmissionDate, with HouseStartDate as its start.
			if(this.house.IsNull && !this.house.PreviousIsNull)
			{
				//If there was a house previously and now there isn't, we save the same thing again and end date it.
				xmlParameter.AppendData(base.PersonID, this.house.PreviousValue.ID, this.HouseStartDate, this.AdmissionDate.AddMinutes(-1), 'T');
			}
			else if(!this.house.IsNull && (this.house.PreviousIsNull || this.house.Value != this.house.PreviousValue))
			{
				xmlParameter.AppendData(base.PersonID, this.House.BaseGroupID, this.AdmissionDate, string.Empty, 'I');
			}
		}

		/// <summary>
		/// Allocates a student to a specified house but with a user defined effective date.
		/// </summary>
		public void GetAllocateToHouseXML(DatabaseXMLParameter xmlParameter,DateTime startDate)
		{
			// As above, with startDate as the effective date for both the end of a removed house
			// and the start of a new one.
			if(this.house.IsNull && !this.house.PreviousIsNull)
			{
				//If there was a house previously and now there isn't, we save the same thing again and end date it.
				xmlParameter.AppendData(base.PersonID, this.house.PreviousValue.ID, this.HouseStartDate, startDate.AddMinutes(-1), 'T');
			}
			else if(!this.house.IsNull && (this.house.PreviousIsNull || this.house.Value != this.house.PreviousValue))
			{
				xmlParameter.AppendData(base.PersonID, this.House.BaseGroupID, startDate, string.Empty, 'I');
			}
		}

		/// <summary>
		/// Returns columns names for XML column names
		/// </summary>
		public static string[] GetSaveXMLColumnNames()
		{
			// The order matches the argument order of every AppendData call here: person, group,
			// start, end, action letter.
			return new string[] {"PersonId", "BaseGroupId", "StartDate", "EndDate", "DoAction"};
		}
		#endregion

	}; // AllocateStudent
	#endregion
} // SYMETRO.Entities
