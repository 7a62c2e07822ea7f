using System.Data;

namespace SYMETRO.Entities
{
	/// <summary>
	/// A document: its ID and type and, when created here, the entities it is linked to. A document
	/// read from the database has no linked entities; its state says what the next save does with it.
	/// </summary>
	public class Document : DocManagementEntity
	{
		private IntegerAttribute id;
		private EntityAttribute documentType;
		private DocumentLinkedEntitys linkedEntities;
		private ValidationErrors validationErrors = new ValidationErrors();

		public Document(IDocumentLinkedEntity entity, InformationDomainEnum informationDomain)
			: this(new DocumentLinkedEntitys(entity), informationDomain)
		{
		}

		/// <summary>A new document linked to the entities.</summary>
		public Document(DocumentLinkedEntitys linkedEntities, InformationDomainEnum informationDomain)
		{
			this.linkedEntities = linkedEntities;
			createAttributes(informationDomain);
		}

		/// <summary>A stored document read from a row (document_id, document_type_id).</summary>
		public Document(DataRow row)
		{
			createAttributes(InformationDomainEnum.DocumentManagement);
			SqlBinding.BindAttribute(row, "document_id", id);
			SqlBinding.BindAttribute(row, "document_type_id", documentType);
			ClearChangeFlags();
		}

		private void createAttributes(InformationDomainEnum informationDomain)
		{
			id = new IntegerAttribute(informationDomain);
			documentType = new EntityAttribute(informationDomain, new AbstractCollectionReference(DocManagementCache.GetDocumentTypes));
			documentType.Description = "Document Type";
		}

		public EntityAttribute DocumentTypeAttribute
		{
			get { return documentType; }
		}

		public DocumentType DocumentType
		{
			get { return (DocumentType)documentType.Value; }
			set { documentType.Value = value; }
		}

		/// <summary>Null for a document read from the database.</summary>
		public DocumentLinkedEntitys LinkedEntities
		{
			get { return linkedEntities; }
		}

		/// <summary>Why the last Valid failed.</summary>
		public ValidationErrors ValidationErrors
		{
			get { return validationErrors; }
		}

		public bool Valid()
		{
			validationErrors.Clear();
			return AbstractAttribute.Valid(this, validationErrors);
		}

		/// <summary>True when a value changed or the document is new or deleted.</summary>
		public bool Changed()
		{
			return AbstractAttribute.Changed(this) || State != EntityState.Unchanged;
		}

		/// <summary>Accepts the values as saved.</summary>
		public void ClearChangeFlags()
		{
			AbstractAttribute.ClearChangeFlags(this);
			State = EntityState.Unchanged;
		}

		/// <summary>Goes back to the saved values; a new document stays new.</summary>
		public void UndoChanges()
		{
			AbstractAttribute.UndoChanges(this);
			if (State != EntityState.New)
				State = EntityState.Unchanged;
		}

		/// <summary>Adds the document's row to the save, unless it is unchanged.</summary>
		internal void BuildSaveXML(DatabaseXMLParameter xmlParameter)
		{
			if (AbstractAttribute.Changed(this))
				UpdateState();
			if (State == EntityState.Unchanged)
				return;
			IDocumentLinkedEntity main = linkedEntities == null ? null : linkedEntities.MainEntity;
			xmlParameter.AppendData(id, documentType, main == null ? null : (object)main.ID, main == null ? null : main.EntityType, (int)State);
		}
	}
}
