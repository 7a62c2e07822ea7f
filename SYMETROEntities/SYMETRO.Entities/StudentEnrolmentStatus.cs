/*
 * Holds a student's enrolment status record on top of Person. It carries the DfES status lookup, a
 * required date of change, a note that may not be null, and several flag and photo fields.
 * Populate first lets Person load its own columns, then binds this class's columns from the same
 * row, and clears change flags at the end. The IStudBasic members are implemented explicitly and
 * forward to the Person members, so they are reachable only through an IStudBasic reference.
 */
using System;
using System.Data;
namespace SYMETRO.Entities
{
    /// <summary>
	/// Summary description for StudentEnrolmentStatus.
	/// </summary>
	public class StudentEnrolmentStatus : Person, IStudBasic
	{
		
		#region IStudBasic Members

		/// <summary>
		/// Each explicit implementation in this region forwards to the matching Person member and
		/// adds no state of its own.
		/// </summary>
		StringAttribute IStudBasic.ForenameAttribute
		{
			get{return base.ForenameAttribute;}
		}

		StringAttribute IStudBasic.ChosenNameAttribute
		{
			get{return base.ChosenNameAttribute;}
		}

		StringAttribute IStudBasic.LegalSurnameAttribute
		{
			get{return base.LegalSurnameAttribute;}
		}

		StringAttribute IStudBasic.SurnameAttribute
		{
			get{return base.SurnameAttribute;}
		}

		StringAttribute IStudBasic.MiddleNameAttribute
		{
			get{return base.MiddleNameAttribute;}
		}

		DateAttribute IStudBasic.DateOfBirthAttribute
		{
			get{return base.DateOfBirthAttribute;}
		}

		string IStudBasic.Age
		{
			get{return base.Age;}
		}

		EntityAttribute  IStudBasic.GenderAttribute
		{
			get{return base.GenderAttribute;}
		}

		
		EntityAttribute  IStudBasic.PronounAttribute
		{
			get{return base.PronounAttribute;}
		}


        EntityAttribute  IStudBasic.TitleAttribute
		{
			get{return base.TitleAttribute;}
		}
		
		#endregion

		#region IStudBasic Member
		IntegerAttribute IStudBasic.PersonIDAttribute
		{
			get{return base.PersonIDAttribute;}
		}
		#endregion

		/// <summary>
		/// Constructs a empty instance of a Student Enrolment Status object.
		/// </summary>
		public StudentEnrolmentStatus()
		{
			// Makes the date mandatory and hooks validateNotes into the note's validation, so a
			// null note fails validation.
			dateOfChange.Required = true;
			note.ValidationDelegate += new Valid(validateNotes);
		}

		public DFESEnrolmentStatus	EnrolStatus
		{
			get
			{
				return enrolStatus.Value as DFESEnrolmentStatus;
			}
			set
			{
				enrolStatus.Value =  value;
			}
		}
		/// <summary>
		/// Values come from the DfES enrolment status lookup; EnrolStatus reads it with an as cast,
		/// so a value of any other type reads as null.
		/// </summary>
		protected EntityAttribute	enrolStatus =
			new EntityAttribute(InformationDomainEnum.StudentEnrolmentStatus,new AbstractCollectionReference(LookupCache.GetDFESEnrolmentStatuses));

		public DateTime	DateOfChange
		{
			get
			{
				return dateOfChange.Value;
			}
			set
			{
				dateOfChange.Value = value;
			}
		}
		/// <summary>
		/// The bounds are Cache.DBMinDate and today's date, taken when this object is constructed.
		/// </summary>
		protected DateAttribute	dateOfChange = new DateAttribute(Cache.DBMinDate,System.DateTime.Today,InformationDomainEnum.StudentEnrolmentStatus);

		public string	Notes
		{
			get
			{
				return note.Value;
			}
			set
			{
				note.Value = value;
			}
		}
		/// <summary>
		/// Allows up to 1000 characters; validateNotes also rejects a null note.
		/// </summary>
		protected StringAttribute	note = new StringAttribute(0,1000,InformationDomainEnum.StudentEnrolmentStatus);
		/// <summary>
		/// These flags and photo fields sit in the StudentsOwnDetails domain; Populate binds only
		/// photo, birthCertSeen and protectFromBulkDeletion among them.
		/// </summary>
		protected BoolAttribute		publishQuickNote = new BoolAttribute(InformationDomainEnum.StudentsOwnDetails);
		protected BoolAttribute		displayPublishQuickNote = new BoolAttribute(InformationDomainEnum.StudentsOwnDetails);
		protected IntegerAttribute      photoID = new IntegerAttribute(InformationDomainEnum.StudentsOwnDetails);
		protected ObjectAttribute       photo = new ObjectAttribute(InformationDomainEnum.StudentsOwnDetails);
		protected BoolAttribute			birthCertSeen = new BoolAttribute(InformationDomainEnum.StudentsOwnDetails);
		protected BoolAttribute			protectFromBulkDeletion = new BoolAttribute(InformationDomainEnum.StudentsOwnDetails);


		public EntityAttribute EnrolStatusAttribute
		{
			get
			{
				return enrolStatus;
			}
		}

		public DateAttribute DateOfChangeAttribute
		{
			get
			{
				return dateOfChange;
			}
		}

		public StringAttribute NoteAttribute
		{
			get
			{
				return note;
			}
		}

		public BoolAttribute PublishQuickNoteAttribute
		{
			get
			{
				return publishQuickNote;
			}
			// Replaces the attribute object itself rather than its value; every other attribute
			// property here is read-only.
			set
			{
				publishQuickNote = value;
			}
		}

		public BoolAttribute DisplayPublishQuickNoteAttribute
		{
			get
			{
				return displayPublishQuickNote;
			}
		}

		public IntegerAttribute PhotoIDAttribute
		{
			get
			{
				return photoID;
			}
		}

		public ObjectAttribute PhotoAttribute
		{
			get
			{
				return photo;
			}
		}

		public BoolAttribute BirthCertSeenAttribute
		{
			get
			{
				return birthCertSeen;
			}
		}

		public BoolAttribute ProtectFromBulkDeletionAttribute
		{
			get
			{
				return protectFromBulkDeletion;
			}
		}

        /// <summary>
        /// Options come from StudentCache.GetEnrolReason, and Populate fills it from the
        /// ReasonForDualRegistration column.
        /// </summary>
        public EntityAttribute ReasonForDualEnrolmentAttribute = new EntityAttribute(InformationDomainEnum.StudentEnrolmentStatus, new AbstractCollectionReference(StudentCache.GetEnrolReason));

		/// <summary>
		/// Person columns load first, then this class's columns are bound by name.
		/// </summary>
		public void Populate(DataRow dataRow)
		{
			base.Populate(dataRow);
			SqlBinding.BindAttribute(dataRow, "EnrolStatus", enrolStatus);
			SqlBinding.BindAttribute(dataRow, "Photo", photo);
			SqlBinding.BindAttribute(dataRow, "BirthCertSeen", birthCertSeen);
			SqlBinding.BindAttribute(dataRow, "DateOfChange", dateOfChange);
			SqlBinding.BindAttribute(dataRow, "Notes", note);	
			SqlBinding.BindAttribute(dataRow, "ProtectFromBulkDeletion", protectFromBulkDeletion);
			SqlBinding.BindAttribute(dataRow, "ReasonForDualRegistration", ReasonForDualEnrolmentAttribute);
			// Runs after every bind, so it acts on the fully loaded values.
			this.ClearChangeFlags();
		}

		/// <summary>
		/// Sets the failure text and returns false when the note is null; any non-null note passes
		/// this check.
		/// </summary>
		private bool validateNotes()
		{
			if (this.NoteAttribute.IsNull)
			{
				note.ValidationFailureDescription = "A note must be entered.";
				return false;
			}
			return true;
		}	
	}
}
