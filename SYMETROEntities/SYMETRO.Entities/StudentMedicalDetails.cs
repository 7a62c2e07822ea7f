/*
 * Keeps a student's medical record as change-tracked attribute objects and collections, which are
 * loaded from a set of data tables and then checked for validity and changes.
 * StudentMedicalDetails is built from a Student and shares that student's NHS number and blood
 * group attribute objects. Populate then reads one row of flags plus fixed-index tables into the
 * notes, conditions, events, practises, doctors, dietary needs and paramedical supports, and
 * clears change flags last. StudentMedicalEvent wraps one event row, validates its fields and
 * writes itself into a save XML parameter. StudentMedicalEvents holds a list of events, gives new
 * ones negative temporary ids, rejects duplicates and builds save XML from events whose status is
 * not Unchanged. StudentMedicalNotes links medical documents to the student.
 */
namespace SYMETRO.Entities
{
	using System.Collections;
	using System.Data;
	using System;
	
	#region StudentMedicalDetails
	public class StudentMedicalDetails : IMedicalDetails
	{
		/// <summary>
		/// Lookup attribute backed by StudentCache. Populate fills it from the
		/// StudentAssessedDisabled column of the first row.
		/// </summary>
		protected EntityAttribute studentDisabilities = new EntityAttribute(InformationDomainEnum.StudentMedicalDetails,new AbstractCollectionReference(StudentCache.GetStudentDisabilitiesDeni));
		/// <summary>
		/// Its Value is replaced as a whole, through the DietaryNeeds setter, in both createNew and
		/// Populate.
		/// </summary>
		protected EntityCollectionAttribute dietaryNeeds = new EntityCollectionAttribute(InformationDomainEnum.StudMedDietaryNeeds ,new AbstractCollectionReference(GroupCache.GetDietaryNeeds));
		protected StringAttribute doctorSurgeryDescription = new StringAttribute(true, InformationDomainEnum.StudentMedicalDetails);
		protected BoolAttribute emergencyConsent = new BoolAttribute(InformationDomainEnum.StudentMedicalDetails);
		/// <summary>
		/// These collections exist from construction, so Populate can fill them in place rather
		/// than replace them.
		/// </summary>
		protected StudentMedicalConditions medicalConditions = new StudentMedicalConditions();
		protected StudentMedicalEvents medicalEvents = new StudentMedicalEvents();
		protected AgencyLinkedStudents medicalPractises = new AgencyLinkedStudents(InformationDomainEnum.StudentMedicalDetails);
        /// <summary>
        /// Populate fills this in place with Load. Only replacing it through the LinkedDoctors
        /// setter raises doctorHasChanged.
        /// </summary>
        protected AgentSummaryCollection linkedDoctors = new AgentSummaryCollection();
		protected BoolAttribute studentAssessedDisabled = new BoolAttribute(InformationDomainEnum.StudentMedicalDetails);
		protected BoolAttribute pupilPregnant = new BoolAttribute(InformationDomainEnum.StudentMedicalDetails);
		protected EntityCollectionAttribute paramedicalSupports = new EntityCollectionAttribute(InformationDomainEnum.StudentMedicalDetails, new AbstractCollectionReference(GroupCache.GetParamedicalSupports));
		/// <summary>
		/// Each index points into the DataTableCollection passed to Populate, so it must match the
		/// order in which the tables arrive. Table 0 holds the single row of scalar flags.
		/// </summary>
		private const int TABLE_STUD_DIETARYNEEDS = 3;
		private const int TABLE_STUD_MEDICAL_NOTES = 12;
		private const int TABLE_MEDICAL_CONDITION = 16;
		private const int TABLE_MEDICAL_EVENT = 17;
		private const int TABLE_MEDICAL_PRACTISE = 11;		
		private const int TABLE_STUD_LINKEDDOCTORS = 34;
		private const int TABLE_PARAMEDICAL_SUPPORT = 38;

		/// <summary>
		/// Not created here: createNew points it at the Student's own attribute object. NHSNumber
		/// reads and writes therefore act on that object.
		/// </summary>
		private StringAttribute nhsNumber;
		protected EntityAttribute bloodGroup;

        /// <summary>
        /// Set only by the LinkedDoctors setter. Changed ORs it in, and UndoChanges and
        /// ClearChangeFlags reset it.
        /// </summary>
        private bool doctorHasChanged = false;

        IDocumentLinkedEntity IMedicalDetails.MedicalNotes
        {
            get
            {
                // Returns the same notes object that the public MedicalNotes property exposes.
                return this.medicalNotes;
            }
        }

		protected StudentMedicalNotes medicalNotes;
		public StudentMedicalNotes MedicalNotes
		{
			get
			{
				return this.medicalNotes;
			}
		}
		
		public StudentMedicalConditions MedicalConditions
		{
			get
			{
				return this.medicalConditions;
			}
		}
		
		public StudentMedicalEvents MedicalEvents
		{
			get
			{
				return this.medicalEvents;
			}
		}
		
		public AgencyLinkedStudents MedicalPractises
		{
			get
			{
				return this.medicalPractises;
			}
		}
        
        public AgentSummaryCollection LinkedDoctors
        {
            get { return this.linkedDoctors; }
            // Any assignment marks the doctors as changed, even assigning the collection already
            // held.
            set { this.linkedDoctors = value; doctorHasChanged = true; }
        }
		
		public EntityCollectionAttribute DietaryNeedsAttribute
		{
			get
			{
				return dietaryNeeds;
			}
		}
		
		public DietaryNeeds DietaryNeeds
		{
			get
			{
				// The as cast yields null if the attribute holds no value or something other than
				// DietaryNeeds.
				return dietaryNeeds.Value as DietaryNeeds;
			}
			set
			{
				dietaryNeeds.Value = value;
			}
		}

		public EntityCollectionAttribute ParamedicalSupportsAttribute
		{
			get
			{
				return paramedicalSupports;
			}
		}
		
		public ParamedicalSupports ParamedicalSupports
		{
			get
			{
				return paramedicalSupports.Value as ParamedicalSupports;
			}
			set
			{
				paramedicalSupports.Value = value;
			}
		}

		public StringAttribute DoctorSurgeryDescriptionAttribute
		{
			get
			{
				return doctorSurgeryDescription;
			}
		}
		
		public string DoctorSurgeryDescription
		{
			get
			{
				return doctorSurgeryDescription.Value;
			}
		}
		
		public bool EmergencyConsent
		{
			get
			{
				return emergencyConsent.Value;
			}
			set
			{
				emergencyConsent.Value = value;
			}
		}

		public string NHSNumber
		{
			get
			{
				// Goes through NHSNumberAttribute, which createNew points at the student's
				// attribute before any caller can reach this.
				return NHSNumberAttribute.Value;
			}
			set
			{
				NHSNumberAttribute.Value = value;
			}
		}

		public BloodGroup BloodGroup
		{
			get
			{
				// The as cast yields null when the student's blood group attribute holds no
				// BloodGroup.
				return bloodGroup.Value as BloodGroup;
			}
			set
			{
				bloodGroup.Value = value;
			}
		}

		private StudentSummary studentSummary = new StudentSummary();

		public StudentSummary StudentSummary
		{
			get
			{
				return studentSummary;
			}
			set
			{
				studentSummary = value;
			}
		}

		public bool StudentAssessedDisabled
		{
			get
			{
				return studentAssessedDisabled.Value;
			}
			set
			{
				studentAssessedDisabled.Value = value;
			}
		}

		/// <summary>
		/// Populate builds the StudentSummary from this value, so set it before calling Populate.
		/// The table-taking constructor calls Populate while it is still 0.
		/// </summary>
		public int PersonID
		{
			get
			{
				return personID;
			}
			set
			{
				personID = value;
			}
		}

		public bool PupilPregnant
		{
			get
			{
				return pupilPregnant.Value;
			}
			set
			{
				pupilPregnant.Value = value;
			}
		}

		public StringAttribute NHSNumberAttribute
		{
			get
			{
				return nhsNumber;
			}
		}
		
		public EntityAttribute BloodGroupAttribute
		{
			get
			{
				return bloodGroup;
			}
		}
		
		public EntityAttribute StudentDisabilityAttribute
		{
			get
			{
				return studentDisabilities;
			}
		}
		
		public BoolAttribute EmergencyConsentAttribute
		{
			get
			{
				return emergencyConsent;
			}
		}
	
		public BoolAttribute StudentAssessedDisabledAttribute
		{
			get
			{
				return studentAssessedDisabled;
			}
		}
	
		public BoolAttribute PupilPregnantAttribute
		{
			get
			{
				return pupilPregnant;
			}
		}
		
		private int personID;

		public StudentMedicalDetails(Student student)
		{
			createNew(student);
		}
		
		/// <summary>
		/// Chains to this(student) first, so the notes object and the shared student attributes
		/// exist before Populate fills them.
		/// </summary>
		public StudentMedicalDetails(Student student , DataTableCollection tabs)
			:this(student)
		{
			Populate(tabs);
		}
		
		/// <summary>
		/// Goes through the DietaryNeeds and ParamedicalSupports setters, so both attributes start
		/// with empty collections rather than null values.
		/// </summary>
		private void createNew(Student student)
		{
			DietaryNeeds = new DietaryNeeds();
			medicalNotes = new StudentMedicalNotes( student);
			this.nhsNumber = student.NHSNumberAttribute;
			this.bloodGroup = student.BloodGroupAttribute;
			ParamedicalSupports = new ParamedicalSupports();
		}

		/// <summary>
		/// Requires tabs[0] to have at least one row; only that first row is read for the three
		/// flag columns. The remaining tables are taken by the fixed index constants.
		/// </summary>
		public void Populate(DataTableCollection tabs)
		{
			DataRow dataRow = tabs[0].Rows[0];
			SqlBinding.BindAttribute(dataRow, "Emergency_Consent", EmergencyConsentAttribute);
			SqlBinding.BindAttribute(dataRow, "StudentAssessedDisabled",StudentDisabilityAttribute);
			SqlBinding.BindAttribute(dataRow, "PupilPregnant",PupilPregnantAttribute);
			DietaryNeeds = new DietaryNeeds(tabs[TABLE_STUD_DIETARYNEEDS]);
			// Loaded notes documents get a read-only document type. This matches the new notes
			// that StudentMedicalNotes.CreateNewDocument creates.
			if (tabs[TABLE_STUD_MEDICAL_NOTES] != null)
			{
				medicalNotes.Documents.Populate(tabs[TABLE_STUD_MEDICAL_NOTES]);
				foreach (Document doc in (ArrayList)medicalNotes.Documents)
				{
					doc.DocumentTypeAttribute.ReadOnly = true;
				}
			}
			medicalConditions.Populate(tabs[TABLE_MEDICAL_CONDITION]);
			medicalEvents.Populate(tabs[TABLE_MEDICAL_EVENT]);
			medicalPractises.Populate(tabs[TABLE_MEDICAL_PRACTISE]);
			this.linkedDoctors.Load(tabs[TABLE_STUD_LINKEDDOCTORS]);
			ParamedicalSupports = new ParamedicalSupports(tabs[TABLE_PARAMEDICAL_SUPPORT]);
			// Wraps a Person built from personID, which is still 0 unless a caller set PersonID
			// beforehand.
			studentSummary.Assign(new Person(personID));
			// Runs last so that every value just loaded counts as unchanged.
			ClearChangeFlags();
		}

		public virtual bool Valid(ValidationErrors validationErrors)
		{
			return AbstractAttribute.Valid(this, validationErrors);
		}

		/// <summary>
		/// Once one operand is true, || skips the rest, so their Changed methods are not called.
		/// The notes documents and practises are checked through their own Changed methods.
		/// </summary>
		public virtual bool Changed()
		{
			return AbstractAttribute.Changed(this) || doctorHasChanged ||
                    medicalNotes.Documents.Changed() ||
                    medicalPractises.Changed();
		}

		public virtual void UndoChanges()
		{
			// Reverts the attributes through AbstractAttribute, then drops the doctor flag as
			// well.
			AbstractAttribute.UndoChanges(this);
            doctorHasChanged = false;
		}

		public virtual void ClearChangeFlags()
		{
			AbstractAttribute.ClearChangeFlags(this);
            doctorHasChanged = false;
		}

		public void SetReadOnly()
		{
			// Builds an AttributesCollection over this object and marks every attribute it holds
			// as read-only.
			AttributesCollection attColl = new AttributesCollection(this);
			attColl.SetAllReadOnly(true);
		}
	}
	#endregion

	#region StudentMedicalEvent
	/// <summary>
	/// Holds one medical event row for a person, with lookup-backed description and type, start and
	/// follow-up dates, and linked documents. It also carries a status that the owning collection
	/// uses for validation and saving.
	/// </summary>
	public class StudentMedicalEvent : AbstractDataLookup, IDocumentLinkedEntity
	{
		/// <summary>
		/// Basic after the row constructor and Further after PopulateFurther. The default
		/// constructor leaves it at the enum's default.
		/// </summary>
		public EntityLoadLevelEnum LoadLevel;

		protected AttributesCollection attributes;
		/// <summary>
		/// Events marked Deleted are skipped by StudentMedicalEvents validation. Any status other
		/// than Unchanged puts the event into the save XML, where it is written as an int in the
		/// last column.
		/// </summary>
		public MedicalEventStatus Status = MedicalEventStatus.Unchanged;
		/// <summary>
		/// Cleared at the start of every Valid call, so it only holds errors from the latest check.
		/// </summary>
		public ValidationErrors ValidationErrors = new ValidationErrors();

		protected Documents documents = new Documents();
		/// <summary>
		/// StudentMedicalEvents.Add gives this a negative temporary value when it is null.
		/// </summary>
		protected IntegerAttribute per_medical_event_id = new IntegerAttribute(0);
		protected IntegerAttribute personId = new IntegerAttribute(0);
		
		protected EntityAttribute eventdescription = new EntityAttribute(
			InformationDomainEnum.StudentMedicalDetails, new AbstractCollectionReference(LookupCache.GetMedicalEvents), true);
		
		protected EntityAttribute eventtypedescription = new EntityAttribute(
			InformationDomainEnum.StudentMedicalDetails, new AbstractCollectionReference(LookupCache.GetMedicalEventTypes), true);
		
		protected DateAttribute eventdate = new DateAttribute(InformationDomainEnum.StudentMedicalDetails);
		protected DateAttribute eventfollowup = new DateAttribute(InformationDomainEnum.StudentMedicalDetails);	

		public StudentMedicalEvent()
		{
			// Sets the binding type for both lookups and then clears flags, so a new blank event
			// starts out unchanged.
			attributes = new AttributesCollection(this);
			eventdescription.TypeOfBindingUsedWhenReading = EntityAttribute.enumEntityAttributeBinding.EntityObjectBinding;
			eventtypedescription.TypeOfBindingUsedWhenReading = EntityAttribute.enumEntityAttributeBinding.EntityObjectBinding;
			ClearChangeFlags();
		}
		
		public StudentMedicalEvent(DataRow row)
		{
			attributes = new AttributesCollection(this);
			// The binding type is set before the BindAttribute calls that read the EventId and
			// EventTypeId columns.
			eventdescription.TypeOfBindingUsedWhenReading = EntityAttribute.enumEntityAttributeBinding.EntityObjectBinding;
			eventtypedescription.TypeOfBindingUsedWhenReading = EntityAttribute.enumEntityAttributeBinding.EntityObjectBinding;
			SqlBinding.BindAttribute(row, "per_medical_event_id", per_medical_event_id);
			SqlBinding.BindAttribute(row, "person_id",personId);
			SqlBinding.BindAttribute(row, "EventId",eventdescription);
			SqlBinding.BindAttribute(row, "EventTypeId",eventtypedescription);
			SqlBinding.BindAttribute(row, "EventDate",eventdate);
			SqlBinding.BindAttribute(row, "EventFollowUp",eventfollowup);
			LoadLevel = EntityLoadLevelEnum.Basic;
			// Clearing flags after binding makes the loaded column values the unchanged baseline.
			ClearChangeFlags();
		}

		public IntegerAttribute PerMedicalEventIdAttribute
		{
			get
			{
				return this.per_medical_event_id;
			}
		}

		public IntegerAttribute PersonIdAttribute
		{
			get
			{
				return this.personId;
			}
		}
		
		public EntityAttribute EventTypeDescriptionAttribute
		{
			get
			{
				return this.eventtypedescription;
			}
		}

		public EntityAttribute EventDescriptionAttribute
		{
			get
			{
				return this.eventdescription;
			}
		}

		public DateAttribute EventDateAttribute
		{
			get
			{
				return this.eventdate;
			}
		}

		public DateAttribute EventFollowUpAttribute
		{
			get
			{
				return this.eventfollowup;
			}
		}

		public AttributesCollection Attributes
		{
			get
			{
				return this.attributes;
			}
		}

		public int PerMedicalEventId
		{
			get
			{
				return this.per_medical_event_id.Value;
			}
			set
			{
				this.per_medical_event_id.Value = value;
			}
		}

		public int PersonId
		{
			get
			{
				return this.personId.Value;
			}
			set
			{
				this.personId.Value = value;
			}
		}

		public MedicalEventType EventTypeDescription
		{
			get
			{
				return this.eventtypedescription.Value as MedicalEventType;
			}
			set
			{
				this.eventtypedescription.Value = value;
			}
		}

		public MedicalEvent EventDescription
		{
			get
			{
				return eventdescription.Value as MedicalEvent;
			}
			set
			{
				this.eventdescription.Value = value;
			}
		}
	    
		public DateTime EventDate
		{
			get
			{
				return this.eventdate.Value;
			}
			set
			{
				this.eventdate.Value = value;
			}
		}

		public DateTime EventFollowUp
		{
			get
			{
				return this.eventfollowup.Value;
			}
			set
			{
				this.eventfollowup.Value = value;
			}
		}
        
        /// <summary>
        /// The else-if chain reports at most one error per call, and a check only fires if its
        /// attribute is Visible. For example, a null visible description yields only "Event
        /// Description not selected", and the type is not checked.
        /// </summary>
        private bool MedicalEventSupplied()
        {
            bool isValid = true;

            if (EventDescriptionAttribute.IsNull && EventDescriptionAttribute.Visible)
            {
                ValidationErrors.Add(new ValidationError("Event Description not selected", "Student Medical Event", null));
				isValid = false; 
            }
            else if (EventTypeDescriptionAttribute.IsNull && EventTypeDescriptionAttribute.Visible)
            {
                ValidationErrors.Add(new ValidationError("Event Type not selected", "Student Medical Event", null));
				isValid = false; 
            }
			else if (EventFollowUp <= EventDate && 
					!EventFollowUpAttribute.IsNull && 
					EventFollowUpAttribute.Visible &&
					!EventDateAttribute.IsNull &&
					EventDateAttribute.Visible)
            {
                ValidationErrors.Add(new ValidationError("Followup Date should be greater than Start Date", "Student Medical Event", null));
				isValid = false; 
            }
			else if (!(EventDescription==null)) 
			{
				// Compares the description's own type id with the ID of the selected type, so a
				// description from another type is rejected.
				if (EventDescription.MedicalEventTypeId != this.EventTypeDescription.ID && 
					EventDescription.MedicalEventTypeIdAttribute.Visible && 
					EventTypeDescriptionAttribute.Visible) 
				{
					ValidationErrors.Add(new ValidationError("The Description selected does not belong to the Event Type", "Student Medical Event", null)); 
					isValid = false; 
				}
			}
            return isValid;
        }
        
		public virtual bool Valid()
		{
			// Each check runs before && isValid, so every document, the field checks and the
			// attribute checks all run even after a failure. Their errors accumulate.
			ValidationErrors.Clear();
			bool isValid = true;
			foreach(Document doc in documents)
			{
				isValid = doc.Valid() && isValid;
			}
			isValid = MedicalEventSupplied() && isValid;
			isValid = AbstractAttribute.Valid(this, ValidationErrors) && isValid;
			return isValid;
		}
		
		public virtual bool Changed()
		{
			bool dataChanged = false;
			// With ||, aa.Changed() is no longer called once a change is found.
			foreach (AbstractAttribute aa in Attributes)
			{
				dataChanged = dataChanged || aa.Changed();
		    }
			// The non-short-circuit | always calls documents.Changed(), whatever the attributes
			// returned.
			dataChanged = documents.Changed() | dataChanged;
			return dataChanged;
		}

		/// <summary>
		/// Resets the flags of both the attributes and the linked documents, so both are measured
		/// from this point.
		/// </summary>
		public virtual void ClearChangeFlags()
		{
			foreach (AbstractAttribute aa in this.Attributes)
			{
				aa.ClearChangeFlag();
			}
			foreach(Document doc in documents)
			{
				doc.ClearChangeFlags();
			}
		}
		
		public virtual void Assign(StudentMedicalEvent copyThis)
		{
			// Copies the attribute values, status and load level. The document list is cleared
			// first, so none of this event's earlier documents remain.
			Attributes.CloneValues(copyThis.Attributes);
			Status = copyThis.Status;
			this.Documents.Clear();
			foreach (Document doc in copyThis.Documents)
			{
				this.Documents.Add(doc);
			}
			LoadLevel = copyThis.LoadLevel;
		}

        public bool HasSameMedicalEvent(StudentMedicalEvent studentmedicalevent)
        {
            // Returns false if any of the three domains is not viewable. Such events are therefore
            // never reported as duplicates.
            if (!Cache.InformationDomains.ViewPermitted(this.EventDescriptionAttribute.InformationDomain) ||
                !Cache.InformationDomains.ViewPermitted(this.EventTypeDescriptionAttribute.InformationDomain) ||
                !Cache.InformationDomains.ViewPermitted(this.EventDateAttribute.InformationDomain))
            {
                return false;
            }
            // Compares person, description, type and event date. The follow-up date is not part of
            // the match.
            return (
            this.PersonId == studentmedicalevent.PersonId &&
            this.EventDescription == studentmedicalevent.EventDescription &&
            this.EventTypeDescription == studentmedicalevent.EventTypeDescription &&
            this.EventDate == studentmedicalevent.EventDate);
        }

		/// <summary>
		/// Takes documents from the first table if there is one. LoadLevel becomes Further even
		/// when the DataSet has no tables.
		/// </summary>
		public void PopulateFurther(DataSet data)
		{
			if (data.Tables.Count > 0)
			{
				this.documents.Populate(data.Tables[0]);
			}
			LoadLevel = EntityLoadLevelEnum.Further;
		}

		public void GenerateMedicalEventXML(DatabaseXMLParameter xmlParameter)
		{
			// The argument order must match GetSaveXMLColumnNames: id, person, event, type, date,
			// follow-up, then status.
			xmlParameter.AppendData(per_medical_event_id,
				personId,
				EventDescriptionAttribute,
				EventTypeDescriptionAttribute,
				EventDateAttribute,
				EventFollowUpAttribute,
				(int)Status);
		}

		public static string[] GetSaveXMLColumnNames()
		{
			// These names label the values GenerateMedicalEventXML appends, position by position,
			// so the two lists must keep the same order.
			return new string[]{
				"per_medical_event_id",
				"person_id",
				"medical_event_id",
				"medical_event_type_id",
				"event_date",
				"followup_date",
				"Status",
			};
		}

		int IDocumentLinkedEntity.ID
		{
			get
			{
				return PerMedicalEventId;
			}
		}

		DocumentLinkedEntityType IDocumentLinkedEntity.EntityType
		{
			get
			{
				// New documents created by CreateNewDocument use the same code for their type.
				return DocManagementCache.DocumentLinkedEntityTypes.GetEntityType("STUDMEDEVT");
			}
		}

		public Documents Documents
		{
			get
			{
				return this.documents;
			}
		}

		/// <summary>
		/// Links the new document both to the person, by PersonId, and to this event.
		/// </summary>
		Document IDocumentLinkedEntity.CreateNewDocument()
		{
			Document doc = new Document(
				new DocumentLinkedEntitys(new DocumentLinkedEntity(this.PersonId, "PERSON"), this),
				InformationDomainEnum.DocumentManagement);
			doc.DocumentType = DocManagementCache.DocumentTypes.ItemByCode("STUDMEDEVT") as SYMETRO.Entities.DocumentType;
			return doc;
		}

		
	}
	#endregion
	
	#region StudentMedicalEvents
    /// <summary>
    /// Holds a person's medical events as a list attribute. It checks their validity and duplicates
    /// and produces save XML for the events that changed.
    /// </summary>
    public class StudentMedicalEvents : ListAttribute
    {
		/// <summary>
		/// The counter is static, so every instance shares it. It is decremented before it is
		/// returned, so the first id handed out is -1, then -2, and so on.
		/// </summary>
		private static int idBase = 0;
		private static int nextId = idBase;
		private static int getNextId()
		{
			nextId--;
			return nextId;
		}
		protected override IList createEmptyList()
		{
			return new ArrayList();
		}
        public ValidationErrors ValidationErrors = new ValidationErrors();
		public StudentMedicalEvents()
			:base(InformationDomainEnum.StudentMedicalDetails)
		{
			Description = "Student Medical Events";
		}
		
		public StudentMedicalEvents(DataTable table)
			:base(InformationDomainEnum.StudentMedicalDetails)
		{
			Description = "Student Medical Events";
			Populate(table);
		}

		/// <summary>
		/// Clears the list, then adds one event per row. This bypasses Add, so loaded events keep
		/// the ids from their rows.
		/// </summary>
		public void Populate(DataTable table)
		{
			Value.Clear();
			foreach (DataRow row in table.Rows)
			{
				Value.Add(new StudentMedicalEvent(row));
			}
		}

		/// <summary>
		/// An id is only assigned when the attribute is null. Any existing id, including 0, is
		/// kept.
		/// </summary>
		public void Add(StudentMedicalEvent item)
		{
			if (item.PerMedicalEventIdAttribute.IsNull)
			{
				item.PerMedicalEventId = getNextId();
			}
			Value.Add(item);
		}
		
		/// <summary>
		/// An index outside 0 to Count-1 is ignored rather than raising an error.
		/// </summary>
		public void Remove(int index)
		{
			if ((index >= 0) && (index < Value.Count))
			{
				Value.RemoveAt(index);
			}
		}

		public void Remove(StudentMedicalEvent item)
		{
			Value.Remove(item);
		}

		/// <summary>
		/// The as cast returns null for a non-event entry. An out-of-range index still throws from
		/// the list.
		/// </summary>
		public StudentMedicalEvent Item(int index)
		{
			return Value[index] as StudentMedicalEvent;
		}

        public override bool Valid()
        {
            // Events are only checked when the base validation passes, and the collection's errors
            // are only cleared inside that branch.
            bool isValid = base.Valid();
            if (isValid)
            {
                ValidationErrors.Clear();
                foreach (StudentMedicalEvent medicalevent in Value)
                {
                    if (medicalevent != null && medicalevent.Status != MedicalEventStatus.Deleted)
                    {
                        if (!medicalevent.Valid())
                        {
                            isValid = false;
                            // Appends each failing event's errors to the collection's own list, so
                            // all of them are reported together.
                            ValidationErrors += medicalevent.ValidationErrors;
                        }
                    }
                }
                // Pairwise duplicate search that compares each live event with every later live one.
                // It runs only if every earlier check passed, and it stops at the first duplicate, so
                // at most one duplicate error is reported. With 4 events it makes up to 3+2+1 = 6
                // comparisons.
                for (int index = 0; isValid && index < this.Value.Count; index++)
                {
                    StudentMedicalEvent studentmedicalevent = this.Value[index] as StudentMedicalEvent;
                    if (studentmedicalevent != null && studentmedicalevent.Status != MedicalEventStatus.Deleted)
                    {
                        int index1 = index + 1;
                        while (isValid && index1 < this.Value.Count)
                        {
                            // The post-increment moves index1 on to the next entry before the
                            // comparison is made.
                            StudentMedicalEvent studentmedical1 = this.Value[index1++] as StudentMedicalEvent;
                            if ((studentmedical1 != null) && studentmedical1.Status != MedicalEventStatus.Deleted && (studentmedicalevent.HasSameMedicalEvent(studentmedical1)) )
                            {
                                isValid = false;
                                this.ValidationErrors.Add(new ValidationError("Same Medical Event is found more than once", "StudentMedicalEvents", studentmedical1));
                                break;
                            }
                        }
                    }
                }
            }
            return isValid;
        }

		/// <summary>
		/// Matching events go in as the same objects, not copies. Add giving a null-id event a
		/// temporary id therefore changes that event in this collection too.
		/// </summary>
		public StudentMedicalEvents GetEventCollectionsbyEventType(StudentMedicalEvent medicalevent)
		{
			StudentMedicalEvents studentMedicalEvents = new StudentMedicalEvents();
			foreach (StudentMedicalEvent studentMediEvents in this.Value)
			{
				if(studentMediEvents.EventTypeDescription == medicalevent.EventTypeDescription)
				{
					studentMedicalEvents.Add(studentMediEvents);
				}
			}
			return studentMedicalEvents;
		}
		
		protected override bool isChanged()
		{
			// Falls back to scanning statuses when the base reports no change. Any event whose
			// status is not Unchanged counts as a change.
			bool changed =  base.isChanged();
			if (!changed)
			{
				foreach (StudentMedicalEvent studentMediEvents in this.Value)
				{
					if (studentMediEvents.Status != MedicalEventStatus.Unchanged)
					{
						changed = true;
						break;
					}
				}
			}
			return changed;
		}

		public string GetSaveXMLContent()
		{
			DatabaseXMLParameter xmlParameter = new DatabaseXMLParameter();
			// Events with any status other than Unchanged, including Deleted, are written out;
			// Unchanged ones are left out.
			foreach (StudentMedicalEvent medicalevent in Value)
			{
				if(medicalevent.Status != MedicalEventStatus.Unchanged)
				{
					medicalevent.GenerateMedicalEventXML(xmlParameter);
				}
			}
			return xmlParameter.XMLContent(StudentMedicalEvent.GetSaveXMLColumnNames());
		}
    }
	#endregion

	/// <summary>
	/// Links a student's medical documents to the student. ID is the student's ID and the entity
	/// type is PERSON.
	/// </summary>
	public class StudentMedicalNotes : IDocumentLinkedEntity
	{
		private Student student;

		private Documents documents = new Documents();

		public StudentMedicalNotes(Student stud)
		{
			student = stud;
		}

		int IDocumentLinkedEntity.ID
		{
			get
			{
				return student.ID;
			}
		}

		DocumentLinkedEntityType IDocumentLinkedEntity.EntityType
		{
			get
			{
				return DocManagementCache.DocumentLinkedEntityTypes.GetEntityType("PERSON");
			}
		}

		public Documents Documents
		{
			get
			{
				return this.documents;
			}
		}

		Document IDocumentLinkedEntity.CreateNewDocument()
		{
			Document doc = new Document(
				new DocumentLinkedEntitys(student, this),
				InformationDomainEnum.StudentMedicalDetails);
			// Sets the type to STUDMED and makes it read-only, matching the notes documents that
			// Populate loads.
			doc.DocumentType = DocManagementCache.DocumentTypes.ItemByCode("STUDMED") as SYMETRO.Entities.DocumentType;
			doc.DocumentTypeAttribute.ReadOnly = true;
			return doc;
		}
	}
}
