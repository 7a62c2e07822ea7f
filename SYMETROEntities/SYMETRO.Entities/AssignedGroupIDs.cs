/*
 * Exposes a list of integer IDs, held in the Value list of the ListAttribute base under the
 * calendar information domain, through the generic ICollection<int> interface. Each collection
 * member forwards to Value. createEmptyList supplies the List<int> that backs it, and both
 * enumerators read from it.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace SYMETRO.Entities
{
    public class AssignedGroupIDs : ListAttribute, ICollection<int>
	{
		public AssignedGroupIDs()
			: base( Metadata.InformationDomainEnum.CalendarInformation )
		{
		}

		public AssignedGroupIDs( AssignedGroupIDs that )
			: this()
		{
			// Empties Value before copying, then adds that instance's items in enumeration order,
			// so the copy holds the same integers, duplicates included.
			this.Clear();

			foreach ( int item in that )
				this.Add( item );
		}

		#region ICollection<int> Members

		public void Add( int item )
		{
			Value.Add( item );
		}

		public void Clear()
		{
			Value.Clear();
		}

		public bool Contains( int item )
		{
			return this.Value.Contains( item );
		}

		public void CopyTo( int[] array, int arrayIndex )
		{
			Value.CopyTo( array, arrayIndex );
		}

		public int Count
		{
			get
			{
				return Value.Count;
			}
		}

		public bool IsReadOnly
		{
			get;
			private set;
		}

		public bool Remove( int item )
		{
			// Returns false without touching Value when the item is absent.
			if ( this.Contains( item ) )
			{
				Value.Remove( item );
				return true;
			}
			else
				return false;
		}

		protected override IList createEmptyList()
		{
			return new List<int>();
		}

		#endregion

		#region IEnumerable<int> Members

		public IEnumerator<int> GetEnumerator()
		{
			foreach ( int item in Value )
				yield return item;
		}

		#endregion

		#region IEnumerable Members

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		#endregion
    }
}
