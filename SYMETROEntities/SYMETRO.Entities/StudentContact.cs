/*
 * Represents one link between a student and a contact person, each field held as an attribute
 * object with its own permission domain, limits and change flag. Constructors start blank, start
 * for a given student, or bind every field from a data row, and all three finish by clearing
 * change flags so the starting state counts as unchanged. Changed, SetReadOnly and
 * ClearChangeFlags loop over the AttributesCollection built on this object, and Changed also
 * reports true when Status is Deleted. GenerateStudentContactXML writes values in the same order
 * as the names from GetSaveXMLColumnNames, so the two must be edited together.
 */
using System.Data;

namespace SYMETRO.Entities
{
	/// <summary>
	/// The contact information for a single Student.
	/// </summary>
	public class StudentContact : IContactRelation
	{
    /// <summary>
    /// Edit state read by StudentContacts for replacing deleted entries, skipping validation and
    /// choosing which contacts are saved; it is not an attribute object and is written to the save
    /// XML as a plain int.
    /// </summary>
    public StudentContactStatus Status
    {
      get { return status; }
      set { status = value; }
    }
    public StringAttribute EmailAddressAttribute
    {
      get { return m_EmailAddress; }
    }
    public IntegerAttribute RelationIdAttribute
    {
      get { return relationId; }
    }

    public IntegerAttribute StudentIdAttribute
    {
      get { return studentId; }
    }

    public BoolAttribute CorrespondenceAttribute
    {
      get { return correspondence; }
    }

    public BoolAttribute ParentalResponsibilityAttribute
    {
      get { return parentalResponsibility; }
    }

    public EntityAttribute RelationTypeAttribute
    {
      get { return relationType; }
    }

    public IntegerAttribute PriorityAttribute
    {
      get { return priority; }
    }

    public BoolAttribute PupilReportAttribute
    {
      get { return pupilReport; }
    }

    public BoolAttribute LegalOrderAttribute
    {
      get { return legalOrder; }
    }

    public EntityAttribute ContactStatusAttribute
    {
      get { return contactStatus; }
    }

    public StringAttribute PersonNameAttribute
    {
      get { return personName; }
    }

    public AttributesCollection Attributes
    {
      get { return attributes; }
    }

    public EntityAttribute ContactPrioritySourceAttribute
    {
      get { return contactPrioritySource; }
    }

    public BoolAttribute BillPayerAttribute
    {
      get { return billPayer; }
    }

    public BoolAttribute CopyBillsAttribute
    {
      get { return copyBills; }
    }

    public BoolAttribute EmailBillsAttribute
    {
      get { return emailBills; }
    }

    public BoolAttribute HasPrimaryAttribute
    {
      get { return hasPrimary; }
    }

    public BoolAttribute ElectronicCommunicationAttribute
    {
      get { return electronicCommunication; }
    }

    private StudentContactStatus status = StudentContactStatus.Unchanged;
    /// <summary>
    /// Refilled by Valid on each call; StudentContacts adds these to its own list when this contact
    /// fails.
    /// </summary>
    public ValidationErrors ValidationErrors = new ValidationErrors();

    protected StringAttribute m_EmailAddress = new StringAttribute(InformationDomainEnum.idBasicDomain);
    protected IntegerAttribute relationId = new IntegerAttribute(InformationDomainEnum.idBasicDomain);
    protected IntegerAttribute studentId = new IntegerAttribute(InformationDomainEnum.idBasicDomain);
    protected BoolAttribute correspondence = new BoolAttribute(InformationDomainEnum.idStudentContactWrite);
    protected BoolAttribute parentalResponsibility = new BoolAttribute(InformationDomainEnum.idStudentContactWrite);
    protected EntityAttribute relationType = new EntityAttribute(InformationDomainEnum.idStudentContactWrite, new AbstractCollectionReference(LookupCache.GetRelationTypes), true);
    /// <summary>
    /// Priority must lie between 1 and 10.
    /// </summary>
    protected IntegerAttribute priority = new IntegerAttribute(1, 10, InformationDomainEnum.idStudentContactWrite);
    protected BoolAttribute pupilReport = new BoolAttribute(InformationDomainEnum.idStudentContactWrite);
    protected BoolAttribute legalOrder = new BoolAttribute(InformationDomainEnum.idStudentContactWrite);
    protected EntityAttribute contactStatus = new EntityAttribute(InformationDomainEnum.idStudentContactWrite, new AbstractCollectionReference(ContactCache.GetContactStatuses));
    /// <summary>
    /// Mirrors the contact person's legal full name; each constructor also gives it a minimum
    /// length of 1.
    /// </summary>
    protected StringAttribute personName = new StringAttribute(true, InformationDomainEnum.idStudentContactWrite);
    /// <summary>
    /// Not an attribute object, so the attribute loops skip it; contactPersonSupplied checks it
    /// separately.
    /// </summary>
    protected ContactSummary contactPerson;
    protected EntityAttribute contactPrioritySource = new EntityAttribute(InformationDomainEnum.idStudentContactWrite, new AbstractCollectionReference(LookupCache.GetContactPrioritySources));
    protected BoolAttribute billPayer = new BoolAttribute(InformationDomainEnum.idStudentContactWrite);
    protected BoolAttribute copyBills = new BoolAttribute(InformationDomainEnum.idStudentContactWrite);
    protected BoolAttribute emailBills = new BoolAttribute(InformationDomainEnum.idStudentContactWrite);
    protected BoolAttribute hasPrimary = new BoolAttribute(InformationDomainEnum.idStudentContactWrite);
    protected BoolAttribute electronicCommunication = new BoolAttribute(InformationDomainEnum.idElectronicCommunication);
    protected AttributesCollection attributes;

		/// <summary>
		/// contains the data, used for add operation
		/// </summary>
		public StudentContact()
		{
      // Created first because ClearChangeFlags at the end loops over it.
      this.attributes = new AttributesCollection(this);
			// Going through the ContactPerson property also copies the new person's legal full
			// name into personName.
			this.ContactPerson = new ContactSummary( );
			// The default relation type and priority source are set through properties, so they
			// become the starting values once flags are cleared.
			this.RelationType = new RelationType();
      this.ContactPrioritySource = new ContactPrioritySource( );
      this.personName.MinLength = 1;
      this.relationType.Required = true;

      // With flags cleared, a new contact holding only these defaults reports no change.
      ClearChangeFlags();
		}
    /// <summary>
    /// Starts a contact for one student; contactPerson is set through the field, not the property,
    /// so personName stays empty and no relation type is assigned.
    /// </summary>
    public StudentContact(int studentId)
    {
      this.attributes = new AttributesCollection(this);
      this.studentId.Value = studentId;

      this.contactPerson = new ContactSummary();
      this.personName.MinLength = 1;
      this.relationType.Required = true;

      ClearChangeFlags();
    }
    public StudentContact(DataRow row)
    {
      this.attributes = new AttributesCollection(this);
      this.personName.MinLength = 1;
      this.relationType.Required = true;

      SqlBinding.BindAttribute(row, "relation_id", relationId);
      SqlBinding.BindAttribute(row, "student_id", studentId);
      SqlBinding.BindAttribute(row, "correspondence", correspondence);
      SqlBinding.BindAttribute(row, "parental_responsibility", parentalResponsibility);
      SqlBinding.BindAttribute(row, "relation_type_id", relationType);
      SqlBinding.BindAttribute(row, "priority", priority);
      SqlBinding.BindAttribute(row, "pupil_report", pupilReport);
      SqlBinding.BindAttribute(row, "legal_order", legalOrder);
      SqlBinding.BindAttribute(row, "status_id", contactStatus);
      SqlBinding.BindAttribute(row, "contact_priority_source_id", contactPrioritySource);
      SqlBinding.BindAttribute(row, "email_address", m_EmailAddress);
      // The contact summary is built from this same row and its legal full name becomes
      // personName.
      this.contactPerson = new ContactSummary(row);
      this.personName.Value = contactPerson.LegalFullName;
      SqlBinding.BindAttribute(row, "bill_payer", billPayer);
      SqlBinding.BindAttribute(row, "copy_bills", copyBills);
      SqlBinding.BindAttribute(row, "email_bill", emailBills);
      SqlBinding.BindAttribute(row, "has_primary", hasPrimary);
      SqlBinding.BindAttribute(row, "electronic_communication", electronicCommunication);

      this.contactPerson = new ContactSummary(row);

      this.personName.Value = contactPerson.LegalFullName;

      // When the row's person columns gave no person ID, the contact_id column is bound into it
      // instead.
      if (this.contactPerson.PersonIDAttribute.IsNull)
      {
        SqlBinding.BindAttribute(row, "contact_id", ContactPerson.PersonIDAttribute);
      }

      // Clearing flags last makes every bound value the baseline that Changed compares against.
      ClearChangeFlags();
    }

    /// <summary>
    /// Adds a "Contact Person not selected" error against the Person Browser and returns false when
    /// there is no contact person or it has no person ID; both cases give the same message.
    /// </summary>
    private bool contactPersonSupplied()
    {
      bool valid = true;

      if (contactPerson == null)
      {
        ValidationErrors.Add(new ValidationError("Contact Person not selected", "Person Browser", null));
        valid = false;
      }
      else if (contactPerson.PersonIDAttribute.IsNull)
      {
        ValidationErrors.Add(new ValidationError("Contact Person not selected", "Person Browser", null));
        valid = false;
      }

      return valid;
    }

    public virtual bool Valid()
    {
      // Errors are cleared first so each call reports only current problems.
      this.ValidationErrors.Clear();

      bool success = true;

      // Each check runs before the && so both the person check and the attribute checks always run
      // and add their errors.
      success = this.contactPersonSupplied() && success;

      success = AbstractAttribute.Valid(this, ValidationErrors) && success;


      return success;
    }

    /// <summary>
    /// ORs together each attribute's change flag; a Deleted contact counts as changed even when no
    /// attribute differs.
    /// </summary>
    public virtual bool Changed()
    {
      bool _bChanged = false;

      foreach (AbstractAttribute attrib in attributes)
      {
        // Short-circuit: after the first changed attribute, the rest are not asked.
        _bChanged = _bChanged || attrib.Changed();
      }

      if (_bChanged || Status == StudentContactStatus.Deleted)
      {
        _bChanged = true;
      }

      return _bChanged;
    }

    public virtual void SetReadOnly()
    {
      foreach(AbstractAttribute attrib in attributes)
      {
        attrib.ReadOnly = true;
      }
    }

    public virtual void ClearChangeFlags()
    {
      foreach(AbstractAttribute attrib in attributes)
      {
        attrib.ClearChangeFlag();
      }
    }

    /// <summary>
    /// Copies attribute values, the contact person and Status from another StudentContact; any
    /// other IContactRelation type throws InvalidCastException on the cast.
    /// </summary>
    public virtual void Assign(IContactRelation copyThis)
    {
      StudentContact newContact = (StudentContact) copyThis;

      this.Attributes.CloneValues(newContact.Attributes);
      // The same ContactSummary object is assigned, not a copy, and the setter also refreshes
      // personName.
      this.ContactPerson = newContact.contactPerson;
      this.Status = newContact.Status;
    }

    /// <summary>
    /// Compares PersonID only; throws NullReferenceException if either contact has no
    /// ContactPerson.
    /// </summary>
    public bool HasSameContactPerson(StudentContact secondContact)
    {
      return ContactPerson.PersonID == secondContact.ContactPerson.PersonID;
    }

    public void GenerateStudentContactXML(DatabaseXMLParameter xmlParameter)
    {
      // Fourteen values in the order of GetSaveXMLColumnNames: ContactPerson.ID fills ContactId
      // and Status is sent as its integer value; email address, person name, priority source, bill
      // payer and has-primary are not written.
      xmlParameter.AppendData(RelationIdAttribute, StudentIdAttribute, ContactPerson.ID, CorrespondenceAttribute, ParentalResponsibilityAttribute, RelationTypeAttribute, PriorityAttribute, PupilReportAttribute, LegalOrderAttribute, ContactStatusAttribute, (int)this.Status, CopyBillsAttribute, EmailBillsAttribute, ElectronicCommunicationAttribute);
    }

    public static string[] GetSaveXMLColumnNames()
    {
      // One name per value appended by GenerateStudentContactXML, in matching order.
      return new string[] {"RelationId", "StudentId", "ContactId", "Correspondence", "ParentalResponsibility", "RelationTypeId", "Priority", "PupilReport", "LegalOrder", "ContactStatus", "Status", "CopyBills", "EmailBills", "ElectronicCommunication"};
    }

    public void Populate(DataRow dataRow, DataColumnCollection dataColumns)
    {

    }

    public void UndoChanges()
    {
      AbstractAttribute.UndoChanges(this);
    }

    /// <summary>
    /// Under the IContactRelation view the context is the student, so ContextId reads and writes
    /// studentId.
    /// </summary>
    public int ContextId
    {
      get { return studentId.Value; }
      set { studentId.Value = value; }
    }

    public IntegerAttribute ContextIdAttribute
    {
      get { return studentId; }
    }

    public ContactRelationContextEnum ContextType
    {
      get { return ContactRelationContextEnum.Student; }
    }

    public string EmailAddress
    {
      get { return m_EmailAddress.Value; }
    }

    public int RelationId
    {
      get { return relationId.Value; }
      set { relationId.Value = value; }
    }

    public int StudentId
    {
      get { return studentId.Value; }
      set { studentId.Value = value; }
    }

    public bool Correspondence
    {
      get { return correspondence.Value; }
      set { correspondence.Value = value; }
    }

    public bool ParentalResponsibility
    {
      get { return parentalResponsibility.Value; }
      set { parentalResponsibility.Value = value; }
    }

    /// <summary>
    /// Returns null if the stored value is not a RelationType.
    /// </summary>
    public RelationType RelationType
    {
      get { return relationType.Value as RelationType; }
      set { relationType.Value = value; }
    }

    public int Priority
    {
      get { return priority.Value; }
      set { priority.Value = value; }
    }

    public bool PupilReport
    {
      get { return pupilReport.Value; }
      set { pupilReport.Value = value; }
    }

    public bool LegalOrder
    {
      get { return legalOrder.Value; }
      set { legalOrder.Value = value; }
    }

    public ContactStatus ContactStatus
    {
      get { return contactStatus.Value as ContactStatus; }
      set { contactStatus.Value = value; }
    }

    public ContactSummary ContactPerson
    {
      get { return contactPerson; }
      // Reads LegalFullName from the new value, so assigning null throws NullReferenceException.
      set
      {
        contactPerson = value;
        personName.Value = contactPerson.LegalFullName;
      }
    }

    public ContactPrioritySource ContactPrioritySource
    {
      get { return contactPrioritySource.Value as ContactPrioritySource; }
      set { contactPrioritySource.Value = value; }
    }

    public bool BillPayer
    {
      get { return billPayer.Value; }
      set { billPayer.Value = value; }
    }

    public bool CopyBills
    {
      get { return copyBills.Value; }
      set { copyBills.Value = value; }
    }

    public bool EmailBills
    {
      get { return emailBills.Value; }
      set { emailBills.Value = value; }
    }

    /// <summary>
    /// No setter; the value comes from the has_primary column when built from a row.
    /// </summary>
    public bool HasPrimary {
      get { return hasPrimary.Value; }
    }

    /// <summary>
    /// No setter; the value comes from the electronic_communication column when built from a row.
    /// </summary>
    public bool ElectronicCommunication
    {
      get { return electronicCommunication.Value; }
    }
  }
}
