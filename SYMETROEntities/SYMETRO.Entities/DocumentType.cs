using System.Data;

namespace SYMETRO.Entities
{
	/// <summary>
	/// A kind of document.
	/// </summary>
	public class DocumentType : AbstractDataLookup
	{
		public DocumentType(DataRow row) : base(row)
		{
		}
	}

	/// <summary>
	/// The document types, one per row. The relation joins a type's row to the rows of its
	/// permissions, which no caller reads here.
	/// </summary>
	public class DocumentTypes : AbstractCollection
	{
		public DocumentTypes(DataTable table, DataRelation permissionRelation)
		{
			foreach (DataRow row in table.Rows)
				Add(new DocumentType(row));
		}
	}
}
