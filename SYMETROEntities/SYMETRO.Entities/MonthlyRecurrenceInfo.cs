using System;

namespace SYMETRO.Entities
{
	/// <summary>
	/// Monthly recurrence info
	/// </summary>
	public class MonthlyRecurrenceInfo
	{
		private int everyMonth;
		private int dayToOccur;
		private System.DayOfWeek dayOfWeekToOccur;
		private SYMETRO.Entities.DayOfWeekRecurrence dayOfWeekRecurrence;

		/// <summary>
		/// Default constructor
		/// </summary>
		public MonthlyRecurrenceInfo()
		{			
		}

		/// <summary>
		/// EveryMonth member
		/// </summary>
		public int EveryMonth
		{
			get {return everyMonth; }
			set {everyMonth = value; }
		}

		/// <summary>
		/// DayToOccur member
		/// </summary>
		public int DayToOccur
		{
			get {return dayToOccur; }
			set {dayToOccur = value; }
		}

		/// <summary>
		/// DayOfWeekToOccur member
		/// </summary>
		public System.DayOfWeek DayOfWeekToOccur
		{
			get {return dayOfWeekToOccur; }
			set {dayOfWeekToOccur = value; }
		}

		/// <summary>
		/// DayOfWeekRecurrence member
		/// </summary>
		public SYMETRO.Entities.DayOfWeekRecurrence DayOfWeekRecurrence
		{
			get {return dayOfWeekRecurrence; }
			set {dayOfWeekRecurrence = value; }
		}

		/// <summary>
		/// Validate current entity
		/// </summary>
		public ValidationErrors Validate()
		{
			ValidationErrors errs = new ValidationErrors();
			
			if (this.DayToOccur != 0)
			{
				// Zero means "use the weekday rule", which is why it is excluded from this range
				// check.
				if (this.DayToOccur<0 || this.DayToOccur > 31)
				{
					errs.Add(new ValidationError("Invalid day value", "", null));
				}
			}

			if (this.EveryMonth < 1 || this.EveryMonth > 12)
			{
				errs.Add( new ValidationError("Invalid month value", "", null));
			}

			return errs;
		}

		/// <summary>
		/// Return the date of next event start since currDate
		/// </summary>
		public System.DateTime GetNextEventDate(System.DateTime currDate)
		{
			// Jumps ahead by the interval and then rewinds to the 1st, so the result always lands
			// in the month EveryMonth after currDate's month.
			currDate = currDate.AddMonths(this.EveryMonth);

			while (currDate.Day > 1)
			{
				currDate = currDate.AddDays(-1);
			}

			if (this.DayToOccur == 0)
			{
				// Finds the first matching weekday of the month; for example if the 1st is a
				// Wednesday and Friday is wanted, this stops on the 3rd.
				while(currDate.DayOfWeek != this.DayOfWeekToOccur)
				{
					currDate = currDate.AddDays(1);
				}
				
				switch(this.DayOfWeekRecurrence)
				{
					case SYMETRO.Entities.DayOfWeekRecurrence.Second:
						currDate = currDate.AddDays(7);
						break;
					case SYMETRO.Entities.DayOfWeekRecurrence.Third:
						currDate = currDate.AddDays(14);
						break;
					case SYMETRO.Entities.DayOfWeekRecurrence.Fourth:
						currDate = currDate.AddDays(21);
						break;
					case SYMETRO.Entities.DayOfWeekRecurrence.Last:
						currDate = currDate.AddDays(21);
						// Last starts from the fourth occurrence and moves to a fifth only when
						// that is still inside the month; e.g. the fourth Friday on the 24th of a
						// 31-day month becomes the 31st.
						if (currDate.Day + 7 <= System.DateTime.DaysInMonth(currDate.Year, currDate.Month))
						{
							currDate = currDate.AddDays(7);
						}
						break;
				}
			}
			else
			{
				// A fixed day past the month's length spills into the next month, because AddDays
				// does not clamp; day 31 in a 30-day month yields the 1st of the month after.
				currDate = currDate.AddDays(this.DayToOccur - 1);
			}
			
			return currDate;
		}

		/// <summary>
		/// Return true when given date is valid day
		/// </summary>
		public bool IsValidDate(System.DateTime date)
		{
			// Starting EveryMonth months back lets the generated series reach date's own month
			// before comparing.
			System.DateTime d = this.GetNextEventDate(date.AddMonths(-this.EveryMonth));
			// Steps forward until reaching or passing date; true only when a generated date equals
			// it exactly, time part included.
			while(d < date)
			{
				d = GetNextEventDate(d);
			}
			
			return (d == date);			
		}

		/// <summary>
		/// Get string representation of current entity.
		/// </summary>
		public override string ToString()
		{
			System.Text.StringBuilder msg = new System.Text.StringBuilder();
			msg.Append("Occurs ");
			if (this.DayToOccur == 0)
			{
				msg.AppendFormat("every {0}", this.DayOfWeekRecurrence.ToString("G").ToLower());
				msg.AppendFormat(" {0}", this.DayOfWeekToOccur.ToString("G"));
			}
			else
			{
				msg.AppendFormat("on day {0}", this.DayToOccur);
			}

			if (1 == this.EveryMonth)
			{
				msg.Append(" every month");
			}
			else
			{
				msg.AppendFormat(" every {0} months", this.EveryMonth);
			}
			
			return msg.ToString();
		}
	}
}
