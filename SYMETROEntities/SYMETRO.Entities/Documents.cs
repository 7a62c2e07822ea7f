using System.Collections;
using System.Data;

namespace SYMETRO.Entities
{
	/// <summary>
	/// The documents of an entity.
	/// </summary>
	public class Documents : ArrayList
	{
		/// <summary>Replaces the list with the documents of the table, one per row.</summary>
		public void Populate(DataTable table)
		{
			Clear();
			foreach (DataRow row in table.Rows)
				Add(new Document(row));
		}

		public bool Changed()
		{
			foreach (Document document in this)
			{
				if (document.Changed())
					return true;
			}
			return false;
		}

		public void UndoChanges()
		{
			foreach (Document document in this)
				document.UndoChanges();
		}

		/// <summary>
		/// The new, changed and deleted documents, a ROW each: document_id, document_type_id, the main
		/// linked entity's entity_id and linked_entity_type_id, and status (the state's number).
		/// </summary>
		public string GetSaveXMLContent()
		{
			DatabaseXMLParameter xmlParameter = new DatabaseXMLParameter();
			foreach (Document document in this)
				document.BuildSaveXML(xmlParameter);
			return xmlParameter.XMLContent("document_id", "document_type_id", "entity_id", "linked_entity_type_id", "status");
		}
	}
}
