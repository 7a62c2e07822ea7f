using System;
using System.Collections;

namespace SYMETRO.Entities
{
	/// <summary>
	/// Summary description for BrowseFilters.
	/// </summary>
	public class BrowseFilters:CollectionBase 
	{
		public BrowseFilters()
		{
		}
		public void Add (BrowseFilter filter)
		{
			this.List.Add (filter);
		}

		/// <summary>
		/// An index outside 0 to Count - 1 is ignored and raises no error.
		/// </summary>
		public void Remove(int index)
		{
			// Check to see if there is a Browsefilter at the supplied index.
			if ((index > Count - 1)||(index < 0))
			{
				// no item to remove Or BrowseFilter is not in allowed collection.
			}
			else
			{
				// Remove and the BrowseFilter
				List.RemoveAt(index);
			}
		}

		/// <summary>
		/// Returns null if the item at the index is not a BrowseFilter; a bad index still throws.
		/// </summary>
		public BrowseFilter Item(int filterIndex)
		{ 
			return List[filterIndex] as BrowseFilter;
		}

		public int IndexOf(BrowseFilter filter)
		{
			return List.IndexOf (filter);
		}
	}
}
