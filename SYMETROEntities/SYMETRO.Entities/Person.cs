using System;
using System.Data;
using SYMETRO.Entities;
using System.ComponentModel;
// Person
//--------------------------------------------------------------------
// All people have these characteristics in common
// A person could be a contact, a student, a staff member or any combination thereof
// These next characteristics are now in these classes
// Staff:   Employee, appointment type, start date, end date, staffType
// Contact relationship_type, relationship_subtype, Reports TO, Impared Vision,
//		Impared Hearing, Incapacitated, PowerOfAttorney, Restricted, Guarded, POA Comments, general comments
// Student: SSD, LSO, current_grade, grade_start_date, grade_end_date

namespace SYMETRO.Entities
{
	/// <summary>
	/// Represent a Person in the care sytem
	/// </summary>
	public class Person : PersonSummary, IValidateable, IDocumentLinkedEntity
	{
		/// <summary>
		/// Largest int, used as an id that real database keys are not expected to reach.
		/// </summary>
		public const int TemporaryID = Int32.MaxValue;
        protected Documents documents = new Documents(); // attached documents

		//Attributes for this entity
		protected DateAttribute dateOfBirth = new DateAttribute(Cache.DBMinDate, DateTime.Today, InformationDomainEnum.Unknown);
		/// <summary>
		/// The age is derived text, rebuilt from the dates by CalcAge rather than loaded from a
		/// column.
		/// </summary>
		protected StringAttribute age = new StringAttribute(true, InformationDomainEnum.Unknown);
		protected StringAttribute nhsNumber = new StringAttribute(0,10, InformationDomainEnum.Unknown);
		protected EntityAttribute bloodGroup = new EntityAttribute(
			InformationDomainEnum.Unknown,
			new AbstractCollectionReference(LookupCache.GetBloodGroups));
		protected DateAttribute dateOfDeath = new DateAttribute(Cache.DBMinDate,DateTime.Today, InformationDomainEnum.Unknown);

		/// <summary>
		/// Every constructor hooks recalculateAge into date-of-birth validation, so validating the
		/// birth date also refreshes the age text.
		/// </summary>
		public Person()
		{
			dateOfBirth.ValidationDelegate += new Valid(recalculateAge);
		}

		public Person(int id) : this()
		{
			dateOfBirth.ValidationDelegate += new Valid(recalculateAge);
			this.personID.Value = id;
		}

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="person">entity the new Person is a copy of</param>
        protected Person(Person person)
            : this()             // call default constructor first
        {
            dateOfBirth.ValidationDelegate += new Valid(recalculateAge);
            
            Assign(person); // set values based on passed in person
        }

		public Person(DataTableCollection tables) : base(tables)
		{
			dateOfBirth.ValidationDelegate += new Valid(recalculateAge);
		}

		public Person(DataRow row) : base(row)
		{
			dateOfBirth.ValidationDelegate += new Valid(recalculateAge);
		}

        #region Information Domain Methods
        protected override void setInformationDomain()
        {
            personID.InformationDomain = InformationDomainEnum.AllPeople;
            surname.InformationDomain = InformationDomainEnum.AllPeople;
            forename.InformationDomain = InformationDomainEnum.AllPeople;
            middleName.InformationDomain = InformationDomainEnum.AllPeople;
            chosenName.InformationDomain = InformationDomainEnum.AllPeople;
            legalSurname.InformationDomain = InformationDomainEnum.AllPeople;
            title.InformationDomain = InformationDomainEnum.AllPeople;
            gender.InformationDomain = InformationDomainEnum.AllPeople;
            pronoun.InformationDomain = InformationDomainEnum.AllPeople;
            role.InformationDomain = InformationDomainEnum.AllPeople;
            dateOfBirth.InformationDomain = InformationDomainEnum.AllPeople;
            age.InformationDomain = InformationDomainEnum.AllPeople;
            nhsNumber.InformationDomain = InformationDomainEnum.AllPeople;
            bloodGroup.InformationDomain = InformationDomainEnum.AllPeople;
            dateOfDeath.InformationDomain = InformationDomainEnum.AllPeople;
        }
        #endregion

        #region properties
        //Required Attributes
        [Browsable(false)]
        public DateAttribute DateOfBirthAttribute
		{
			get { return dateOfBirth; }
		}

        [Browsable(false)]
		public StringAttribute AgeAttribute
		{
			get { return age; }
		}

        [Browsable(false)]
		public StringAttribute NHSNumberAttribute
		{
			get { return nhsNumber; }
		}

        [Browsable(false)]
		public EntityAttribute BloodGroupAttribute
		{
			get { return bloodGroup; }
		}
		
        [Browsable(false)]
		public DateAttribute DateOfDeathAttribute
		{
			get { return dateOfDeath; }
		}

        [DescriptionAttribute("Date of Birth"), Category("Details")]		
		public DateTime DateOfBirth
		{
			get { return dateOfBirth.Value; }
			set
			{
				// Sets the attribute before the age is rebuilt, because CalcAge reads the stored
				// birth date.
				DateOfBirthAttribute.Value = value;
                //recalculate age property
                AgeAttribute.Value = CalcAge();
			}
		}

        [DescriptionAttribute("Age"), Category("Details")]		
		public string Age
		{
			get {	return AgeAttribute.Value;	}
		}

        [DescriptionAttribute("NHS Number"), Category("Details")]		
		public string NHSNumber
		{
			get {	return NHSNumberAttribute.Value;}
			set	{	NHSNumberAttribute.Value = value; }
		}

        [DescriptionAttribute("Blood Group"), Category("Details")]
		public BloodGroup BloodGroup
		{
			get {	return bloodGroup.Value as BloodGroup; }
			set	{	bloodGroup.Value = value; }
		}

        [DescriptionAttribute("Date of Death"), Category("Details")]		
		public DateTime DateOfDeath
		{
			get { return dateOfDeath.Value; }
			set
			{
				// The age is rebuilt here too, though CalcAge reads only the birth date and the
				// current time.
				DateOfDeathAttribute.Value = value;
                //recalculate age property
                AgeAttribute.Value = CalcAge();
			}
		}
        #endregion

        #region populate
        /// <summary>
        /// populates the properties of self from the passed in DataRow
        /// </summary>
        /// <param name="basicRow">Datarow to populate from</param>
        protected override void doPopulate(DataRow basicRow)
        {
            SqlBinding.BindAttribute(basicRow, "ID", personID);
            SqlBinding.BindAttribute(basicRow, "Surname", surname);
            SqlBinding.BindAttribute(basicRow, "Forename", forename);
            SqlBinding.BindAttribute(basicRow, "MiddleName", middleName);
            SqlBinding.BindAttribute(basicRow, "ChosenName", chosenName);
            SqlBinding.BindAttribute(basicRow, "LegalSurname", legalSurname);
            // Gender and pronoun fall back to the "Unknown" lookup item when the column names an
            // item the lookup lacks.
            SqlBinding.BindAttribute(basicRow, "Gender", gender, LookupCache.Genders.ItemByDescription("Unknown"));
            SqlBinding.BindAttribute(basicRow, "PronounID", pronoun, LookupCache.Pronouns.ItemByDescription("Unknown"));
            SqlBinding.BindAttribute(basicRow, "TitleID", title);
            SqlBinding.BindAttribute(basicRow, "Role", role);
            SqlBinding.BindAttribute(basicRow, "DOB", dateOfBirth);
			SqlBinding.BindAttribute(basicRow, "DeceasedDate",dateOfDeath);
			SqlBinding.BindAttribute(basicRow, "BloodGroup", bloodGroup);
			SqlBinding.BindAttribute(basicRow, "NHSNumber", nhsNumber);

            // calculate age
            age.Value = CalcAge();
        }
        #endregion

        #region Assignment
        /// <summary>
        /// Recalculates the age as at the passed in effective date
        /// </summary>
        /// <param name="effectiveDate">date the age is calculated at</param>
        protected void assignAgeBasedOnEffectiveDate(DateTime effectiveDate)
        {
            // Gives the age as at a given date, for example at an admission date instead of today.
            age.Value = CalcAge(effectiveDate);
        }

        /// <summary>
        /// Assigns the passed in person as a copy to this object
        /// </summary>
        /// <param name="person">assigns whatever is in this to the new object</param>
		public void Assign(Person person)
		{
			//call the base class assign first
			base.Assign(person);
			// Value and IsNull are copied separately, so a null date stays null rather than
			// becoming a set default value.
			this.dateOfBirth.Value = person.dateOfBirth.Value;
			this.dateOfBirth.IsNull = person.dateOfBirth.IsNull;
			this.bloodGroup.Value = person.bloodGroup.Value;
			this.bloodGroup.IsNull = person.bloodGroup.IsNull;
			this.nhsNumber.Value = person.nhsNumber.Value;
			this.nhsNumber.IsNull = person.nhsNumber.IsNull;
			this.dateOfDeath.Value = person.dateOfDeath.Value;
			this.dateOfDeath.IsNull = person.dateOfDeath.IsNull;
			// The age is recalculated from the copied birth date at the current time, not copied
			// from the source.
			this.age.Value = CalcAge();
		}
		#endregion

        #region Calculations
        /// <summary>
        /// Calculate your age - as a string in years and months
        /// Uses Current datetime as Effective date
        /// </summary>
        /// <returns></returns>
        protected string CalcAge()
        {
            return CalcAge(DateTime.Now);
        }

        /// <summary>
        /// Calculate your age passing in an Effective Date
        /// </summary>
        /// <param name="effectiveDate"></param>
        /// <returns></returns>
        protected string CalcAge(DateTime effectiveDate)
        {
            string ageStr = "";

            if (!dateOfBirth.IsNull && dateOfBirth.Value != DateTime.MinValue && effectiveDate > dateOfBirth.Value)
            {
                // Counts calendar years, then corrects for months and days not yet reached.
                // Example: birth on day 20 of month 3 and effective date on day 10 of month 1, 14
                // years later. Years are 14 and months are -2. The day difference is negative, so
                // months become -3. Months are below zero, so the result is 13 years and 9 months.
                int age = effectiveDate.Year - dateOfBirth.Value.Year;
                int months = effectiveDate.Month - dateOfBirth.Value.Month;
                // A month only counts once its day of month has been reached.
                if ((effectiveDate.Day - dateOfBirth.Value.Day) < 0)
                    months = months - 1;
                if (months < 0)
                {
                    age--;
                    months += 12; //rely on the fact that it is a negative number
                }
                // Zero years leaves the year part out. Zero months leaves the month part out, and
                // so does the comma.
                if (age >= 0)
                {
                    if (age != 0)
                    {
                        if (age == 1)
                        {
                            ageStr = "1 " + Cache.UserInterfaceLabel("year");
                        }
                        else
                        {
                            ageStr = (age).ToString() + " " + Cache.UserInterfaceLabel("years");
                        }
                    }
                    if (ageStr.Length > 0 && months > 0)
                        ageStr = ageStr + ", ";
                    if (months != 0)
                    {
                        if (months == 1)
                        {
                            ageStr = ageStr + "1 " + Cache.UserInterfaceLabel("month");
                        }
                        else
                        {
                            ageStr = ageStr + months.ToString() + Cache.UserInterfaceLabel(" months");
                        }
                    }
                }
            }

            return ageStr;
        }
        #endregion

        private bool recalculateAge()
		{
			// Birth dates before the first day of 1900 leave the age text as it was. The validator
			// still returns true, so this check never fails validation.
			DateTime UKMinDate = new DateTime(1900,1,1);
			if (dateOfBirth.Value >= UKMinDate)
			{
                //recalculate age property
                AgeAttribute.Value = CalcAge();
			}
			
			return true;
		}

        #region Documents
        /// <summary>
        /// The collection of documents associated with this person
        /// </summary>
        public Documents Documents
        {
            get { return documents; }
        }
        #endregion

        #region IDocumentLinkedEntity Members

        DocumentLinkedEntityType IDocumentLinkedEntity.EntityType
        {
            // The "PERSON" code picks the document link type used when documents are attached to
            // people.
            get { return DocManagementCache.DocumentLinkedEntityTypes.GetEntityType("PERSON"); }
        }

        Document IDocumentLinkedEntity.CreateNewDocument()
        {
            // New documents attached to a person are given the all-people information domain.
            return new Document(this as IDocumentLinkedEntity, InformationDomainEnum.AllPeople);
        }

        #endregion IDocumentLinkedEntity Members
    }
}
