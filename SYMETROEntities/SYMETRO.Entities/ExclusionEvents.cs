/*
 * Keeps a typed list of ExclusionEvent records loaded from a data table. It offers lookups by ID
 * or by EventId, and change, validity and undo operations that call each item in turn. The
 * two-argument constructor first edits end dates in the table itself. When inclusive is set, it
 * makes each exclusion end one minute before the next later one starts. It then caps ends at the
 * end of the academic year that holds the start. Load then builds one ExclusionEvent per row, and
 * each one clears its own change flags after binding.
 */
using System;
using System.Collections;
using System.Data;

namespace SYMETRO.Entities
{
	public class ExclusionEvents : System.Collections.CollectionBase
	{
		#region Constructors
		public ExclusionEvents()
		{}
		#endregion

		#region Constructors.Data
		/// <summary>
		/// Create a collection of exclusion event instances from the supplied data table.
		/// </summary>
		/// <param name="table">Table of data for relationship.</param>
		public ExclusionEvents(DataTable table) 
		{
			this.Load(table);
		}
		#endregion

		#region Constructors.Data
		/// <summary>
		/// Create a collection of exclusion event instances from the supplied data table.
		/// </summary>
		/// <param name="table">Table of data for relationship.</param>
        /// <param name="inclusive">Switch to make sure exclusions do not overlap,.</param>
		public ExclusionEvents(DataTable table, bool inclusive) 
		{
            // Only event_end is written below, so the descending order on event_start stays stable
            // while the loop walks the view.
            table.DefaultView.Sort = "event_start desc";
            if (inclusive)
            {
                DataRowView lastRow = null;
                for (int i = 0; i< table.DefaultView.Count; i++)
                {
                    // With starts at day 10 09:00 and day 1 09:00, the day 10 row comes first and
                    // only has its end raised to now if it had already ended. The day 1 row then
                    // gets an end of day 10 08:59.
                    if (lastRow != null)
                        table.DefaultView[i]["event_end"] = Convert.ToDateTime(lastRow["event_start"]) -
                            TimeSpan.FromMinutes(1); // take one minute off
                    else if (Convert.ToDateTime(table.DefaultView[i]["event_end"]) < DateTime.Now )
                        table.DefaultView[i]["event_end"] = DateTime.Now;

                    lastRow = table.DefaultView[i];
                }
            }

            // end dates should not exceed the end of the academic year
            foreach (ExclusionEvent ae in StudentCache.AcademicYears)
            {
                // This runs whether or not inclusive is set. A row whose start lies within a year,
                // bounds included, has its end cut back to that year's EndDate. Rows starting
                // outside every year keep their end.
                for (int i = 0; i < table.DefaultView.Count; i++)
                {
                    // does exclusion cover whole or part of academic year ?
                    if  (  (Convert.ToDateTime(table.DefaultView[i]["event_start"]) >= ae.StartDate )
                        && (Convert.ToDateTime(table.DefaultView[i]["event_start"]) <= ae.EndDate )
                        )
                     {
                        if (Convert.ToDateTime(table.DefaultView[i]["event_end"]) > ae.EndDate)
                            table.DefaultView[i]["event_end"] = ae.EndDate;

                    }
                }
            }

            // Load walks table.Rows, not the sorted view, so the items keep the table's original
            // row order.
            this.Load(table);
		}

		#endregion
		#region Methods
		#region Standard collection methods

		public int Add(ExclusionEvent item)
		{
			return List.Add(item);
		}

		public void Insert(int index, ExclusionEvent item)
		{
			List.Insert(index, item);
		}

		public void Remove(ExclusionEvent item)
		{
			List.Remove(item);
		}

		public void Remove(int index)
		{
			// An out-of-range index throws from the indexer instead of returning null;
			// Remove(item) then drops the first equal entry.
			ExclusionEvent item = this[index];
			if (item != null)
				Remove(item);
		}


		public int IndexOf(ExclusionEvent item) 
		{ 
			return(List.IndexOf(item)); 
		} 

		public int IndexOf(int id) 
		{ 
			// Linear search on ID, which is bound from event_instance_id; returns the first match,
			// or -1 when there is none.
			for (int i=0; i< Count; i++)
			{
				if (this[i].ID == id)
					return(i);
			}
			return(-1); 
		} 

		public ExclusionEvent GetExclusionEvent(int academicYearId)
		{
			// get exclusion event info from list instance
			for (int i=0; i< Count; i++)
			{
				// Matches on EventId, bound from event_id, not on ID, and returns the first match
				// or null.
				if (this[i].EventId == academicYearId)
					return(this[i]); 
			}
			return null;
		}

		public bool Contains(ExclusionEvent item) 
		{ 
			return(List.Contains(item)); 
		}

		public void CopyTo(ExclusionEvent[] array, int index) 
		{ 
			List.CopyTo(array, index); 
		}
		#endregion

		#region Indexer
		public ExclusionEvent this[int index]
		{
			get { return((ExclusionEvent)List[index]); }
		}
		#endregion
		#endregion

		#region Methods
		public virtual void Load(DataTable table)
		{
			Clear();
			foreach (DataRow row in table.Rows)
				Add(new ExclusionEvent(row));
		}
		public virtual void ClearChangeFlag()
		{
			foreach (ExclusionEvent sa in List)
			{
				sa.ClearChangeFlags();
			}
		}

		public virtual void UndoChanges()
		{
			foreach (ExclusionEvent sa in List)
			{
				sa.UndoChanges();
			}
		}

		public bool Valid()
		{
			bool valid = true;
			foreach(ExclusionEvent sa in List)
			{
				// sa.Valid() is evaluated before &&, so every item runs its own validation even
				// after an earlier failure.
				valid = sa.Valid() && valid;
			}
			return (valid);
		}
		public bool Changed()
		{
			bool changed = false;
			foreach(ExclusionEvent sa in List)
			{
				// sa.Changed() comes first in the expression, so every item is queried rather than
				// stopping at the first change.
				changed = sa.Changed() || changed;
			}
			return (changed);
		}
		#endregion

		#region Not used
		public ExclusionEvent GetEventOnDate (DateTime startDate, DateTime endDate)
		{
			// Returns the first event whose span fully contains the given range, bounds inclusive,
			// or null.
			foreach (ExclusionEvent ex in List)
			{
				
				// compare whole day
				if (startDate >= ex.StartDate && endDate <= ex.EndDate)
				{
					return ex;
				}
			}
			return null;
		}
		#endregion
	}
}
