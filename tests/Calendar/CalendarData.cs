/*
 * Loads four calendar event types into the shared static CalendarCache from an in-memory table,
 * and builds event instances and instance collections for the calendar tests. The instance helpers
 * only set type IDs, while the tests read the types back through CalendarCache.EventTypes. So each
 * test calls PopulateTypes before it uses the cache.
 */
using System;
using System.Data;
using SYMETRO.Entities;

namespace SYMETRO.Tests.Calendar
{
    /// <summary>The event types the calendar tests share through CalendarCache.</summary>
    static class CalendarData
    {
        /// <summary>
        /// These are the event_type_id values of the rows in PopulateTypes, so tests can pass them
        /// straight to Instance.
        /// </summary>
        public const int Holiday = 1, User = 2, Term = 3, Inset = 4;

        public static void PopulateTypes()
        {
            CalendarCache.PopulateEventTypes(Tables.Make(
                "event_type_id, code, description, colour, concurency_rule, system, allow_default_time, default_duration, allow_multiple, default_reg_status, default_tt_status, default_site_status, display_order",
                Tables.Row(Holiday, "Holiday", "Holiday", 255, "N", "T", "F", 1.0, "F", "", "N", "C", 3),
                Tables.Row(User, "User", "User event", 0, "C", "F", "T", 0.5, "T", "", "", "", 1),
                Tables.Row(Term, "Term", "Term", 0, "X", "T", "F", 90.0, "F", "", "", "", 2),
                Tables.Row(Inset, "Inset", "Inset day", 0, "n", "T", "F", 1.0, "F", "", "", "", 4)));
        }

        public static EventInstance Instance(int typeId, string description, DateTime start, DateTime end)
        {
            EventInstance instance = new EventInstance();
            // Every instance gets the same nonzero event ID; EventTests shows that an ID of 0
            // makes Validate report "Event ID not assigned".
            instance.EventId = 10;
            instance.EventTypeId = typeId;
            instance.Description = description;
            instance.StartDate = start;
            instance.EndDate = end;
            return instance;
        }

        public static EventInstances Instances(params EventInstance[] items)
        {
            EventInstances instances = new EventInstances();
            foreach (EventInstance item in items)
                instances.Add(item);
            return instances;
        }
    }
}
