namespace SYMETRO.Entities
{
	/// <summary>
	/// An entity that documents are attached to: its ID under its linked entity type.
	/// </summary>
	public interface IDocumentLinkedEntity
	{
		int ID { get; }

		DocumentLinkedEntityType EntityType { get; }

		/// <summary>A new document linked to this entity.</summary>
		Document CreateNewDocument();
	}
}
