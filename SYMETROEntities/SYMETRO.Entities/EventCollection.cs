/*
 * Holds Event objects in a CollectionBase list that Sort puts in DisplayOrder order. It loads the
 * events from a DataTable of event rows and gives a display order to any event added without one.
 * It also finds or filters events by the type code of each event's EventType, which is resolved
 * through CalendarCache.
 */
using System;
using System.Collections;
using System.Data;

namespace SYMETRO.Entities
{
	public class EventCollection : CollectionBase
	{
		public EventCollection()
		{
		}

		public void Load(DataTable table)
		{
			this.Clear();
			foreach (DataRow row in table.Rows)
			{
				this.Add(new Event(row));
			}

			this.Sort();
		}
		#region CollectionBase methods
		public int Add( Event item )
		{
			// An event without a display order gets the current count, e.g. the third event added
			// to an empty list gets 2, after those already present.
			if ( item.DisplayOrderAttribute.IsNull )
				item.DisplayOrder = this.Count;

			return List.Add( item );
		}

		public void Insert( int index, Event item )
		{
			// Unlike Add, a missing display order becomes index + 1, e.g. inserting at 0 gives 1.
			List.Insert( index, item );

			if ( item.DisplayOrderAttribute.IsNull )
				item.DisplayOrder = index + 1;
		}

		public void Remove( Event item )
		{
			List.Remove( item );
		}

		public int IndexOf( Event item )
		{
			return List.IndexOf( item );
		}

		public int IndexOf( int eventID )
		{
			for ( int i=0; i<Count; i++ )
			{
				if ( (this[i] ).ID == eventID )
					return i;
			}

			return -1;
		}

		public bool Contains( Event item )
		{
			return List.Contains( item );
		}

		public void CopyTo(Event[] array, Int32 index)
		{
			List.CopyTo(array, index);
		}

		public Event this[int index]
		{
			get
			{
				return (Event) List[index];
			}
		}

		public void Sort()
		{
			InnerList.Sort();
		}
		#endregion	// CollectionBase methods

		public Event GetEventByDescription( string typeCode, string description )
		{
			foreach ( Event currEvent in this )
			{
				// Matching is case-sensitive here but case-insensitive in GetEventsByTypeCode;
				// each event's EventType must resolve in CalendarCache, since its Code is read
				// directly.
				if ( String.Compare( currEvent.EventType.Code, typeCode ) == 0 )
				{
					if ( String.Compare(currEvent.Description, description ) == 0 )
					{
						return currEvent;
					}
				}
			}

			return null;
		}

		public EventCollection GetEventsByTypeCode( string typeCode )
		{
			// Holds the same Event objects as this collection, so changes made through either
			// collection show in both.
			EventCollection events = new EventCollection();

			foreach ( Event currEvent in this )
			{
				if ( String.Compare( currEvent.EventType.Code, typeCode, true ) == 0 )
				{
					events.Add( currEvent );
				}
			}

			events.Sort();

			return events;
		}

		public bool Changed() 
		{
			foreach (Event item in this)
			{
				if (item.Changed())
				{
					return true;
				}
			}

			return(false);
		}
	}
}
