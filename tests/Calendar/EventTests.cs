/*
 * Tests the calendar entities against the event types held in CalendarCache. Each test first
 * refills the types through CalendarData, then builds events or instances from in-memory tables or
 * helpers. The tests cover change tracking, validation, undo and XML output, lookups by type and
 * time, display text, per-day grouping and the EventMap column layout.
 */
using System;
using System.Data;
using System.Xml;
using SYMETRO.Entities;
using Xunit;

namespace SYMETRO.Tests.Calendar
{
    /// <summary>
    /// xUnit runs the tests of one collection one after another, so no test refills the static
    /// CalendarCache while another is reading it.
    /// </summary>
    [Collection("CalendarCache")]
    public class EventTests
    {
        [Fact]
        public void EventTypesLoadFromATableWithTheirRules()
        {
            CalendarData.PopulateTypes();
            EventTypes types = CalendarCache.EventTypes;

            Assert.True(CalendarCache.Initialised);
            Assert.Equal("Holiday", types["Holiday"].Description);
            Assert.Equal("Term", ((EventType)types.ItemByID(CalendarData.Term)).Code);
            Assert.False(types["Holiday"].Changed());
            // The Holiday row's rule is "N" and the Inset row's is "n", and both read as
            // NonConcurrent; the User row's "C" reads as Contiguous.
            Assert.True(types["Holiday"].NonConcurrent);
            Assert.True(types["Inset"].NonConcurrent);
            Assert.True(types["User"].Contiguous);
            Assert.True(types["Inset"].OneDayOnlyEvent);
            Assert.False(types["User"].AllDayOnlyEvent);
            // The expected order follows the display_order column (User 1, Term 2, Holiday 3,
            // Inset 4), not the row order or the ID order.
            types.Sort();
            Assert.Equal(new[] { "User", "Term", "Holiday", "Inset" },
                new[] { ((EventType)types.ItemByIndex(0)).Code, ((EventType)types.ItemByIndex(1)).Code, ((EventType)types.ItemByIndex(2)).Code, ((EventType)types.ItemByIndex(3)).Code });
        }

        [Fact]
        public void AnEventIsEditedValidatedUndoneAndWrittenAsXml()
        {
            CalendarData.PopulateTypes();
            EventCollection events = new EventCollection();
            // The second row's DBNull day and times come out as DefaultDOW 0 and empty times in
            // the XML parameter below, and as a missing element in ToXml.
            events.Load(Tables.Make(
                "event_id, event_type_id, description, active_state, allow_multiple, default_duartion, default_day_of_week, default_start_time, default_end_time, display_order",
                Tables.Row(7, CalendarData.Holiday, "Christmas", "T", "F", 14.0, 2, new TimeSpan(9, 0, 0), new TimeSpan(15, 30, 0), 1),
                Tables.Row(8, CalendarData.User, "Parents evening", "T", "T", 0.5, DBNull.Value, DBNull.Value, DBNull.Value, 2)));

            Event christmas = events.GetEventByDescription("Holiday", "Christmas");
            Assert.False(events.Changed());
            Assert.Equal(0, christmas.Validate().Count);
            // Parents evening is the only User event, so the lookup by type code must return the
            // very object at index 1.
            Assert.Same(events[1], events.GetEventsByTypeCode("User")[0]);

            // Clearing the description alone marks the whole collection changed and gives exactly
            // one validation error.
            christmas.Description = "";
            Assert.True(events.Changed());
            ValidationErrors errors = christmas.Validate();
            Assert.Equal(1, errors.Count);
            Assert.Equal("Event Name is required", errors.Item(0).Message);
            christmas.UndoChanges();
            Assert.Equal("Christmas", christmas.Description);
            Assert.False(christmas.Changed());

            // Each AppendData call adds one ROW. XMLContent takes its attribute names from
            // Event.GetFieldNames, writes 14.0 as "14" and writes the TimeSpans as hh:mm:ss.
            DatabaseXMLParameter xml = new DatabaseXMLParameter();
            xml.AppendData(christmas.FieldValues());
            xml.AppendData(events[1].FieldValues());
            Assert.Equal("<ROOT><ROW EventId=\"7\" EventTypeId=\"1\" Description=\"Christmas\" ActiveState=\"T\" AllowMultiple=\"F\" DefaultDuration=\"14\" DefaultDOW=\"2\" DefaultStartTime=\"09:00:00\" DefaultEndTime=\"15:30:00\" DisplayOrder=\"1\" />"
                + "<ROW EventId=\"8\" EventTypeId=\"2\" Description=\"Parents evening\" ActiveState=\"T\" AllowMultiple=\"T\" DefaultDuration=\"0.5\" DefaultDOW=\"0\" DefaultStartTime=\"\" DefaultEndTime=\"\" DisplayOrder=\"2\" /></ROOT>",
                xml.XMLContent(Event.GetFieldNames()));

            SYMETROXmlDocument doc = new SYMETROXmlDocument();
            // ToXml names its elements after the table columns rather than the parameter's
            // attribute names, and it leaves out the null start time.
            XmlElement element = events[1].ToXml(doc);
            Assert.Equal("Parents evening", element["description"].InnerText);
            Assert.Equal("0.5", element["default_duration"].InnerText);
            Assert.Null(element["default_start_time"]);
        }

        [Fact]
        public void InstancesLoadWithTheirGroupsValidateAndSaveOnlyChanges()
        {
            CalendarData.PopulateTypes();
            // The second table links groups to instances by event_instance_id: instance 21 gets
            // groups 300 and 301, and instance 20 gets 300.
            EventInstances instances = new EventInstances(
                Tables.Make("event_instance_id, event_id, user_id, event_type_id, description, event_start, event_end, narriative, confidential, reminder_date",
                    Tables.Row(21, 7, 5, CalendarData.User, "Trip", new DateTime(2021, 10, 5, 9, 0, 0), new DateTime(2021, 10, 5, 15, 0, 0), "Coach", "F", DBNull.Value),
                    Tables.Row(20, 7, 5, CalendarData.User, "Assembly", new DateTime(2021, 10, 4, 9, 0, 0), new DateTime(2021, 10, 4, 9, 30, 0), DBNull.Value, "T", new DateTime(2021, 10, 1))),
                Tables.Make("event_instance_id, base_group_id", Tables.Row(21, 300), Tables.Row(21, 301), Tables.Row(20, 300)));

            // Assembly (instance 20, starting a day earlier) comes first even though its row is
            // second.
            Assert.Equal("Assembly", instances[0].Description);
            Assert.Equal(new[] { 300, 301 }, new System.Collections.Generic.List<int>(instances[1].AssignedGroupIDs).ToArray());
            Assert.False(instances.Changed());
            // With true, only changed instances are written, so an unchanged collection gives an
            // empty ROOT.
            Assert.Equal("<ROOT />", instances.ToXmlParameter(true));

            EventInstance trip = instances[1];
            // An end an hour before the start and an event ID of 0 give two errors, in the order
            // asserted below.
            trip.EndDate = trip.StartDate.AddHours(-1);
            trip.EventId = 0;
            ValidationErrors errors = trip.Validate();
            Assert.Equal(new[] { "Event ID not assigned", "End date less than start date" }, new[] { errors.Item(0).Message, errors.Item(1).Message });

            trip.EventId = 7;
            trip.EndDate = new DateTime(2021, 10, 5, 16, 0, 0);
            // Only the trip is written. The row carries no Description, and the trip's null
            // reminder date is left out.
            Assert.Equal("<ROOT><ROW EventInstanceId=\"21\" EventId=\"7\" UserId=\"5\" EventTypeId=\"2\" EventStart=\"2021-10-05 09:00:00\" EventEnd=\"2021-10-05 16:00:00\" Narrative=\"Coach\" Confidential=\"F\" /></ROOT>",
                instances.ToXmlParameter(true));
            // With false, the unchanged Assembly is written as well, with its reminder date as a
            // plain date.
            Assert.Contains("ReminderDate=\"2021-10-01\"", instances.ToXmlParameter(false));

            EventInstance added = new EventInstance(new Event(CalendarCache.EventTypes["Holiday"]));
            added.StartDate = new DateTime(2021, 12, 20);
            // From a start at midnight on 20 December, the default end is the last minute of that
            // same day.
            added.SetDefaultEndDate();
            Assert.Equal(new DateTime(2021, 12, 20, 23, 59, 0), added.EndDate);
            Assert.True(added.IsNew);
            added.TypeCode = "Term";
            Assert.Equal("Term", added.TypeDescription);
        }

        [Fact]
        public void InstancesAreFoundByTypeAndTime()
        {
            CalendarData.PopulateTypes();
            EventInstance autumn = CalendarData.Instance(CalendarData.Term, "Autumn", new DateTime(2021, 9, 1), new DateTime(2021, 12, 17, 23, 59, 0));
            EventInstance spring = CalendarData.Instance(CalendarData.Term, "Spring", new DateTime(2022, 1, 4), new DateTime(2022, 4, 1, 23, 59, 0));
            EventInstance meeting = CalendarData.Instance(CalendarData.User, "Meeting", new DateTime(2021, 9, 1, 16, 0, 0), new DateTime(2021, 9, 1, 17, 0, 0));
            EventInstance zero = CalendarData.Instance(CalendarData.User, "Reminder", new DateTime(2021, 9, 1, 15, 0, 0), new DateTime(2021, 9, 1, 15, 0, 0));
            // The instances are added out of date order, so the lookups below must go by dates
            // rather than by position.
            EventInstances all = CalendarData.Instances(spring, meeting, autumn, zero);

            // Spring is first in the collection yet latest, and Autumn is third yet earliest. A
            // type with no instances gives null.
            Assert.Same(spring, all.GetLatest("Term"));
            Assert.Same(autumn, all.GetEarliest("Term"));
            Assert.Null(all.GetLatest("Holiday"));
            Assert.Equal(2, all.GetEventsByTypeCode("Term").Count);

            // The window from 15:00 to 16:30 on 1 September takes in the zero-length Reminder at
            // 15:00 and the Meeting starting at 16:00. The Autumn term also spans the window but
            // is not returned. The result is ordered by start time, not by insertion order.
            EventInstances at = all.GetEventsAt(new DateTime(2021, 9, 1, 15, 0, 0), new DateTime(2021, 9, 1, 16, 30, 0), CalendarCache.EventTypes);
            Assert.Equal(new[] { "Reminder", "Meeting" }, new[] { at[0].Description, at[1].Description });
            Assert.Equal(2, all.GetAllDayEventsCount(CalendarCache.EventTypes));
        }

        [Fact]
        public void DisplayTextShowsTheEndOfAnOvernightEvent()
        {
            CalendarData.PopulateTypes();
            // The event runs from 23:00 to 01:00 the next day, so it crosses midnight.
            DateTime start = new DateTime(2021, 10, 8, 23, 0, 0), end = new DateTime(2021, 10, 9, 1, 0, 0);
            EventInstance disco = CalendarData.Instance(CalendarData.User, "Disco", start, end);
            string startText = start.ToShortDateString() + " " + start.ToShortTimeString();
            string endText = end.ToShortDateString() + " " + end.ToShortTimeString();

            // Across midnight, Date with Time and Time alone both show a date and a time at each
            // end; Date alone shows only the two dates.
            Assert.Equal(startText + " - " + endText + " Disco", disco.ToString(EventInstanceFlags.Date | EventInstanceFlags.Time));
            Assert.Equal(start.ToShortDateString() + " - " + end.ToShortDateString() + " Disco", disco.ToString(EventInstanceFlags.Date));
            Assert.Equal(startText + " - " + endText + " Disco", disco.ToString(EventInstanceFlags.Time));
            // Given a day, only that day's part is shown. On the start day the start time is
            // followed by "..." with the end in brackets; on the end day "..." comes before the
            // end time, with the start in brackets.
            Assert.Equal(start.ToShortTimeString() + "... Disco (to " + endText + ")", disco.ToString(EventInstanceFlags.Time, start.Date));
            Assert.Equal("..." + end.ToShortTimeString() + " Disco (from " + startText + ")", disco.ToString(EventInstanceFlags.Time, end.Date));

            // Once the event ends on its start day, Time shows just the two times, and the notes
            // take the place of the description.
            disco.Notes = "Hall";
            disco.EndDate = new DateTime(2021, 10, 8, 23, 30, 0);
            Assert.Equal(start.ToShortTimeString() + " " + disco.EndDate.ToShortTimeString() + " Hall", disco.ToString(EventInstanceFlags.Time));
        }

        [Fact]
        public void CalendarDaysHoldTheEventsOfEachDay()
        {
            CalendarData.PopulateTypes();
            EventInstance camp = CalendarData.Instance(CalendarData.User, "Camp", new DateTime(2021, 10, 1, 9, 0, 0), new DateTime(2021, 10, 3, 10, 0, 0));
            EventInstance half = CalendarData.Instance(CalendarData.Holiday, "Half term", new DateTime(2021, 10, 1), new DateTime(2021, 10, 3, 23, 59, 0));
            // Wrong ends a day before it starts, and no day is created for it.
            EventInstance wrong = CalendarData.Instance(CalendarData.User, "Wrong", new DateTime(2021, 10, 5), new DateTime(2021, 10, 4));
            CalendarDayCollection days = new CalendarDayCollection();
            days.Load(CalendarData.Instances(camp, half, wrong));

            // Camp and Half term both cover 1 to 3 October, which gives the three days; the
            // entries for 1 and 3 October each hold both events.
            Assert.Equal(3, days.Count);
            Assert.Equal(2, days[new DateTime(2021, 10, 1)].Events.Count);
            Assert.Same(camp, days[new DateTime(2021, 10, 2)].Events[0]);
            Assert.Equal(2, days[new DateTime(2021, 10, 3)].Events.Count);
            Assert.Null(days[new DateTime(2021, 10, 5)]);
        }

        [Fact]
        public void OverlappingEventsGetTheirOwnColumns()
        {
            CalendarData.PopulateTypes();
            DateTime day = new DateTime(2021, 11, 2);
            // X runs 09:00 to 10:00, Y runs 09:30 to 10:15 and W runs 10:00 to 10:30. They are
            // mapped from 08:00 to 12:00 in 30-minute slots.
            EventInstance x = CalendarData.Instance(CalendarData.User, "X", day.AddHours(9), day.AddHours(10));
            EventInstance y = CalendarData.Instance(CalendarData.User, "Y", day.AddHours(9.5), day.AddHours(10.25));
            EventInstance w = CalendarData.Instance(CalendarData.User, "W", day.AddHours(10), day.AddHours(10.5));
            EventMap map = new EventMap();
            map.Populate(day.AddHours(8), day.AddHours(12), TimeSpan.FromMinutes(30), CalendarData.Instances(x, y, w), CalendarCache.EventTypes);

            // Y overlaps X and takes column 1. W starts as X ends and reuses column 0, so an end
            // time does not block an event that starts at that time.
            Assert.Equal(0, map.GetEventPosition(x));
            Assert.Equal(1, map.GetEventPosition(y));
            Assert.Equal(0, map.GetEventPosition(w));
            // At 10:00 Y and W are running and X has ended; at 11:00 nothing is running.
            Assert.Equal(2, map.GetEventsCount(day.AddHours(10)));
            Assert.Equal(0, map.GetEventsCount(day.AddHours(11)));
        }
    }
}
