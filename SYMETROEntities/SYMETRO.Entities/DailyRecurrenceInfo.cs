/*
 * Describes a daily recurrence in one of two modes: a fixed step of EveryDay days when that is
 * nonzero, or, when it is zero, a set of weekdays held in DaysOfOccurence. Validate,
 * GetNextEventDate, IsValidDate and ToString all test EveryDay first, so the weekday list is
 * ignored whenever a step is set.
 */
using System;
using System.Collections;
using System.Text;

namespace SYMETRO.Entities
{
	public class DailyRecurrenceInfo
	{
		private int everyDay = 0;
		/// <summary>
		/// Holds boxed DayOfWeek values; the lookups below call IndexOf with a DayOfWeek, so values
		/// of other types stored here never match.
		/// </summary>
		private ArrayList daysOfOccurence = new ArrayList();

		public DailyRecurrenceInfo()
		{
		}

		public int EveryDay
		{
			get{return(everyDay);}
			set{everyDay = value;}
		}

		public ArrayList DaysOfOccurence
		{
			get{return(daysOfOccurence);}
		}

		public ValidationErrors Validate()
		{
			ValidationErrors errors = new ValidationErrors();

			if (EveryDay == 0)
			{
				if (DaysOfOccurence.Count == 0)
				{
					errors.Add( new ValidationError( "No days selected", "", null ) );
				}
			}
			else if (EveryDay < 0)
			{
				errors.Add( new ValidationError( "Invalid day value", "", null ));
			}

			return(errors);
		}

		public DateTime GetNextEventDate(DateTime currDate)
		{
			// Example: EveryDay 3 turns a Monday into the following Thursday. With EveryDay 0 and
			// Monday and Wednesday listed, a Monday moves to the next Wednesday; the list must
			// hold at least one DayOfWeek, which Validate checks, or the loop never ends.
			if (this.EveryDay != 0)
			{
				currDate = currDate.AddDays(this.EveryDay);
			}
			else
			{
				currDate = currDate.AddDays(1);
				while (this.DaysOfOccurence.IndexOf(currDate.DayOfWeek) < 0)
				{
					currDate = currDate.AddDays(1);
				}
			}

			return(currDate);
		}

		public bool IsValidDate(DateTime date)
		{
			if (EveryDay != 0) 
			{
				return(true);
			}

			return(DaysOfOccurence.IndexOf(date.DayOfWeek) >= 0);
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("Occurs every");

			if (EveryDay == 0)
			{
				// Lists days in stored order with commas between, e.g. Monday then Friday gives
				// "Occurs every Monday, Friday".
				for (int i=0; i<DaysOfOccurence.Count; i++)
				{
					DayOfWeek day = (DayOfWeek)DaysOfOccurence[i];
					if (i < DaysOfOccurence.Count - 1)
					{
						sb.AppendFormat(" {0},", day.ToString("G"));
					}
					else
					{
						sb.AppendFormat(" {0}", day.ToString("G"));
					}
				}
			}
			else if (EveryDay == 1)
			{
				sb.Append(" day");
			}
			else
			{
				sb.AppendFormat(" {0} days", EveryDay);
			}

			return sb.ToString();
		}
	}
}
