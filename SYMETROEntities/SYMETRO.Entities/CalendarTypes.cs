using System;

namespace SYMETRO.Entities
{
	/// <summary>How an event recurs; a new RecurrenceInfo has none of them, and no detail object yet.</summary>
	public enum RecurrencePattern
	{
		None = 0,
		Daily,
		Weekly,
		Monthly
	}

	/// <summary>Which occurrence of a weekday in the month a monthly rule takes.</summary>
	public enum DayOfWeekRecurrence
	{
		First,
		Second,
		Third,
		Fourth,
		Last
	}

	/// <summary>What an event instance's display text shows: its dates, its times, or both.</summary>
	[Flags]
	public enum EventInstanceFlags
	{
		None = 0,
		Date = 1,
		Time = 2
	}

	/// <summary>Whether the school is open on a day.</summary>
	public enum SchoolState
	{
		Closed,
		Open,
		Partial
	}

	/// <summary>Whether the timetable runs on a day.</summary>
	public enum TimetableState
	{
		None,
		Full,
		Partial
	}

	/// <summary>The kind of registration session held in a morning or afternoon.</summary>
	public enum AttendanceSession
	{
		None,
		Statutory,
		Internal
	}

	/// <summary>
	/// A school week as the database stores it: the first day (1 = Sunday), and a character per day
	/// for the timetable (7), the registration sessions (7 mornings then 7 afternoons) and the site.
	/// </summary>
	public class WeekPattern
	{
		public int StartDOW { get; set; }

		public string TTWeekPattern { get; set; }

		public string RegWeekPattern { get; set; }

		public string SiteWeekPattern { get; set; }
	}
}
