using System.Data;

namespace SYMETRO.Entities
{
	/// <summary>
	/// Who may see a document: PUBLIC, PRIVATE or CONFIDENTIAL; an inactive status cannot be chosen.
	/// </summary>
	public class DocumentStatus : AbstractDataLookup
	{
		public DocumentStatus(DataRow row) : base(row)
		{
		}
	}

	/// <summary>
	/// The document statuses, one per row.
	/// </summary>
	public class DocumentStatuss : AbstractCollection
	{
		public DocumentStatuss(DataTable table)
		{
			foreach (DataRow row in table.Rows)
				Add(new DocumentStatus(row));
		}

		/// <summary>The status with the code, or null.</summary>
		public new DocumentStatus ItemByCode(string code)
		{
			return (DocumentStatus)base.ItemByCode(code);
		}
	}
}
