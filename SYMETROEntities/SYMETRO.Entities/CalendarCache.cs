/*
 * Holds static event types and archived years that are loaded from DataTables and shared by every
 * caller in the process; Event.EventType, for example, looks types up here. The Populate methods
 * must run before the lists are read. Initialised turns true after either one runs, not only after
 * both.
 */
using System.Data;

namespace SYMETRO.Entities
{
    public class CalendarCache
    {
		private const int TABLE_TYPES = 1;
		private const int TABLE_ARCHIVED_YEARS = 2;

		private static bool initialised = false;

		// Event types will be treated as static
		private static EventTypes eventTypes = new EventTypes();

		// Keep a list of the archived years
		private static EventInstances archivedYears = new EventInstances();

		public static bool Initialised
		{ 
			get{return(initialised);}
		}

		public static EventTypes EventTypes
		{ 
			get{return(eventTypes);}
		}

		public static EventInstances ArchivedYears
		{ 
			get{return(archivedYears);}
		}

		public static void PopulateEventTypes(DataTable table)
		{
			initialised = true;
			eventTypes.Load(table);
		}

		public static void PopulateArchivedYears(DataTable table)
		{
			initialised = true;
			archivedYears.Load(table);
		}
    }
}
