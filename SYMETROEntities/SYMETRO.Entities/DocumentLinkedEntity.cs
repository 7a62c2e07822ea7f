using System.Collections;

namespace SYMETRO.Entities
{
	/// <summary>
	/// An entity a document is linked to, known only by its ID and the code of its linked entity type.
	/// </summary>
	public class DocumentLinkedEntity : IDocumentLinkedEntity
	{
		private readonly int id;
		private readonly string entityTypeCode;

		public DocumentLinkedEntity(int id, string entityTypeCode)
		{
			this.id = id;
			this.entityTypeCode = entityTypeCode;
		}

		public int ID
		{
			get { return id; }
		}

		public DocumentLinkedEntityType EntityType
		{
			get { return DocManagementCache.DocumentLinkedEntityTypes.GetEntityType(entityTypeCode); }
		}

		public Document CreateNewDocument()
		{
			return new Document(this, InformationDomainEnum.DocumentManagement);
		}
	}

	/// <summary>
	/// The entities a document is linked to; the first is its main entity.
	/// </summary>
	public class DocumentLinkedEntitys : CollectionBase
	{
		public DocumentLinkedEntitys(params IDocumentLinkedEntity[] entities)
		{
			foreach (IDocumentLinkedEntity entity in entities)
				List.Add(entity);
		}

		public IDocumentLinkedEntity MainEntity
		{
			get { return (IDocumentLinkedEntity)List[0]; }
			set { List[0] = value; }
		}
	}
}
