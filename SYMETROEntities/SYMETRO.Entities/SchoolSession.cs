using System;
using System.Collections;

namespace SYMETRO.Entities
{
	/// <summary>
	/// Day information
	/// </summary>
	public class SchoolDay
	{
		/// <summary>
		/// Convert SchoolState enum to string 
		/// </summary>
		public static string SchoolStateToString(SchoolState state)
		{
			// Single-letter codes must match the characters expected by StringToSchoolState and
			// those stored in WeekPattern.SiteWeekPattern.
			switch(state)
			{
				case SchoolState.Closed:
					return "C";
				case SchoolState.Open:
					return "O";
				case SchoolState.Partial:
					return "P";
			}

			// An unlisted enum value gives an empty string, which has no character at index 0 for
			// the caller to read.
			return string.Empty;
		}
		
		/// <summary>
		/// Convert string to SchoolState enum 
		/// </summary>
		public static SchoolState StringToSchoolState(string state)
		{
			// Only the first character is read; an empty string throws and unknown letters fall
			// back to Closed. Matching is case-sensitive.
			switch(state[0])
			{
				case 'C':
					return SchoolState.Closed;
				case 'O':
					return SchoolState.Open;
				case 'P':
					return SchoolState.Partial;
			}

			return SchoolState.Closed;
		}

		/// <summary>
		/// Convert TimetableState enum to string
		/// </summary>
		public static string TimetableStateToString(TimetableState state)
		{
			switch(state)
			{
				case TimetableState.Full:
					return "F";
				case TimetableState.Partial:
					return "P";
				case TimetableState.None:
					return "N";
			}

			return string.Empty;
		}

		/// <summary>
		/// Convert string to TimetableState enum
		/// </summary>
		public static TimetableState StringToTimetableState(string state)
		{
			
			// Unknown letters fall back to None; an empty string throws.
			switch(state[0])
			{
				case 'F':
					return TimetableState.Full;
				case 'P':
					return TimetableState.Partial;
				case 'N':
					return TimetableState.None;
			}

			return TimetableState.None;
		}

		/// <summary>
		/// Convert AttendanceSession enum to string
		/// </summary>
		public static string AttendanceSessionToString(AttendanceSession session)
		{
			switch(session)
			{
				case AttendanceSession.Statutory:
					return "S";
				case AttendanceSession.Internal:
					return "I";
				case AttendanceSession.None:
					return "N";
			}
			return "";
		}

		/// <summary>
		/// Convert string to AttendanceSession enum
		/// </summary>
		public static AttendanceSession StringToAttendanceSession(string session)
		{
			// Unknown letters fall back to None; an empty string throws.
			switch(session[0])
			{
				case 'I':
					return AttendanceSession.Internal;
				case 'N':
					return AttendanceSession.None;
				case 'S':
					return AttendanceSession.Statutory;
			}
			return AttendanceSession.None;
		}

		private DayOfWeek day;
		private SchoolState schoolState;
		private TimetableState timetableState;
		private AttendanceSession amSession;
		private AttendanceSession pmSession;

		/// <summary>
		/// Constructor
		/// </summary>
		public SchoolDay(DayOfWeek day, SchoolState schoolState, TimetableState timetableState, AttendanceSession amSession, AttendanceSession pmSession)
		{
			// Day is fixed at construction because the week collection looks days up by it.
			this.day = day;
			SchoolState = schoolState;
			TimetableState = timetableState;
			AMSession = amSession;
			PMSession = pmSession;
		}

		/// <summary>
		/// Day property
		/// </summary>
		public DayOfWeek Day
		{
			get {return day; }
		}

		/// <summary>
		/// SchoolState property
		/// </summary>
		public SchoolState SchoolState
		{
			get 
			{ 
				return schoolState; 
			}
			set 
			{ 
				schoolState = value; 
			}
		}

		/// <summary>
		/// TimetableState property
		/// </summary>
		public TimetableState TimetableState
		{
			get 
			{ 
				return timetableState; 
			}
			set 
			{ 
				timetableState = value; 
			}
		}

		/// <summary>
		/// AMSession property
		/// </summary>
		public AttendanceSession AMSession
		{
			get {return amSession; }
			set {amSession = value; }
		}

		/// <summary>
		/// PMSession property
		/// </summary>
		public AttendanceSession PMSession
		{
			get {return pmSession; }
			set {pmSession = value; }
		}
	}

	/// <summary>
	/// Represent a week
	/// </summary>
	public class SchoolDays : CollectionBase
	{
		/// <summary>
		/// Overwritten by LoadFrom from the pattern's StartDOW.
		/// </summary>
		private DayOfWeek firstDay = DayOfWeek.Monday;

		/// <summary>
		/// Default constructor
		/// </summary>
		public SchoolDays() : base()
		{
			// A Monday-to-Friday open week is the starting point; LoadFrom overwrites every day
			// but only if the pattern strings are long enough.
			List.Add( new SchoolDay(DayOfWeek.Monday, SchoolState.Open, TimetableState.Full, AttendanceSession.Statutory, AttendanceSession.Statutory));
			List.Add( new SchoolDay(DayOfWeek.Tuesday, SchoolState.Open, TimetableState.Full, AttendanceSession.Statutory, AttendanceSession.Statutory));
			List.Add( new SchoolDay(DayOfWeek.Wednesday, SchoolState.Open, TimetableState.Full, AttendanceSession.Statutory, AttendanceSession.Statutory));
			List.Add( new SchoolDay(DayOfWeek.Thursday, SchoolState.Open, TimetableState.Full, AttendanceSession.Statutory, AttendanceSession.Statutory));
			List.Add( new SchoolDay(DayOfWeek.Friday, SchoolState.Open, TimetableState.Full, AttendanceSession.Statutory, AttendanceSession.Statutory));
			List.Add( new SchoolDay(DayOfWeek.Saturday, SchoolState.Closed,TimetableState.None, AttendanceSession.None, AttendanceSession.None));
			List.Add( new SchoolDay(DayOfWeek.Sunday, SchoolState.Closed, TimetableState.None, AttendanceSession.None, AttendanceSession.None));
		}

		/// <summary>
		/// Constructor with a week pattern
		/// </summary>
		public SchoolDays(WeekPattern pattern) : this()
		{
			LoadFrom(pattern);
		}

		/// <summary>
		/// Load from given pattern 
		/// </summary>
		public void LoadFrom(WeekPattern pattern)
		{
			// StartDOW uses the 1-based numbering of getDayByIndex, with 1 as Sunday, not the
			// DayOfWeek enum values.
			this.FirstDay = this.getDayByIndex(pattern.StartDOW);

			// Week Pattern string with the format:		
			//	TTWeekPattern		char(7)		A character for each day of the week giving the default timetable status
			//	RegWeekPattern		char(14)	Patterns for registration - 7 characters for morning followed by 7 for afternoon
			//	SiteWeekModel		char(7)		A character for each day of the week giving the default school state

			for (int i = 0;i<7;i++)
			{
				// Position i of each pattern string is day i+1 in that numbering, so character 0
				// is always Sunday whatever FirstDay is.
				SchoolDay day = this[getDayByIndex(i + 1)];
				
				// TTWeekPattern and SiteWeekPattern need at least 7 characters and RegWeekPattern
				// at least 14, or Substring throws.
				string tt = pattern.TTWeekPattern.Substring(i, 1);
				string am = pattern.RegWeekPattern.Substring(i, 1);
				// The afternoon code sits seven characters after the morning code for the same
				// day.
				string pm = pattern.RegWeekPattern.Substring(7 + i, 1);
				string state = pattern.SiteWeekPattern.Substring(i, 1);

				day.TimetableState = SchoolDay.StringToTimetableState(tt);
				day.SchoolState = SchoolDay.StringToSchoolState(state);
				day.AMSession = SchoolDay.StringToAttendanceSession(am);
				day.PMSession = SchoolDay.StringToAttendanceSession(pm);
			}
		}
		
		/// <summary>
		/// Save current week into the given pattern. 
		/// </summary>
		public void SaveTo(WeekPattern pattern)
		{
			pattern.StartDOW = this.getIndexByDay(this.FirstDay);

			string tt = string.Empty;
			// Fourteen placeholders so morning codes can go at 0..6 and afternoon codes at 7..13
			// by index.
			System.Text.StringBuilder reg = new System.Text.StringBuilder("              ");
			string state = string.Empty;
			for(int i = 0; i < 7; i++)
			{
				SchoolDay day = this[getDayByIndex(i + 1)];
				tt += SchoolDay.TimetableStateToString(day.TimetableState);
				state += SchoolDay.SchoolStateToString(day.SchoolState);
				// Indexing [0] throws if a session maps to an empty string.
				reg[i] = SchoolDay.AttendanceSessionToString(day.AMSession)[0];
				reg[i + 7] = SchoolDay.AttendanceSessionToString(day.PMSession)[0];
			}
			
			pattern.TTWeekPattern = tt;
			pattern.RegWeekPattern = reg.ToString();
			pattern.SiteWeekPattern = state;
		}

		/// <summary>
		/// FirstDay property
		/// </summary>
		public DayOfWeek FirstDay
		{
			get {return firstDay; }
			set {firstDay = value; }
		}

		/// <summary>
		/// Look up by given day
		/// </summary>
		public SchoolDay this[DayOfWeek day]
		{
			get
			{				
				foreach(SchoolDay schoolDay in this.List)
				{
					if (day == schoolDay.Day)
					{
						return schoolDay;
					}
				}

				// Returns null only if a day is missing, which the default constructor never
				// allows.
				return null;
			}
		}

		/// <summary>
		/// Look up by position index
		/// </summary>
		public SchoolDay this[int index]
		{
			get
			{
				return (SchoolDay)this.List[index];
			}
		}
	
		/// <summary>
		/// Out-of-range indexes map to Monday rather than throwing.
		/// </summary>
		private DayOfWeek getDayByIndex(int index)
		{
			switch(index)
			{
				case 1:return DayOfWeek.Sunday;
				case 2:return DayOfWeek.Monday;
				case 3:return DayOfWeek.Tuesday;
				case 4:return DayOfWeek.Wednesday;
				case 5:return DayOfWeek.Thursday;
				case 6:return DayOfWeek.Friday;
				case 7:return DayOfWeek.Saturday;
			}
			
			return DayOfWeek.Monday;
		}

		/// <summary>
		/// Mirrors getDayByIndex; the two must stay in step for SaveTo and LoadFrom to round-trip.
		/// </summary>
		private int getIndexByDay(DayOfWeek day)
		{
			switch(day)
			{
				case DayOfWeek.Sunday: return 1;
				case DayOfWeek.Monday: return 2;
				case DayOfWeek.Tuesday: return 3;
				case DayOfWeek.Wednesday: return 4;
				case DayOfWeek.Thursday: return 5;
				case DayOfWeek.Friday: return 6;
				case DayOfWeek.Saturday: return 7;
			}
			
			return 2;
		}
	}
}
