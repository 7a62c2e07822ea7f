using System;
using System.Data;

namespace SYMETRO.Entities
{
	/// <summary>
	/// Contain a collection of EventType objects.
	/// </summary>
	public class EventTypes : AbstractCollection
	{		
		/// <summary>
		/// These codes are compared ignoring case against EventType.Code by
		/// EventType.AllDayOnlyEvent and OneDayOnlyEvent.
		/// </summary>
		public const string AcadYear = "AcadYear";
		public const string AttSesion = "AttSession";
		public const string AttWeek = "AttWeek";
		public const string AttYear = "AttYear";
		public const string DayEvent = "Day";
		public const string Exams = "Exams";
		public const string ExamSession = "ExSeason";
		public const string FinancialYear = "FinYear";
		public const string TermSession = "Term Sess";
		public const string HalfTerm = "Half-Term";
		public const string Holiday = "Holiday";
		public const string Inset = "Inset";
		public const string NonTeach = "Non-Teach";
		public const string BankHoliday = "PublicHol";
		public const string StaffMeeting = "StaffMtg";
		public const string Term = "Term";
		public const string TermClosure = "TrmClosure";
		public const string TimetableDay = "TTDay";
		public const string TimetablePeriod = "TTPeriod";
		public const string UserDefined = "User";
		public const string UserHours = "User Hours";

		/// <summary>
		/// Default constructor
		/// </summary>
		public EventTypes()
		{
		}

		/// <summary>
		/// Add current collection with table data 
		/// </summary>
		public EventTypes(DataTable table)
		{
			Load(table);
		}

		/// <summary>
		/// Add all rows from given table to the collection
		/// </summary>
		public void Load(DataTable table)
		{
			// Loading replaces the contents rather than appending.
			this.Clear();
			foreach (DataRow row in table.Rows)
			{
				Add(new EventType(row));
			}
		}

		/// <summary>
		/// Initialise current collection with valuestoclone items.
		/// </summary>
		/// <param name="valueToClone">Container to copy from.</param>
		public EventTypes(EventTypes valueToClone) : this()
		{			
			// Adds the same EventType instances, so edits made through either collection are seen
			// by both.
			foreach(EventType EventType in valueToClone.List)
			{
				this.Add(EventType);
			}
		}

		/// <summary>
		/// Add EventType to the collection
		/// </summary>
		/// <param name="EventType">EventType.</param>
		public void Add(EventType EventType)
		{
			base.Add(EventType);
			// The item is added first so Count already includes it; an unordered item therefore
			// gets its 1-based position, e.g. 3 when it becomes the third entry.
			if (EventType.DisplayOrderAttribute.IsNull)
			{
				EventType.DisplayOrder = this.Count;
			}
		}

		/// <summary>
		/// Property Item
		/// </summary>
		public EventType this[string code]
		{
			get
			{
				return base.ItemByCode(code) as EventType;
			}
		}

		/// <summary>
		/// Sort current collection by DisplayOrder in ascening order
		/// </summary>
		public void Sort()
		{
			this.InnerList.Sort();
		}
	}
}
