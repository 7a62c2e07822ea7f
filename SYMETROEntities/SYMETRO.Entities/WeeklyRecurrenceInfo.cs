using System;
using System.Collections;
using System.Globalization;
using System.Threading;
using System.Text;

namespace SYMETRO.Entities
{
	/// <summary>
	/// Weekly recurrence info.
	/// </summary>
	public class WeeklyRecurrenceInfo
	{
		private int				everyWeek;
		private ArrayList		daysOfOccurence = new ArrayList();
		
		/// <summary>
		/// Default constructor
		/// </summary>
		public WeeklyRecurrenceInfo()
		{					
		}

		/// <summary>
		/// EveryWeek
		/// </summary>
		public int EveryWeek
		{
			get {return everyWeek; }
			set {everyWeek = value; }
		}
		
		/// <summary>
		/// DaysOfOccurence
		/// </summary>
		public ArrayList DaysOfOccurence
		{
			get {return daysOfOccurence; }
		}
		
		/// <summary>
		/// Validate current entity
		/// </summary>
		public ValidationErrors Validate()
		{
			ValidationErrors errs = new ValidationErrors();
			
			// The upper bound of 54 is the limit this check enforces.
			if (this.EveryWeek<1 || this.EveryWeek>54)
			{
				errs.Add(new ValidationError("Invalid week value", "", null));
			}
			
			if (this.DaysOfOccurence.Count == 0)
			{
				errs.Add(new ValidationError("No days selected", "", null));
			}
			
			return errs;
		}
	
		/// <summary>
		/// Return the date of next event start since currDate
		/// </summary>
		public System.DateTime GetNextEventDate(System.DateTime currDate)
		{
			DateTimeFormatInfo info = Thread.CurrentThread.CurrentCulture.DateTimeFormat;
			// Looks for a later selected day within the current week, weighted from the culture's
			// first day of week; days are tested in week order, so the nearest one wins.
			DateTime nextDate = currDate.AddDays(1);
			while (this.getDayWeight(currDate.DayOfWeek) < this.getDayWeight(nextDate.DayOfWeek))
			{
				if (this.DaysOfOccurence.IndexOf(nextDate.DayOfWeek) >= 0)
				{
					return nextDate;
				}
				nextDate = nextDate.AddDays(1);
			}

			// With no later day this week, jumps ahead EveryWeek weeks, rewinds to the culture's
			// first weekday, then advances to the first selected day; with no days selected the
			// last loop never ends.
			currDate = currDate.AddDays(7 * this.EveryWeek);
			while(currDate.DayOfWeek != info.FirstDayOfWeek)
			{
				currDate = currDate.AddDays(-1);
			}
			while(this.DaysOfOccurence.IndexOf(currDate.DayOfWeek) < 0)
			{
				currDate = currDate.AddDays(1);
			}

			return currDate;
		}

		/// <summary>
		/// Return true when given date is valid day
		/// </summary>
		public bool IsValidDate(DateTime date)
		{
			// Checks only the weekday; the EveryWeek interval is not taken into account.
			return (this.DaysOfOccurence.IndexOf(date.DayOfWeek) >= 0);								
		}

		/// <summary>
		/// Get string representation of current entity.
		/// </summary>
		public override string ToString()
		{
			StringBuilder msg = new StringBuilder();
			
			msg.Append("Occurs every ");
			if (1 == this.EveryWeek)
			{
				msg.Append("week on");
			}
			else
			{
				msg.AppendFormat("{0} weeks on", this.EveryWeek);
			}

			for(int i = 0; i < this.daysOfOccurence.Count; i++)
			{
				DayOfWeek day = (DayOfWeek)this.daysOfOccurence[i];
				if (i < this.daysOfOccurence.Count - 1)
				{
					msg.AppendFormat(" {0},", day.ToString("G"));
				}
				else
				{
					msg.AppendFormat(" {0}", day.ToString("G"));
				}
			}

			return msg.ToString();
		}

		/// <summary>
		/// The culture's first weekday weighs 0 and earlier enum values are pushed past 6, so with
		/// Monday first, Sunday weighs 7 and comes last.
		/// </summary>
		private int getDayWeight(DayOfWeek day)
		{
			DateTimeFormatInfo info = Thread.CurrentThread.CurrentCulture.DateTimeFormat;
			if ((int)day < (int)info.FirstDayOfWeek)
			{
				return 7 + (int)day;
			}
			else if (day == info.FirstDayOfWeek)
			{
				return 0;
			}
			else
			{
				return (int)day;
			}
		}	
	}
}
