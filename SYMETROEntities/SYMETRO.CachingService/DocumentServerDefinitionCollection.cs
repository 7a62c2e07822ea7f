using System.Collections;
using System.Data;

namespace SYMETRO.CachingService
{
	/// <summary>
	/// The servers that hold the documents, one row each as the database gives them.
	/// </summary>
	public class DocumentServerDefinitionCollection : CollectionBase
	{
		public DocumentServerDefinitionCollection(DataTable table)
		{
			foreach (DataRow row in table.Rows)
				List.Add(row);
		}
	}
}
