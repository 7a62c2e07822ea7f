using System;
using System.Data;
using System.Windows.Forms;

namespace SYMETRO.Entities
{
	/// <summary>
	/// Nationality, passport and visa details of a student.
	/// </summary>
	public class StudentNationality : INationality
	{
		/// <summary>
		/// Cleared at the start of every Valid() call, so it only ever holds errors from the most
		/// recent check.
		/// </summary>
		private ValidationErrors m_Errors = new ValidationErrors();
		/// <summary>
		/// Not part of the attributes collection, so ClearChangeFlags, CloneValues and Changed()
		/// never touch it; callers set it explicitly.
		/// </summary>
		private NationalityStatus status;
        protected IntegerAttribute nationalityID = new IntegerAttribute(InformationDomainEnum.None);
        protected IntegerAttribute personID = new IntegerAttribute(InformationDomainEnum.None);
		/// <summary>
		/// Passport, visa and CAS strings are length-bounded so attribute validation rejects
		/// over-long values before save.
		/// </summary>
		protected StringAttribute passportNumber = new StringAttribute(0,50,InformationDomainEnum.CE);
		protected DateAttribute issueDate = new DateAttribute(InformationDomainEnum.CE);
		protected DateAttribute expiryDate = new DateAttribute(InformationDomainEnum.CE);
		protected StringAttribute nameOnPassport = new StringAttribute(0,50,InformationDomainEnum.CE);
		protected StringAttribute visaNumber = new StringAttribute(0,50,InformationDomainEnum.CE);
		protected DateAttribute visaExpiryDate = new DateAttribute(InformationDomainEnum.CE);
		protected Nationality nationality;
		// added v 5 092005
		protected StringAttribute casReference = new StringAttribute(0,14,InformationDomainEnum.CE);
		protected DateAttribute casAssignmentDate = new DateAttribute(InformationDomainEnum.CE);
		protected DateAttribute visaIssueDate = new DateAttribute(InformationDomainEnum.CE);
		protected BoolAttribute policeRegReq = new BoolAttribute(InformationDomainEnum.CE);
		protected DateAttribute policeRegDate = new DateAttribute(InformationDomainEnum.CE);
		protected StringAttribute notes = new StringAttribute(InformationDomainEnum.CE);

		/// <summary>
		/// Built from this instance in each constructor; Valid, Changed, ClearChangeFlags,
		/// SetReadOnly and Assign all iterate it, so fields must exist before it is created.
		/// </summary>
		private AttributesCollection attributes;

		#region Public Properties

		/// <summary>
		/// Indicates the current status (Unchanged, Existing, New, Updated, Deleted)
		/// </summary>
		public NationalityStatus Status
		{
			get{ return status; }
			set{ status = value; }
		}

		/// <summary>
		///  Validation errors from last validity check
		/// </summary>
		public ValidationErrors ValidationErrors
		{
			get{ return m_Errors;}
			set{ m_Errors = value;}
		}

		//Returns attributes
		/// <summary>
		/// Returns the nationalityID attribute
		/// </summary>
		public IntegerAttribute NationalityIDAttribute
		{
			get { return nationalityID; }
		}

		/// <summary>
		/// Returns the personID attribute
		/// </summary>
		public IntegerAttribute PersonIDAttribute
		{
			get { return personID; }
		}
		
		/// <summary>
		/// Returns the passportNumber attribute
		/// </summary>
		public StringAttribute PassportNumberAttribute
		{
			get { return passportNumber; }
		}
		
		/// <summary>
		/// Returns the issueDate attribute
		/// </summary>
		public DateAttribute IssueDateAttribute
		{
			get { return issueDate; }
		}
		
		/// <summary>
		/// Returns the expiryDate attribute
		/// </summary>
		public DateAttribute ExpiryDateAttribute
		{
			get { return expiryDate; }
		}
		
		/// <summary>
		/// Returns the nameOnPassport attribute
		/// </summary>
		public StringAttribute NameOnPassportAttribute
		{
			get { return nameOnPassport; }
		}
		
		/// <summary>
		/// Returns the visaNumber attribute
		/// </summary>
		public StringAttribute VisaNumberAttribute
		{
			get { return visaNumber; }
		}
		
		/// <summary>
		/// Returns the visaExpiryDate attribute
		/// </summary>
		public DateAttribute VisaExpiryDateAttribute
		{
			get { return visaExpiryDate; }
		}

		// added v 5 092005

		/// <summary>
		/// Returns the CASReference attribute
		/// </summary>
		public StringAttribute CASReferenceAttribute
		{
			get { return casReference; }
		}

		/// <summary>
		/// Returns the CASAssignmentDate attribute.
		/// </summary>
		public DateAttribute CASAssignmentDateAttribute
		{
			get { return casAssignmentDate; }
		}

		/// <summary>
		/// Returns the VisaIssueDate attribute.
		/// </summary>
		public DateAttribute VisaIssueDateAttribute
		{
			get { return visaIssueDate; }
		}

		/// <summary>
		/// Returns the PoliceRegReq attribute
		/// </summary>
		public BoolAttribute PoliceRegReqAttribute
		{
			get { return policeRegReq; }
		}

		/// <summary>
		/// Returns the PoliceRegDate attribute
		/// </summary>
		public DateAttribute PoliceRegDateAttribute
		{
			get { return policeRegDate; }
		}

		/// <summary>
		/// Returns the Notes attribute
		/// </summary>
		public StringAttribute NotesAttribute
		{
			get { return notes; }
		}

		/// <summary>
		/// Returns the nationalityID attribute as an integer value
		/// </summary>
		public int NationalityID
		{
			// Read-only here; the value comes from the database row or from CloneValues in Assign.
			get{ return this.nationalityID.Value; }
		}
		
		/// <summary>
		/// Returns the personID attribute as an integer value
		/// </summary>
		public int PersonID
		{
			get{ return this.personID.Value; }
			set{ this.personID.Value = value;}
		}
		
		/// <summary>
		/// Returns the passportNumber attribute as a string value
		/// </summary>
		public string PassportNumber
		{
			get{ return this.passportNumber.Value; }
			set{ this.passportNumber.Value = value;}
		}
		
		/// <summary>
		/// Returns the issueDate attribute as a DateTime value
		/// </summary>
		public DateTime IssueDate
		{
			get{ return this.issueDate.Value; }
			set{ this.issueDate.Value = value;}
		}
		
		/// <summary>
		/// Returns the expiryDate attribute as a DateTime value
		/// </summary>
		public DateTime ExpiryDate
		{
			get{ return this.expiryDate.Value; }
			set{ this.expiryDate.Value = value;}
		}
		
		/// <summary>
		/// Returns the nameOnPassport attribute as a string value
		/// </summary>
		public string NameOnPassport
		{
			get{ return this.nameOnPassport.Value; }
			set{ this.nameOnPassport.Value = value;}
		}
		
		/// <summary>
		/// Returns the visaNumber attribute as a string value
		/// </summary>
		public string VisaNumber
		{
			get{ return this.visaNumber.Value; }
			set{ this.visaNumber.Value = value;}
		}
		
		/// <summary>
		/// Returns the visaExpiryDate attribute as a DateTime value
		/// </summary>
		public DateTime VisaExpiryDate
		{
			get{ return this.visaExpiryDate.Value; }
			set{ this.visaExpiryDate.Value = value;}
		}
		
		/// <summary>
		/// Returns the linked nationality entity
		/// </summary>
		public Nationality Nationality
		{
			// May be null after Assign copies a null Nationality; NationalitySupplied and
			// GenerateNationalityXML allow for that, but Changed() dereferences it.
			get{	return nationality;	}
			set{	nationality  = value; }
		}

		/// <summary>
		/// Returns the CASReference attribute as a string value.
		/// </summary>
		public string CASReference
		{
			get{ return this.casReference.Value; }
			set{ this.casReference.Value = value;}
		}

		/// <summary>
		/// Returns the CASAssignmentDate attribute as a DateTime value
		/// </summary>
		public DateTime CASAssignmentDate
		{
			get{ return this.casAssignmentDate.Value; }
			set{ this.casAssignmentDate.Value = value;}
		}

		/// <summary>
		/// Returns the VisaIssueDate attribute as a DateTime value
		/// </summary>
		public DateTime VisaIssueDate
		{
			get{ return this.visaIssueDate.Value; }
			set{ this.visaIssueDate.Value = value;}
		}

		/// <summary>
		/// Returns the policeRegReq attribute as a boolean value.
		/// </summary>
		public bool PoliceRegReq
		{
			get{ return this.policeRegReq.Value; }
			set{ this.policeRegReq.Value = value;}
		}

		/// <summary>
		/// Returns the PoliceRegDate attribute as a DateTime value
		/// </summary>
		public DateTime PoliceRegDate
		{
			get{ return this.policeRegDate.Value; }
			set{ this.policeRegDate.Value = value;}
		}

		/// <summary>
		/// Returns the Notes attribute as a string value
		/// </summary>
		public string Notes
		{
			get{ return this.notes.Value; }
			set{ this.notes.Value = value;}
		}
		#endregion

		#region construction Methods

		/// <summary>
		/// Constructor to use when creating a new nationality for a student
		/// </summary>
		/// <param name="studentID">ID of the student</param>
		public StudentNationality ( int studentID )
		{
			// Delegates are attached before the attributes collection is built, so the date
			// attributes already carry the range check when first validated.
			AssignValidationDelegates();
			attributes = new AttributesCollection(this);
			nationality = new Nationality();
			this.PersonID = studentID;
			// A new entity starts as Unchanged; callers must set New themselves for it to be saved
			// as an insert.
			this.Status = NationalityStatus.Unchanged;
		}

		/// <summary>
		///  Constructor to populate the entity from database
		/// </summary>
		/// <param name="thisRow">DataRow of the database table containing the values</param>
		public StudentNationality ( DataRow thisRow )
		{
			AssignValidationDelegates();
			attributes = new AttributesCollection(this);
			
			// Bound from a single row that also carries the nation columns read by the Nationality
			// constructor below.
			SqlBinding.BindAttribute(thisRow,"person_id",  this.PersonIDAttribute);
			SqlBinding.BindAttribute(thisRow,"passport_number",  this.PassportNumberAttribute);
			SqlBinding.BindAttribute(thisRow,"issue_date",  this.IssueDateAttribute);
			SqlBinding.BindAttribute(thisRow,"expiry_date",  this.ExpiryDateAttribute);
			SqlBinding.BindAttribute(thisRow,"name_on_passport",  this.NameOnPassportAttribute);
			SqlBinding.BindAttribute(thisRow,"visa_number",  this.VisaNumberAttribute);
			SqlBinding.BindAttribute(thisRow,"visa_expiry_date",  this.VisaExpiryDateAttribute);
			SqlBinding.BindAttribute(thisRow,"nationality_id", this.NationalityIDAttribute);
			// added v 5 092005
			SqlBinding.BindAttribute(thisRow,"cas_reference",  this.CASReferenceAttribute);
			SqlBinding.BindAttribute(thisRow,"cas_assignment_date",  this.CASAssignmentDateAttribute);
			SqlBinding.BindAttribute(thisRow,"visa_issue_date",  this.VisaIssueDateAttribute);
			SqlBinding.BindAttribute(thisRow,"police_reg_req",  this.PoliceRegReqAttribute);
			SqlBinding.BindAttribute(thisRow,"police_registration_date",  this.PoliceRegDateAttribute);
			SqlBinding.BindAttribute(thisRow,"notes",  this.NotesAttribute);
			
			this.Status = NationalityStatus.Unchanged;
			// Built after the attribute bindings, from the same row.
			nationality = new Nationality(thisRow);

			// Binding marks attributes as changed; clearing here makes a freshly loaded entity
			// report Changed() as false.
			ClearChangeFlags();
		}
		
		/// <summary>Assigns one Student Entity to this one, without creating a new one. 
		/// This allows usage as a member in collections ect.</summary>
		/// <param name="copyThis">An INationality object</param>
		public virtual void Assign (INationality copyThis)
		{
			// Throws InvalidCastException for any INationality that is not a StudentNationality.
			StudentNationality copyThisClass = (StudentNationality)copyThis;
			this.Attributes.CloneValues(copyThisClass.Attributes);

			// The Nationality reference is shared with the source, not copied, so later edits to
			// either affect both.
			this.nationality = copyThis.Nationality;
		}
		#endregion

		#region Attribute Bindings

		/// <summary>
		/// Subordinate object to get at attributes
		/// </summary>
		public AttributesCollection Attributes
		{
			get{ return attributes; }
		}
		#endregion

		#region Valid/Changed/ClearChange/Readonly Methods

		/// <summary>
		/// Checks whether all attributes have valid values.
		/// </summary>
		/// <returns>True if attributes valid</returns>
		public virtual bool Valid() 
		{
			// Errors are cleared first so each call reports only its own failures.
			this.ValidationErrors.Clear();
			bool valid=true;
			// valid is placed on the right of && so every check still runs and adds its errors
			// after an earlier one fails.
			valid = CheckDateRange() && valid;
			valid = NationalitySupplied() && valid;
			
			foreach ( AbstractAttribute attribute in attributes )
				valid = attribute.Valid() && valid;
			
			return valid;
		}

		/// <summary>
		/// Checks whether any of the atributes value has been changed.
		/// </summary>
		/// <returns>True if any attribute changed</returns>
		public virtual bool Changed() 
		{
			bool changed = false;
			foreach ( AbstractAttribute attr in attributes )
				changed = changed || attr.Changed();
			// Only the nation ID of the linked Nationality counts as a change; other fields on it
			// are ignored.
			return changed || nationality.NationIDAttribute.Changed();
		}

		/// <summary>
		/// Sets the change flags to false on all non derived data attributes.
		/// </summary>
		public virtual void ClearChangeFlags() 
		{
			foreach ( AbstractAttribute attribute in attributes )
			{
				attribute.ClearChangeFlag();
			}
			if (nationality != null)
				nationality.NationIDAttribute.ClearChangeFlag();
		}
		
		/// <summary>
		/// Sets the readonly property on all data attributes.
		/// </summary>
		public void SetReadOnly() 
		{
			foreach ( AbstractAttribute attribute in attributes )
			{
				attribute.ReadOnly = true;
			}
		}
		#endregion

		#region Validation Methods

		/// <summary>
		/// Attaches the date range check to the passport date attributes.
		/// </summary>
		private void AssignValidationDelegates()
		{
			// Both dates share one check, so changing either one re-tests the pair; only Valid()
			// reports the error, once.
			issueDate.ValidationDelegate = new Valid(DatesInOrder);
			expiryDate.ValidationDelegate = new Valid(DatesInOrder);
		}

		private bool DatesInOrder()
		{
			return this.ExpiryDate == DateTime.MinValue || this.ExpiryDate >= this.IssueDate;
		}

		private bool NationalitySupplied()
		{
			bool retvalue = true;	
			// A nation ID of 0 is treated the same as no nationality selected.
			if (this.Nationality == null || this.Nationality.NationID == 0)
			{
				retvalue = false;
				// The second argument names the control the error is shown against.
				this.ValidationErrors.Add(new ValidationError("No nationality selected", "Nationality Browser", null));
			}
			return retvalue;
		}

		/// <summary>
		/// Checks that the passport expiry date, if present, is not before the issue date
		/// </summary>
		/// <returns>True if dates valid</returns>
		private bool CheckDateRange()
		{
			//passport expiry date
			bool retvalue = true;
			// An unset expiry date (DateTime.MinValue) passes; equal issue and expiry dates also
			// pass, since only an earlier expiry fails.
			if (!DatesInOrder())
			{
				this.ValidationErrors.Add(new ValidationError("Passport Expiry Date should be greater than the Issue date", "", null));
				retvalue = false;
			}
			return retvalue;
		}

		#endregion validation
		#region Save Methods

		/// <summary>
		/// Values are appended positionally and must stay in the same order as
		/// GetSaveXMLColumnNames.
		/// </summary>
		public void GenerateNationalityXML(DatabaseXMLParameter xmlParameter)
		{
			xmlParameter.AppendData
				(
				this.NationalityIDAttribute,
				this.Nationality == null ? null : (object)this.Nationality.NationID,
				this.PersonIDAttribute,
				this.PassportNumberAttribute,
				this.IssueDateAttribute,
				this.ExpiryDateAttribute,
				this.NameOnPassportAttribute,
				this.VisaExpiryDateAttribute,
				this.VisaNumberAttribute,
				this.CASReferenceAttribute,
				this.CASAssignmentDateAttribute,
				this.VisaIssueDateAttribute,
				this.PoliceRegReqAttribute,
				this.PoliceRegDateAttribute,
				this.NotesAttribute,
				(int) this.Status
				);

		}

		/// <summary>
		/// Order must match the arguments to AppendData in GenerateNationalityXML; the second
		/// column receives the linked NationID, or null when none is set.
		/// </summary>
		public static string[] GetSaveXMLColumnNames()
		{
			return new string[] {"ID",
									"Issuingnation",
									"Person",
									"Passportno",
									"Issuedate",
									"Expirydate",
									"Nameonpassport",
									"Visaexpirydate",
									"Visanumber",
									"CASReference",
									"CASAssignmentDate",
									"VisaIssueDate",
									"PoliceRegReq",
									"PoliceRegDate",
									"Notes",
									"Status"};
		}
		#endregion
	}
}
