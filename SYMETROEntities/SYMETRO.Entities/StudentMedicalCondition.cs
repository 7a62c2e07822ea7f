/*
 * Holds one medical condition recorded against a pupil: its row ID, the person ID, a condition
 * picked from LookupCache.GetMedicalConditions, the date the information was received, an SEN
 * register flag and any linked documents. Both constructors clear change flags at the end, so only
 * later edits count as changes. The Status field decides whether StudentMedicalConditions writes
 * the item into its save XML. Changed and ClearChangeFlags cover the documents as well as the
 * attributes, and Valid also runs each document's own check. Through IDocumentLinkedEntity it
 * exposes its row ID and creates new documents linked to both the person and the condition.
 */
using System;
using System.Data;

namespace SYMETRO.Entities
{
  /// <summary>
  /// A medical condition recorded for a Student 
  /// </summary>
  public class StudentMedicalCondition : AbstractDataLookup, IDocumentLinkedEntity
  {
    /// <summary>
    /// Set to Basic after DataRow binding and to Further once PopulateFurther has loaded documents.
    /// </summary>
    public EntityLoadLevelEnum LoadLevel;

    protected AttributesCollection attributes;
    /// <summary>
    /// Starts as Unchanged. The owning collection skips Unchanged items on save and Deleted items
    /// during validation.
    /// </summary>
    public MedicalConditionStatus Status = MedicalConditionStatus.Unchanged;
    public ValidationErrors ValidationErrors = new ValidationErrors();
    protected Documents documents = new Documents();

    #region constructors

    public StudentMedicalCondition()
    {
      attributes = new AttributesCollection(this);
      // The condition attribute is read using its Description binding.
      conditiondescription.TypeOfBindingUsedWhenReading = EntityAttribute.enumEntityAttributeBinding.Description;
      // The SEN register flag is read-only when the current school's Region equals "Northern
      // Ireland".
      m_onSENRegister.ReadOnly = Cache.CurrentSchool.Region == "Northern Ireland";
      ClearChangeFlags();
      // Only this constructor sets the Required flags: the information date is optional and a
      // condition must be chosen. A row-bound instance keeps the attributes' default Required
      // settings.
      information_received_on.Required = false;
      conditiondescription.Required = true;
    }

    public StudentMedicalCondition(DataRow row)
    {
      attributes = new AttributesCollection(this);
      conditiondescription.TypeOfBindingUsedWhenReading = EntityAttribute.enumEntityAttributeBinding.Description;
      m_onSENRegister.ReadOnly = Cache.CurrentSchool.Region == "Northern Ireland";

      SqlBinding.BindAttribute(row, "person_id", personId);
      SqlBinding.BindAttribute(row, "MedicalCondition_Id", conditiondescription);
      SqlBinding.BindAttribute(row, "per_medical_condition_id", per_medical_condition_id);
      SqlBinding.BindAttribute(row, "information_received_on", information_received_on);
      SqlBinding.BindAttribute(row, "on_SEN_register", m_onSENRegister);
      LoadLevel = EntityLoadLevelEnum.Basic;
      // Clearing flags after binding keeps freshly loaded values from counting as edits.
      ClearChangeFlags();
    }

    #endregion - constructors

    #region accessors

    #region  - attributes

    protected IntegerAttribute per_medical_condition_id = new IntegerAttribute(InformationDomainEnum.None);
    public IntegerAttribute PerMedicalConditionIdAttribute
    {
      get { return per_medical_condition_id; }
    }

    protected IntegerAttribute personId = new IntegerAttribute(InformationDomainEnum.None);
    public IntegerAttribute PersonIdAttribute
    {
      get { return personId; }
    }
    protected EntityAttribute conditiondescription = new EntityAttribute(
      InformationDomainEnum.StudentRegistrationMedicalProfile,
      new AbstractCollectionReference(LookupCache.GetMedicalConditions), true);
    public EntityAttribute ConditionDescriptionAttribute
    {
      get { return conditiondescription; }
    }
	
    protected DateAttribute information_received_on = new DateAttribute(InformationDomainEnum.StudentRegistrationMedicalProfile);
    public DateAttribute InformationReceivedOnAttribute
    {
      get { return information_received_on; }
    }

    protected BoolAttribute m_onSENRegister = new BoolAttribute(InformationDomainEnum.StudentRegistrationMedicalProfile);
    public BoolAttribute OnSENRegisterAttribute
    {
      get { return m_onSENRegister; }
    }
    
    #endregion  - attributes

    public AttributesCollection Attributes { get { return attributes; } }

    #region properties

    public int PerMedicalConditionId
    {
      get { return per_medical_condition_id.Value; }
      set { per_medical_condition_id.Value = value; }
    }
    public int PersonId
    {
      get { return personId.Value; }
      set { personId.Value = value; }
    }
    public MedicalCondition ConditionDescription
    {
      get { return conditiondescription.Value as MedicalCondition; }
      set { conditiondescription.Value = value; }
    }
    public DateTime InformationReceivedOn
    {
      get { return information_received_on.Value; }
      set { information_received_on.Value = value; }
    }

    public bool OnSENRegister
    {
      get { return m_onSENRegister.Value; }
      set { m_onSENRegister.Value = value; }
    }

    #endregion properties

    #endregion accessors

    #region validation methods

    /// <summary>
    /// Checks the values of all the attributes and documents assigned to the object
    /// </summary>
    /// <returns>True if all attribute values are valid</returns>
    public virtual bool Valid()
    {
      ValidationErrors.Clear();
      bool valid = true;
      foreach (Document document in documents)
      {
        // document.Valid() is placed before && valid, so every document is checked even after an
        // earlier failure.
        valid = document.Valid() && valid;
      }
      // Attribute validation also runs first in the expression and writes its errors into
      // ValidationErrors.
      valid = AbstractAttribute.Valid(this, ValidationErrors) && valid;
      return valid;
    }

    #endregion validation methods

    /// <summary>
    /// Returns true if any of the attributes have been changed
    /// </summary>
    /// <returns>Boolean for whether any attribute has been changed</returns>
    public virtual bool Changed()
    {
      bool changed = false;
      foreach (AbstractAttribute attribute in attributes)
      {
        changed = changed || attribute.Changed();
      }
      // documents.Changed() is evaluated first, so it always runs even if an attribute already
      // changed.
      changed = documents.Changed() || changed;
      return changed;
    }

    /// <summary>
    /// Clears Change flags on all the attribute objects
    /// </summary>
    public virtual void ClearChangeFlags()
    {
      foreach (AbstractAttribute attribute in attributes)
      {
        attribute.ClearChangeFlag();
      }

      foreach (Document document in documents)
      {
        document.ClearChangeFlags();
      }
    }

    /// <summary>
    /// Copies attribute values, status, load level and document references from copyThis. The
    /// documents are added as the same objects, not copies.
    /// </summary>
    public virtual void Assign(StudentMedicalCondition copyThis)
		{
			Attributes.CloneValues(copyThis.Attributes);
			Status = copyThis.Status;
			Documents.Clear();
			foreach(Document d in copyThis.Documents)
				Documents.Add(d);
			LoadLevel = copyThis.LoadLevel;
		}

    /// <summary>
    /// Returns false whenever the user may not view the condition's or the date's information
    /// domain, so no duplicate is reported without those permissions. Otherwise it matches on
    /// person ID, condition (compared with ==) and received date.
    /// </summary>
    public bool HasSameMedicalCondition(StudentMedicalCondition studentmedicalcondition)
    {
      if (!Cache.InformationDomains.ViewPermitted(ConditionDescriptionAttribute.InformationDomain)
        || !Cache.InformationDomains.ViewPermitted(InformationReceivedOnAttribute.InformationDomain))
      {
        return false;
      }
      else
      {
        return ((this.PersonId == studentmedicalcondition.PersonId)
          && (this.ConditionDescription == studentmedicalcondition.ConditionDescription)
          && (this.InformationReceivedOn == studentmedicalcondition.InformationReceivedOn));
      }
    }

		/// <summary>
		/// Only the first table is used, and it is loaded as the document list. LoadLevel becomes
		/// Further even when the set has no tables.
		/// </summary>
		public void PopulateFurther(DataSet data)
		{
			if(data.Tables.Count > 0)
				documents.Populate(data.Tables[0]);
			LoadLevel = EntityLoadLevelEnum.Further;
		}

    /// <summary>
    /// Status is written as its integer value in the last column, matching GetSaveXMLColumnNames.
    /// </summary>
    public void GenerateMedicalConditionXML(DatabaseXMLParameter xmlParameter)
    {
      xmlParameter.AppendData(per_medical_condition_id, personId, ConditionDescriptionAttribute, InformationReceivedOnAttribute, OnSENRegisterAttribute, (int)Status);
    }

    public static string[] GetSaveXMLColumnNames()
    {
      return new string[] { "per_medical_condition_id", "person_id", "medical_condition_id", "information_received_on", "on_SEN_register", "Status" }; 
    }

    #region IDocumentLinkedEntity Members

    int IDocumentLinkedEntity.ID
    {
      get { return this.PerMedicalConditionId; }
    }

    DocumentLinkedEntityType IDocumentLinkedEntity.EntityType
    {
      // The entity type is looked up by the code STUDMEDCND, the same code used for new documents'
      // type.
      get { return DocManagementCache.DocumentLinkedEntityTypes.GetEntityType("STUDMEDCND"); }
    }

		public Documents Documents 
		{
			get {return documents ;}
		}

    /// <summary>
    /// The new document is linked to the pupil's PERSON record and to this condition, in the
    /// DocumentManagement domain.
    /// </summary>
    Document IDocumentLinkedEntity.CreateNewDocument()
    {
      return new Document(
        new DocumentLinkedEntitys(new DocumentLinkedEntity(PersonId, "PERSON"),this),
        InformationDomainEnum.DocumentManagement) { DocumentType = DocManagementCache.DocumentTypes.ItemByCode("STUDMEDCND") as DocumentType };
    }

    #endregion

    public void SetReadOnly()
    {
      Attributes.SetAllReadOnly(true);
    }
  }
}
