/// This class represents a collection of StudentExclusion
using System;
using System.Collections;
using System.Data;


namespace SYMETRO.Entities
{
	public class StudentExclusions: CollectionBase
	{
        /// <summary>
        /// Holds removed exclusions that carry a positive ExclusionId, keyed by that ID.
        /// UndoChanges puts them back, Changed reports them and GetSaveXMLContent writes them as
        /// deletions. Hashtable.Add throws ArgumentException if the same ID is recorded twice
        /// before Load or UndoChanges clears the table.
        /// </summary>
        protected Hashtable removedList = new Hashtable();

        private static int idBase = 0;
        /// <summary>
        /// Static, so temporary IDs are shared by every instance in the process and never repeat
        /// between collections. They run -1, -2, -3 and so on.
        /// </summary>
        private static int nextId = idBase;

		public StudentExclusions()
		{}
		
		public StudentExclusions( DataTable table ) 
		{   Load( table ); }

        /// <summary>
        /// Decrements before returning, so the first call gives -1. An ID below idBase marks an
        /// item added since Load, and Remove and UndoChanges both test for this.
        /// </summary>
        private static int getNextId()
        {
            nextId--;
            return nextId;
        }

        private bool isAnyExclusionDeleted()
        {
            return removedList.Count > 0;
        }

		/// <summary>
		/// Gives an item with a null ID a temporary negative ID, then re-sorts the whole list. The
		/// returned index is the item's place after sorting, not the end of the list.
		/// ArrayList.Sort uses the items' IComparable ordering.
		/// </summary>
		public int Add( StudentExclusion item ) 
		{   
            if( item.ExclusionIDAttribute.IsNull )
            { 
                item.ExclusionId = getNextId(); 
            }
            List.Add( item ); 
            InnerList.Sort();
            return List.IndexOf( item ); 
        }
		
		/// <summary>
		/// Unlike Add, this keeps the given position and does not re-sort.
		/// </summary>
		public void Insert( int index, StudentExclusion item )
		{   
            if( item.ExclusionIDAttribute.IsNull ) 
            {   
                item.ExclusionId = getNextId(); 
            }
            List.Insert( index, item ); 
        }

		/// <summary>
		/// Only a positive ID is recorded for deletion. Items with a temporary negative ID, or with
		/// ID 0, are dropped without a record.
		/// </summary>
		public void Remove( StudentExclusion item ) 
		{  
            if( item.ExclusionId > idBase )
            { 
                removedList.Add( item.ExclusionId, item ); 
            }
            List.Remove( item ); 
        }
		
		public void Remove( int index )
		{   
            // The indexer throws ArgumentOutOfRangeException for a bad index before the null check
            // is reached.
            StudentExclusion exclusion = this[index]; 
            if( exclusion != null ) 
            { 
                Remove( exclusion ); 
            }
        }
		
		public int IndexOf( StudentExclusion item )
		{   
            return List.IndexOf( item ); 
        }
		
		/// <summary>
		/// Linear search that returns the position of the first item with this ID, or -1.
		/// </summary>
		public int IndexOf( int exclusionId )
		{
			for( int count = 0; count < Count; count++ )
			{
				if( this[count].ExclusionId == exclusionId )
					return count;
			}
			return -1;
		}

		public bool Contains( StudentExclusion item )
		{   
            return List.Contains( item ); 
        }
		
		public void CopyTo( StudentExclusion[] array, int index )
		{   
            List.CopyTo( array, index ); 
        }

		public StudentExclusion this[ int index ]
		{   get{ return ( ( StudentExclusion ) List[ index ] );}  }

        public virtual void Load( DataTable table )
		{   
            // Both lists are cleared, so pending deletions from before are discarded. Each row
            // then goes through Add, which assigns IDs and sorts.
            Clear();
            removedList.Clear();
            foreach( DataRow row in table.Rows )
            {   Add( new StudentExclusion( row ) );  }
        }

        /// <summary>
        /// Only item flags are cleared. removedList is kept, so Changed still returns true while
        /// deletions are pending.
        /// </summary>
        public virtual void ClearChangeFlag()
        {
            foreach( StudentExclusion exclusion in List )
            {   exclusion.ClearChangeFlag(); }
        }

        public virtual void UndoChanges()
        {
            // if the exclusion is new, it has a new exclusion ID, so remove it.
            for( int count = 0; count < List.Count; count++ )
            {
                // Removing shifts later items down, so count-- makes the loop re-check the same
                // index. Example: with IDs [-1, -2], -1 is removed at 0, count goes back to 0, and
                // -2 is then checked there.
                StudentExclusion item = ( StudentExclusion ) ( List[ count ] );
                if( item.ExclusionId < idBase )
                {
                    List.Remove( item );
                    count--;
                }
            }

            // if exclusion(s) have been removed, add them back.
            foreach( object exclusionId in removedList.Keys )
            {   List.Add( removedList[ exclusionId ] ); }
            // Restored items were appended with List.Add, which bypasses Add's sort, so their
            // order can differ from the order after Load.
            removedList.Clear();

            foreach( StudentExclusion item in List )
            {   item.UndoChanges(); }
        }

        public ValidationErrors Validate()
        {
            ValidationErrors retErrors = new ValidationErrors();
            foreach( StudentExclusion exclusion in this )
            { retErrors.Add( exclusion.Validate() ); }

            // Overlap checks run only when every item passes its own validation.
            if( retErrors.Count == 0 )  // no point in checking with wrong dates
            {
                // check exclusion overlapping.
                for( int count = 0; count < Count; count++ )
                {
                    // Each unordered pair is visited once, for example (0,1), (0,2) and (1,2) for
                    // three items. Overlaps is tested in both directions.
                    for( int count2 = count + 1; count2 < Count; count2++ )
                    {
                        if( this[count].Overlaps( this[count2] ) || this[count2].Overlaps( this[count] ) )
                        {
                            retErrors.Add( new ValidationError(
                                string.Format( "Exclusion \"{0}\" overlaps with \"{1}\"",
                                this[count].ToString(),	this[count2].ToString() ), "", null ) );
                        }
                    }
                }
            }
            return retErrors;
        }

        public bool Changed()
        {
            bool changed = false;
            // Returns true if deletions are pending or any item changed. The || short-circuit
            // skips Changed calls after the first true.
            changed = changed || isAnyExclusionDeleted();
            foreach( StudentExclusion exclusion in List )
            { changed = changed || exclusion.Changed(); }
            return changed;
        }

        public virtual void GetSaveXMLContent( bool changedOnly, DatabaseXMLParameter xmlParameter )
        { 
            foreach( StudentExclusion exclusion in List )
            {   
                bool exclusionChanged = exclusion.Changed();
                // Equivalent to !changedOnly || exclusionChanged.
                if( (changedOnly & exclusionChanged) || !changedOnly )
                {   exclusion.GenerateExclusionXML( xmlParameter, false ); }
            }
            // Removed items are written after the current ones, with the deletion flag set to
            // true.
            foreach( object exclusionId in removedList.Keys )
            {   ( removedList[ exclusionId ] as StudentExclusion ).GenerateExclusionXML( xmlParameter, true ); }
        }
	}
}
