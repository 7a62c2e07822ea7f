using System;
using System.Collections;

namespace SYMETRO.Entities
{
	/// <summary>
	/// Days built from events, one per date, kept sorted by date after Load.
	/// </summary>
	public class CalendarDayCollection : CollectionBase
	{
		#region Constructors
		public CalendarDayCollection()
		{
		}
		#endregion

		#region Attributes and Properties
		public int Add( CalendarDay item )
		{
			return List.Add( item );
		}

		public void Insert( int index, CalendarDay item )
		{
			List.Insert( index, item );
		}

		public void Remove( CalendarDay item )
		{
			List.Remove( item );
		}

		public int IndexOf( CalendarDay item )
		{
			return List.IndexOf( item );
		}

		/// <summary>
		/// Linear search matching the exact DateTime, so the time part must be midnight to match
		/// days built by Load.
		/// </summary>
		public int IndexOf( DateTime date )
		{
			for ( int i=0; i<Count; i++ )
			{
				if ( this[i].Date == date )
				{
					return i;
				}
			}

			return -1;
		}

		public bool Contains( CalendarDay item )
		{
			return List.Contains( item );
		}

		public void CopyTo( CalendarDay[] array, Int32 index )
		{
			List.CopyTo( array, index );
		}

		public CalendarDay this[int index]
		{
			get
			{
				return (CalendarDay)List[index];
			}
		}

		public CalendarDay this[DateTime date]
		{
			get
			{
				int index = this.IndexOf( date );

				if ( index >= 0 )
				{
					return (CalendarDay)List[index];
				}

				return null;
			}
		}
		#endregion

		#region Methods
		public void Sort()
		{
			InnerList.Sort();
		}

		/// <summary>
		/// Rebuilds the days from scratch. Time parts are dropped, so an event from 9:00 on the 1st
		/// to 10:00 on the 3rd covers the 1st to the 3rd.
		/// </summary>
		public void Load( EventInstances events )
		{
			Clear();

			foreach ( EventInstance eventInstance in events )
			{
				DateTime start = eventInstance.StartDate.Date;
				DateTime end = eventInstance.EndDate.Date;

				// If the start date is after the end date then this is an erroneous event,
				// so simply ignore it.
				if ( start > end )
				{
					continue;
				}

				int dayIndex = this.IndexOf( start );
				if ( dayIndex < 0 )
				{
					// No calendar day exists for this event, so add one
					dayIndex = this.Add( new CalendarDay( start ) );
				}

				// Add the event to the Start Day
				this[dayIndex].Events.Add( eventInstance );

				// User events that span multiple days are added to each day,
				// other events only to their start and end days.
				DateTime day = start.AddDays( 1 );
				// For non-User types the middle days are skipped: an event from the 1st to the 3rd
				// goes on the 1st and 3rd only, while a User event also goes on the 2nd.
				while ( day <= end )
				{
					if ( ( day < end ) && ( String.Compare( eventInstance.TypeCode, "User", true ) != 0 ) )
					{
						day = day.AddDays( 1 );
					}
					else
					{
						
						dayIndex = this.IndexOf( day );
						if ( dayIndex < 0 )
						{
							// No calendar day exists for this event, so add one
							dayIndex = this.Add( new CalendarDay( day ) );
						}

						this[dayIndex].Events.Add( eventInstance );

						day = day.AddDays( 1 );
					}
				}
			}

			// Now sort the days and the events within them
			this.Sort();

			// Days are added in the order found, so both the days and each day's events need
			// sorting afterwards.
			foreach ( CalendarDay day in this )
			{
				day.Events.Sort();
			}
		}
		#endregion
	}
}
