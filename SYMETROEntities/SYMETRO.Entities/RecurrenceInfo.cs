using System;

namespace SYMETRO.Entities
{
	/// <summary>
	/// Event recurrence info
	/// </summary>
	public class RecurrenceInfo
	{
		private RecurrencePattern pattern;
		/// <summary>
		/// The time and date defaults are the extreme values of their types, so the span is
		/// unbounded until set.
		/// </summary>
		private TimeSpan startTime = new TimeSpan(TimeSpan.MinValue.Ticks);
		private TimeSpan endTime = new TimeSpan(TimeSpan.MaxValue.Ticks);
		private bool skipHoliday = false;

		private DateTime startDate = new DateTime(DateTime.MinValue.Ticks);
		private DateTime endDate = new DateTime(DateTime.MaxValue.Ticks);
		/// <summary>
		/// Zero means the series ends by EndDate instead of by a count, as ToString shows.
		/// </summary>
		private int occurrencesCount = 0;

		private DailyRecurrenceInfo dailyRecurrenceInfo = null;
		private WeeklyRecurrenceInfo weeklyRecurrenceInfo = null;
		private MonthlyRecurrenceInfo monthlyRecurrenceInfo = null;

		/// <summary>
		/// Default constructor
		/// </summary>
		public RecurrenceInfo()
		{			
		}

		/// <summary>
		/// Recurrence pattern
		/// </summary>
		public RecurrencePattern Pattern
		{
			get {return pattern; }
			set 
			{
				pattern = value; 
				// Setting a pattern discards the other pattern details and creates fresh, empty
				// ones, so values entered earlier are lost even when the same pattern is set
				// again.
				dailyRecurrenceInfo = null;
				weeklyRecurrenceInfo = null;
				monthlyRecurrenceInfo = null;
				switch(pattern)
				{
					case RecurrencePattern.Daily:
						dailyRecurrenceInfo = new DailyRecurrenceInfo();
						break;
					case RecurrencePattern.Weekly:
						weeklyRecurrenceInfo = new WeeklyRecurrenceInfo();
						break;
					case RecurrencePattern.Monthly:
						monthlyRecurrenceInfo = new MonthlyRecurrenceInfo();
						break;
				}
			}
		}

		/// <summary>
		/// start time of current recurrence period in a day 
		/// </summary>
		public TimeSpan StartTime
		{
			get {return startTime; }
			set {startTime = value; }
		}

		/// <summary>
		/// end time of current recurrence period in a day 
		/// </summary>
		public TimeSpan EndTime
		{
			get {return endTime; }
			set {endTime = value; }
		}

		/// <summary>
		/// True if this event is allday event
		/// </summary>
		public bool AllDayEvent
		{
			get 
			{ 
				// Only seconds-insensitive 00:00 to 23:59 counts as all day; the default Min/Max
				// time spans do not.
				return (StartTime.Hours == 0 && StartTime.Minutes == 0 && 23 == EndTime.Hours && 59 == EndTime.Minutes);
			}
		}

		/// <summary>
		/// skip event when it falls into a holiday
		/// </summary>
		public bool SkipHoliday
		{
			get {return skipHoliday; }
			set {skipHoliday = value; }
		}

		/// <summary>
		/// start date for recurrence
		/// </summary>
		public DateTime StartDate
		{
			get {return startDate; }
			set {startDate = value; }
		}

		/// <summary>
		/// end date for recurrence. Set endDate to when events will end, set
		/// ends to absolute value occurrencesCount 
		/// </summary>
		public DateTime EndDate
		{
			get {return endDate; }
			set {endDate = value; }
		}

		/// <summary>
		/// end the series after this number of events 
		/// </summary>
		public int OccurrencesCount
		{
			get {return occurrencesCount; }
			set {occurrencesCount = value; }
		}

		/// <summary>
		/// Daily Recurrence Info
		/// </summary>
		public DailyRecurrenceInfo DailyRecurrenceInfo
		{
			get {return dailyRecurrenceInfo; }
		}

		/// <summary>
		/// Weekly Recurrence Info
		/// </summary>
		public WeeklyRecurrenceInfo WeeklyRecurrenceInfo
		{
			get {return weeklyRecurrenceInfo; }
		}

		/// <summary>
		/// Monthly Recurrence Info
		/// </summary>
		public MonthlyRecurrenceInfo MonthlyRecurrenceInfo
		{
			get {return monthlyRecurrenceInfo; }
		}
	
		/// <summary>
		/// Validate current entity
		/// </summary>
		public ValidationErrors Validate()
		{
			ValidationErrors errs = new ValidationErrors();
			// If no pattern has been set, no detail object exists and no pattern errors are added.
			switch(this.Pattern)
			{
				case SYMETRO.Entities.RecurrencePattern.Daily:
					errs.Add(this.DailyRecurrenceInfo.Validate());
					break;
				case SYMETRO.Entities.RecurrencePattern.Weekly:
					errs.Add(this.WeeklyRecurrenceInfo.Validate());
					break;
				case SYMETRO.Entities.RecurrencePattern.Monthly:
					errs.Add(this.MonthlyRecurrenceInfo.Validate());
					break;
			}

			return errs;
		}

		/// <summary>
		/// Get the date of first event after currDate
		/// </summary>
		public System.DateTime GetFirstEventDate(System.DateTime currDate)
		{
			if (this.Pattern==RecurrencePattern.Monthly)
			{
				// The monthly rule always moves forward by EveryMonth, so stepping back the same
				// number of months first lets the first occurrence fall in currDate's own month.
				currDate = this.MonthlyRecurrenceInfo.GetNextEventDate(currDate.AddMonths(-this.MonthlyRecurrenceInfo.EveryMonth));
			}
			else
			{
				currDate = this.GetNextEventDate(currDate);
			}

			return currDate;
		}

		/// <summary>
		/// Get the date of next event after currDate
		/// </summary>
		public System.DateTime GetNextEventDate(System.DateTime currDate)
		{
			// With no pattern set the date comes back unchanged.
			switch(this.Pattern)
			{
				case SYMETRO.Entities.RecurrencePattern.Daily:
					currDate = this.DailyRecurrenceInfo.GetNextEventDate(currDate);
					break;
				case SYMETRO.Entities.RecurrencePattern.Weekly:
					currDate = this.WeeklyRecurrenceInfo.GetNextEventDate(currDate);
					break;
				case SYMETRO.Entities.RecurrencePattern.Monthly:
					currDate = this.MonthlyRecurrenceInfo.GetNextEventDate(currDate);
					break;
			}

			return currDate;
		}

		/// <summary>
		/// Return true when given date is valid day
		/// </summary>
		public bool IsValidDate(DateTime date)
		{
			switch(this.Pattern)
			{
				case SYMETRO.Entities.RecurrencePattern.Daily:
					return this.DailyRecurrenceInfo.IsValidDate(date);
				case SYMETRO.Entities.RecurrencePattern.Weekly:
					return this.WeeklyRecurrenceInfo.IsValidDate(date);
				case SYMETRO.Entities.RecurrencePattern.Monthly:
					return this.MonthlyRecurrenceInfo.IsValidDate(date);
			}
	
			return false;
		}
	
		/// <summary>
		/// Get string representation of current entity.
		/// </summary>
		public override string ToString()
		{
			System.Text.StringBuilder msg = new System.Text.StringBuilder();
			switch(this.Pattern)
			{
				case RecurrencePattern.Daily:
					msg.Append(this.DailyRecurrenceInfo.ToString());
					break;
				case RecurrencePattern.Weekly:
					msg.Append(this.WeeklyRecurrenceInfo.ToString());
					break;
				case RecurrencePattern.Monthly:
					msg.Append(this.MonthlyRecurrenceInfo.ToString());
					break;
			}
			
			msg.AppendFormat(" effective {0}", this.StartDate.ToShortDateString());
			// A nonzero count takes precedence over EndDate in the description.
			if (this.OccurrencesCount == 0)
			{
				msg.AppendFormat(" until {0}", this.EndDate.ToShortDateString());
			}
			else
			{
				msg.AppendFormat(" for {0} times",this.OccurrencesCount);
			}

			if (this.AllDayEvent)
			{
				msg.Append(" all day.");
			}
			else if (this.StartTime >= TimeSpan.Zero && this.EndTime < TimeSpan.FromDays(1))
			{
				// Times never set keep their extreme defaults and are left out. TimeSpans are
				// added to day zero only so they can be formatted with the culture's short time
				// format.
				DateTime startTime = new DateTime(0);
				DateTime endTime = new DateTime(0);
				startTime = startTime + this.StartTime;
				endTime = endTime + this.EndTime;

				msg.AppendFormat(" from {0}", startTime.ToShortTimeString());
				msg.AppendFormat(" to {0}", endTime.ToShortTimeString());
				msg.Append(".");
			}

			if (this.SkipHoliday)
			{
				msg.Append(" Skip holiday.");
			}
			return msg.ToString();
		}
	}
}
