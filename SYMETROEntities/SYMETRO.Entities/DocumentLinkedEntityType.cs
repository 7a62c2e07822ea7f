using System.Data;

namespace SYMETRO.Entities
{
	/// <summary>
	/// A kind of entity that documents are linked to (PERSON, CONCESSION ...).
	/// </summary>
	public class DocumentLinkedEntityType : AbstractDataLookup
	{
		public DocumentLinkedEntityType(DataRow row) : base(row)
		{
		}
	}

	/// <summary>
	/// The linked entity types, one per row.
	/// </summary>
	public class DocumentLinkedEntityTypes : AbstractCollection
	{
		public DocumentLinkedEntityTypes(DataTable table)
		{
			foreach (DataRow row in table.Rows)
				Add(new DocumentLinkedEntityType(row));
		}

		/// <summary>The type with the code, or null.</summary>
		public DocumentLinkedEntityType GetEntityType(string code)
		{
			return (DocumentLinkedEntityType)ItemByCode(code);
		}
	}
}
