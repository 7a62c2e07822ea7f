/*
 * Groups the event instances that fall on one date and orders days by that date, so sorting a list
 * of days runs from earliest to latest.
 */
using System;

namespace SYMETRO.Entities
{
	public class CalendarDay : IComparable
	{
		#region Variable Declarations
		private DateTime date;
		private EventInstances events = new EventInstances();
		#endregion

		#region Constructors
		public CalendarDay( DateTime date )
		{
			this.date = date;
		}
		#endregion

		#region Properties
        public DateTime Date
		{
			get { return(date);	}
		}

		public EventInstances Events
		{
			get { return(events);	}
		}
		#endregion

		#region IComparable Interface 
		public int CompareTo(object obj)
		{
			// obj must be a non-null CalendarDay; full DateTime values are compared, time of day
			// included.
			CalendarDay other = obj as CalendarDay;

			if (this.Date < other.Date)
			{
				return -1;
			}
			else if (this.Date > other.Date)
			{
				return 1;
			}

			return 0;
		}
		#endregion
	}
}
