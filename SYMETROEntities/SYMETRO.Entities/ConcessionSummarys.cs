/*
 * Typed list of concession summaries over CollectionBase, filled from a data table with one
 * summary per row. Load clears the list first, so calling it again replaces the contents rather
 * than appending. The indexer casts each stored entry back to ConcessionSummary, and the typed
 * methods pass straight through to the inner list.
 */
using System;
using System.Collections;
using System.Data;

namespace SYMETRO.Entities
{
	/// <summary>
	/// Summary description for ConcessionSummarys.
	/// </summary>
	public class ConcessionSummarys :CollectionBase
	{
		public ConcessionSummarys()
		{}

		public ConcessionSummarys(System.Data.DataTable table)
		{
			Load (table);
		}

		#region Properties
		public ConcessionSummary this[int index]
		{
			get {return (ConcessionSummary) List[index];}
		}
		#endregion

		#region Methods
		public void Load(System.Data.DataTable table)
		{
			this.Clear();
			foreach (DataRow row in table.Rows)
				this.Add(new ConcessionSummary(row));
		}
		public int Add(ConcessionSummary item)
		{
			return List.Add(item);
		}
		public void Insert(int index, ConcessionSummary item)
		{
			List.Insert (index, item);
		}
		public void Remove(ConcessionSummary item)
		{
			List.Remove (item);
		}
		public int IndexOf(ConcessionSummary item)
		{
			return List.IndexOf (item);
		}
		public bool Contains(ConcessionSummary item)
		{
			return List.Contains (item);
		}
		public void CopyTo(ConcessionSummary[] array, int index)
		{
			List.CopyTo (array, index);
		}
		#endregion
	}
}
