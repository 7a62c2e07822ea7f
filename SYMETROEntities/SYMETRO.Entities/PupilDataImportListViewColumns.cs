namespace SYMETRO.Entities
{
	/// <summary>
	/// Summary description for PupilDataImportListViewColumns.
	/// </summary>
    public class PupilDataImportListViewColumns : System.Collections.CollectionBase
	{
		#region Public Methods

		public void Add(PupilDataImportListViewColumn ListViewColumn) 
		{
			// Add a new column to the end of the List.
			List.Add(ListViewColumn); 
		}
		
		#region Constructors

		public PupilDataImportListViewColumns()
		{
		}

		public void Remove(int index) 
		{
			// Check to see if there is a column at the supplied index.
			if (index <= Count - 1 && index >= 0) 
			{	// Remove the item at the specified index.
				List.RemoveAt(index); 
			}
		}
		#endregion
	
		public PupilDataImportListViewColumn Item(int item)
		{
			// The item is cast directly, so an out-of-range index throws.
			return  ((PupilDataImportListViewColumn)(List[item]));
		}
		
		/// <summary>
		/// When display names repeat, the last match wins; null is returned when none match.
		/// </summary>
		public PupilDataImportListViewColumn Item(string listColumnName)
		{	//gets listcolumn by display name
			PupilDataImportListViewColumn columnToReturn = null;
			foreach(PupilDataImportListViewColumn column in List)
			{
				if (column.DisplayName == listColumnName)
				{
					columnToReturn = column;
				}
			}
			return columnToReturn;
		}
		#endregion
	}
}
