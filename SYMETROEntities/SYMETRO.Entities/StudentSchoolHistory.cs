using System;
using System.Data;

namespace SYMETRO.Entities
{
	public class StudentSchoolHistory : EntityAttribute
	{
		#region private members

		protected IntegerAttribute personID = new IntegerAttribute(InformationDomainEnum.PersonData);
		
		protected IntegerAttribute historyID = new IntegerAttribute(InformationDomainEnum.PersonData);
		
		protected DateAttribute doa = new DateAttribute(Cache.DBMinDate, Cache.DBMaxDate, InformationDomainEnum.StudentSchoolHistory);
		
		protected DateAttribute dol = new DateAttribute(Cache.DBMinDate, Cache.DBMaxDate, InformationDomainEnum.StudentSchoolHistory);

		protected DateAttribute destExpctStartdate = new DateAttribute(Cache.DBMinDate, Cache.DBMaxDate, InformationDomainEnum.StudentSchoolHistory);

		protected EntityAttribute destination = new EntityAttribute(InformationDomainEnum.StudentSchoolHistory, new AbstractCollectionReference(LookupCache.GetStudentDestinations));
		
		protected StringAttribute destinationText = new StringAttribute(0, 60, InformationDomainEnum.StudentSchoolHistory);

		protected StringAttribute admissionNumber = new StringAttribute(0, 6, InformationDomainEnum.StudentSchoolHistory);

		protected EntityAttribute leavingReason = new EntityAttribute(InformationDomainEnum.StudentSchoolHistory, new AbstractCollectionReference(LookupCache.GetLeavingReasons));
		
		protected EntityAttribute rollMode =
			new EntityAttribute(InformationDomainEnum.StudentSchoolHistory, new AbstractCollectionReference(LookupCache.GetCurrentEnrolmentStatuses), true);

        protected EntityAttribute apAdmissionReason =
            new EntityAttribute(InformationDomainEnum.APProviderStudentData, new AbstractCollectionReference(LookupCache.GetReasonForAPadmission), true);

		protected StringAttribute current = new StringAttribute(0, 1, InformationDomainEnum.StudentSchoolHistory);

        private readonly BoolAttribute m_StudentTakingGapYearAttribute = new BoolAttribute(InformationDomainEnum.StudentSchoolHistory);

		protected BoolAttribute cmj_file_sent = new BoolAttribute(InformationDomainEnum.PhotoReception);
		
		protected BoolAttribute cml_file_sent = new BoolAttribute(InformationDomainEnum.PhotoReception);

		protected EntityAttribute groundsforremoval = 
			new EntityAttribute( InformationDomainEnum.PhotoReception,
            new AbstractCollectionReference(LookupCache.GetStudentGroundsForRemovals) ); 

		private SchoolHistoryStatus status;

		protected School school;

		private AttributesCollection attributes;

		private bool applicantValidation = false; //False indicates a normal validation.True indicates validation for applicants

		#endregion // private members

		public ValidationErrors ValidationErrors = new ValidationErrors();

		public SchoolHistoryStatus Status
		{
			get
			{
				// An Unchanged history is reported as Existing once any attribute or the
				// destination institution ID has changed, so edits to loaded rows show up without
				// setting the status explicitly.
				if(status!= SchoolHistoryStatus.Unchanged ) 
					return (status);
				else 
				{
						if(Changed()) 
							return (SchoolHistoryStatus.Existing);
				}
				return (status);
			}
			set{status=value;}
		}

		public School School
		{
			get{return school;}
			set{school = value;}
		}
		
		private School _destinationInstitution = new School();
		public School DestinationInstitution
		{
			get{return _destinationInstitution;}
		}

		#region constructor
		public StudentSchoolHistory(int studentID): base(InformationDomainEnum.APProviderStudentData)
		{
			makeFieldsMandatory();
            AssignValidationDelegates();
			
			attributes = new AttributesCollection(this);
			school = new School();
			PersonID = studentID;
			doa.Description = "Date of Arrival";
			dol.Description = "Date of Leaving";

		}

		public StudentSchoolHistory(int studentID, DateTime dateOfBirth):base(InformationDomainEnum.APProviderStudentData)
		{
			makeFieldsMandatory();
			this.dateOfBirth = dateOfBirth;
            AssignValidationDelegates();
			attributes = new AttributesCollection(this);
			school = new School();
			PersonID = studentID;
			doa.Description = "Date of Arrival";
			dol.Description = "Date of Leaving";
		}	
	
		public StudentSchoolHistory(DataRow thisRow) : base(InformationDomainEnum.APProviderStudentData)
		{
            // applicantValidation is always false at this point, so the mandatory setup and
            // delegates always run; the applicant constructor adjusts them afterwards.
            if (!this.applicantValidation)
            {
                makeFieldsMandatory();
                AssignValidationDelegates();
            }
			attributes = new AttributesCollection(this);
			
			SqlBinding.BindAttribute(thisRow, "doa", DOAAttribute);
			SqlBinding.BindAttribute(thisRow, "dol", DOLAttribute);
			SqlBinding.BindAttribute(thisRow, "reason_for_leaving_id", LeavingReasonAttribute);
			SqlBinding.BindAttribute(thisRow, "enrolment_mode_id", RollModeAttribute);
			SqlBinding.BindAttribute(thisRow, "school_history_id", HistoryIDAttribute);
			SqlBinding.BindAttribute(thisRow, "destination_id", DestinationAttribute);
			SqlBinding.BindAttribute(thisRow, "destination", DestinationTextAttribute);
			SqlBinding.BindAttribute(thisRow, "admission_number", AdmissionNumberAttribute);
			SqlBinding.BindAttribute(thisRow, "person_id", PersonIDAttribute);
			SqlBinding.BindAttribute(thisRow, "gap_year", StudentTakingGapYearAttribute);
			SqlBinding.BindAttribute(thisRow, "current", CurrentAttribute);
			SqlBinding.BindAttribute(thisRow, "destination_expected_start_date", DestExpctStartDateAttribute);
			SqlBinding.BindAttribute(thisRow, "CMJ_file_sent", CMJ_file_sent);
			SqlBinding.BindAttribute(thisRow, "CML_file_sent", CML_file_sent);
			SqlBinding.BindAttribute(thisRow, "grounds_for_removal_id",   GroundForRemovalAttribute );
			SqlBinding.BindAttribute(thisRow, "reason_for_ap_admission", APAdmissionReasonAttribute);
			// Binding above marks the attributes as changed; setting Unchanged and clearing flags
			// afterwards makes a freshly loaded row read as unmodified.
			Status = SchoolHistoryStatus.Unchanged;
			
			school = new School(thisRow);

			ClearChangeFlags(this);

			this.doa.Description = "Date of Arrival";
			this.dol.Description = "Date of Leaving";



			// With no destination institution the ID and name are marked null rather than bound,
			// so the row does not carry stale values.
			if(thisRow["destination_institution_id"] is DBNull)
			{
				this._destinationInstitution.IDAttribute.IsNull = true;
				this._destinationInstitution.NameAttribute.IsNull = true;
			}
			else
			{
				SqlBinding.BindAttribute(thisRow, "destination_institution_id",  this._destinationInstitution.IDAttribute );
				SqlBinding.BindAttribute(thisRow, "destination_institution_name",  this._destinationInstitution.NameAttribute );
			}				
			// Cleared after binding so loading the institution does not make Changed() report
			// true.
			this.DestinationInstitution.IDAttribute.ClearChangeFlag();
			this.DestinationInstitution.NameAttribute.ClearChangeFlag();
		}

		public StudentSchoolHistory(DataRow thisRow, bool applicant):this(thisRow)
		{
			if (applicant)
			{
				applicantValidation = true;
				makeFieldsMandatoryForApplicant();
                // Applicants need no enrolment mode, so the roll mode check is removed before the
                // first validation.
                this.rollMode.ValidationDelegate = null;

			    // Validates at once so the applicant's errors are ready as soon as the object is
			    // built.
			    Valid();
				this.doa.Description = "Date of Arrival";
				this.dol.Description = "Date of Leaving";
			}

		}




		#endregion

		#region copying

		public virtual void Assign(StudentSchoolHistory copyThis) 
		{
			// Values are copied across matched attributes; the School object is shared, not
			// copied.
			Attributes.CloneValues( copyThis.Attributes );
			school = copyThis.school;
		}
		#endregion

		#region properties
		
		public AttributesCollection Attributes
		{
			get{return attributes;}
		}
		#region properties

		public IntegerAttribute HistoryIDAttribute
		{
			get{return historyID;}
		}

		public IntegerAttribute PersonIDAttribute
		{
			get{return personID;}
		}

		public DateAttribute DOAAttribute
		{
			get{return doa;}
		}

		public DateAttribute DOLAttribute
		{
			get{return dol;}
		}

		public DateAttribute DestExpctStartDateAttribute
		{
			get{return destExpctStartdate;}
		}

		public StringAttribute AdmissionNumberAttribute
		{
			get{return admissionNumber;}
		}

		public EntityAttribute DestinationAttribute
		{
			get{return destination;}
		}

		public StringAttribute DestinationTextAttribute
		{
			get{return destinationText;}
		}

		public EntityAttribute LeavingReasonAttribute
		{
			get{return leavingReason;}
		}

		public EntityAttribute RollModeAttribute
		{
			get{return rollMode;}
		}

		public StringAttribute CurrentAttribute
		{
			get{return current;}
		}

        public BoolAttribute StudentTakingGapYearAttribute
        {
            get { return m_StudentTakingGapYearAttribute; }
        }

		public BoolAttribute CMJ_file_sent
		{
			get{return cmj_file_sent;}
		}
		
		public BoolAttribute CML_file_sent
		{
			get{return cml_file_sent;}
		}

		/*GroundForRemovalAttribute*/
		
		//<value> Data object for ground for removal attribute on student removal page in photo reception browser</value>

		public EntityAttribute GroundForRemovalAttribute
		{
			get{return groundsforremoval;}
		}

        public EntityAttribute APAdmissionReasonAttribute
        {
            get { return apAdmissionReason; }
        }

		/*HistoryID*/
		
		//<value>This is the unique primary key which is used in conjunction with the student ID to access unique instances
		//of the the students school history.</value>

		public int HistoryID
		{
			get{return historyID.Value;}
		}

		/*PersonID*/
		
		//<value>This is the foreign key which links all relevant data to the person associated
		//with the school history.</value>

		public int PersonID
		{
			get{return personID.Value;}
			set{personID.Value = value;}
		}

		/*DOA*/
		
		//<value>This is the date the student arrive at the school.</value>
				
		public DateTime DOA
		{
			get{return doa.Value;}
			set{doa.Value = value;}
		}

		/*DOL*/
		
		//<value>This is the date the student left at the school.</value>
				
		public DateTime DOL
		{
			get{return dol.Value;}
			set{dol.Value = value;}
		}

		/*DestExptStartDate*/
		//<value>This is the date the student is expected to start at the destination school.</value>
				
		public DateTime DestExptStartDate
		{
			get{return destExpctStartdate.Value;}
			set{destExpctStartdate.Value = value;}
		}

		/*AdmissionNumber*/
		
		//<value>The admission number the school has alloted for the student admitted to the school.</value>

		public string AdmissionNumber
		{
			get{return admissionNumber.Value;}
			set{admissionNumber.Value = value;}
		}

		/*LeavingReason*/
		
		//<value>A value from a controlled list of leaving reasons.</value>

		public LeavingReason LeavingReason
		{
			get{return leavingReason.Value as LeavingReason;}
			set{leavingReason.Value = value;}
			
		}
		
		/*Destination*/
		
		//<value>A value from a controlled list of student destinations.</value>

		public StudentDestination Destination
		{
			get{return destination.Value as StudentDestination;}
			set{destination.Value = value;}
		}	

		/*DestinationText*/
		
		//<value>Free text describing the destination.</value>

		public string DestinationText
		{
			get{return destinationText.Value;}
			set{destinationText.Value = value;}
		}

		/*RollMode*/
		
		//<value>The logical reference which determines whether the student is on or off roll</value>

		public DFESEnrolmentStatus RollMode
		{
			get{return rollMode.Value as DFESEnrolmentStatus;}
			set{rollMode.Value = value;}
		}

	
		/*Current*/
		
		//<value>The logical reference which determines whether the school is when using the select query is
		//the current one.</value>

		//string as a bool. 'T' or 'F'
		public string Current
		{
			get{return current.Value;}
			set{current.Value = value;}
		}

        /*StudentTakingGapYear*/
        //<value>The logical reference which determines whether the student on taking a gap year.</value>
        public bool StudentTakingGapYear
        {
            get { return m_StudentTakingGapYearAttribute.Value; }
            set { m_StudentTakingGapYearAttribute.Value = value; }
        }
        #endregion

		/*StudentGroundsForRemoval*/
		
		//<value> Drives the ground for removal drop down on student removal page in photo reception browser</value>

		public StudentGroundsForRemoval StudentGroundsForRemoval
		{
			get{ return groundsforremoval.Value as StudentGroundsForRemoval; }
			set{ groundsforremoval.Value = value; }
		}

        public APProviderReason APProviderReason
        {
            get { return apAdmissionReason.Value as APProviderReason; }
            set { apAdmissionReason.Value = value; }
        }
        #endregion 

		#region validation
		private void AssignValidationDelegates()
		{
            if (!this.applicantValidation)
                rollMode.ValidationDelegate = this.RollModeSupplied;
            doa.ValidationDelegate = this.CheckDateRangeDOA;
            dol.ValidationDelegate = this.CheckDateRangeDOL;
		}

		public override bool Valid()
		{
			this.ValidationErrors.Clear();
			bool valid = true;
			
			// Each check runs before the && so all errors are collected rather than stopping at
			// the first.
			valid = SchoolSupplied() && valid;

			valid = Valid(this, this.ValidationErrors) && valid;

			// Both date checks short-circuit: if the arrival check fails, the leaving check is
			// skipped.
			valid = CheckDateRangeDOA()  && CheckDateRangeDOL()   && valid;
			
			if(!this.applicantValidation)
				valid = RollModeSupplied()  && valid;

		

			return valid;

		}

		public bool Changed()
		{
			bool changed = false;
			foreach (AbstractAttribute att in this.attributes)
			{
				changed = changed || att.Changed();
			}
			changed = changed || this._destinationInstitution.IDAttribute.Changed();
			return changed;
		}		
		#endregion
		
		#region private validation methods

		/*SchoolSupplied()*/
		
		//<returns>
		//<c>true</c> if no validation error occurs; <c>false</c> otherwise.</returns>

		//validates schools
		private bool SchoolSupplied()
		{
			bool valid = true;
			// A school ID of 0 counts as not chosen.
			if(this.School == null || school.ID == 0)
			{
				valid = false;
				this.ValidationErrors.Add(new ValidationError( "No school selected", "Schools Browser", null ) );
			}
			return valid;
		}

		/*RollModeSupplied()*/
		
		//<returns>
		//<c>true</c> if no validation error occurs; <c>false</c> otherwise.</returns>

		//validates Rollmode mandatory value
		private bool RollModeSupplied()
		{
			bool valid = true;
			// Enrolment mode is required only when the school's status is "S".
			if(school.Status == "S" && RollMode == null)
			{
				valid = false;
				this.ValidationErrors.Add(new ValidationError("No Enrolment mode selected", "Schools Browser", null ) );
			}
			return valid;
		}

		public bool OverlapsWith( StudentSchoolHistory overlap)
		{
			// Does the overlap date range overlap that of this attribute value?
			bool overlaps = false;
			// A history with neither date set never overlaps anything.
			if((this.DOL == DateTime.MinValue && this.DOA == DateTime.MinValue) ||
				(overlap.DOL == DateTime.MinValue && overlap.DOA == DateTime.MinValue))
            {
				overlaps = false;
			}
			else if(overlap.DOA == DateTime.MinValue)
			{
				// Only a leaving date on the other history: overlap if it is on or after this
				// arrival. Example: other leaves 1 Sep, this arrives 1 Sep, so they overlap.
				overlaps = (overlap.DOL == DateTime.MinValue || this.DOA == DateTime.MinValue || overlap.DOL >= this.DOA);
			}
			else if(this.DOA == DateTime.MinValue) 
			{
				overlaps = (this.DOL == DateTime.MinValue || overlap.DOA == DateTime.MinValue || this.DOL >= overlap.DOA);

			}
			else if (overlap.DOL == DateTime.MinValue)
			{
				// The other history is open-ended, so it overlaps if it starts on or before this
				// one ends, or if this one is also open-ended.
				overlaps = (this.DOL == DateTime.MinValue || overlap.DOA <= this.DOL);
			}
			else if (this.DOL == DateTime.MinValue)
			{
				overlaps = (this.DOA <= overlap.DOL);
			}
			else
			{
				// Either range may contain the other, such as 1 Jan–31 Dec around 1 Mar–1 Apr.
				overlaps = (overlap.DOA <= this.DOL && overlap.DOL >= this.DOA);
			}
			return overlaps;
		}

		/*CheckDateRangeDOA()*/
		
		//<returns>
		//<c>true</c> if no validation error occurs; <c>false</c> otherwise.</returns>

		//validates date of arrival alteration again date of birth.

		private DateTime dateOfBirth;

		/// <summary>
		/// <para>Summary: A delegate used for validation of the DOA attribute</para>
		/// <para>Returns: TRUE if the date conditions are suitable,
		/// otherwise FALSE with an error description message attached to the
		/// ValidationFailureDescription attribute of the DOA attribute of this object.</para>
		/// </summary>
		private bool CheckDateRangeDOA()
		{
			bool valid = true;
			if (school != null && School.Status == "S")
			{
				if (doa.IsNull)
				{
					DOAAttribute.ValidationFailureDescription = "Date of Arrival is required";
					valid = false;
				}
				else if (this.DOA < this.dateOfBirth)
				{
					DOAAttribute.ValidationFailureDescription = "The Date of Arrival is before Date of Birth";
					valid = false;
				}
			}
			return valid;
		}


		/*CheckDateRangeDOL()*/
		
		//<returns>
		//<c>true</c> if no validation error occurs; <c>false</c> otherwise.</returns>

		//validates date of leaving to apply restrictions on parameters.
		private bool CheckDateRangeDOL()
		{
			bool valid = true;

			// Symetro 7.150 - Not a CurrentEstablishment
			if ((school != null) && (this.Status == SchoolHistoryStatus.New) && (this.School.Status == "S") && dol.IsNull)
			{
				DOLAttribute.ValidationFailureDescription = "Date of leaving is required";
				valid = false;
			}
			
			// DOL before DOA fails even when DOA is unset, as long as DOL is set.
			if(dol.Value != DateTime.MinValue && this.DOL < this.DOA) 
			{
				DOLAttribute.ValidationFailureDescription="Date of Leaving cannot be earlier than Date of Arrival";
				valid=false;
				
			}
			return valid;
		}				
		#endregion		
		#region instance methods

		public static bool IsCurrentForThisSchool(StudentSchoolHistory history)
		{
			// Current is held as the string "T" or "F"; any other value, null included, counts as
			// not current.
			if(history.Current == "T")
            {
                return true;
			}
			return false;
		}
		#endregion
		//private methods

		//sets which fields are mandatory.

		private void makeFieldsMandatory()
		{
			// Roll mode is not marked Required here; whether it is needed is decided by
			// RollModeSupplied, which checks the school status.
			this.rollMode.Required = false;
			this.apAdmissionReason.Required = false;
		}
		private void makeFieldsMandatoryForApplicant()
		{
			this.rollMode.Required = false;
		}
	}
}
