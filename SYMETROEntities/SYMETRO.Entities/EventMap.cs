using System;
using System.Collections;

namespace SYMETRO.Entities
{
    /// <summary>
    /// Maps timed events to time slots and resolves their column positions.
    /// </summary>
    public class EventMap
    {
        private readonly EventInstance eventPlaceholder;

        /// <summary>
        /// The placeholder takes the extreme DB dates, and isPlaceholder recognises it only by
        /// those two dates.
        /// </summary>
        public EventMap()
        {
            //
            // Constructs the placeholder object (a classic case for the null object pattern if it weren't for the perf hit).
            //
            this.eventPlaceholder = new EventInstance();
            this.eventPlaceholder.StartDate = Cache.DBMinDate;
            this.eventPlaceholder.EndDate = Cache.DBMaxDate;
        }

        private Hashtable timeHash = new Hashtable();
        private EventInstances eventsToResolve = new EventInstances();

        private DateTime startDate;
        private DateTime endDate;
        private TimeSpan interval;

        /// <summary>
        /// Gets the start date.
        /// </summary>
        public DateTime StartDate
        {
            get
            {
                return this.startDate;
            }
        }

        /// <summary>
        /// Gets the end date.
        /// </summary>
        public DateTime EndDate
        {
            get
            {
                return this.endDate;
            }
        }

        /// <summary>
        /// Gets the interval.
        /// </summary>
        public TimeSpan Interval
        {
            get
            {
                return this.interval;
            }
        }

        /// <summary>
        /// Populates the EventMap with a large collection of EventInstances, a specific time for seeding and a predefined interval.
        /// This method resolves when events overlap by choosing an appropriate event position.
        /// </summary>
        /// <param name="startDate">The start of the time period.</param>
        /// <param name="endDate">The end of the time period.</param>
        /// <param name="interval">The interval amount.</param>
        /// <param name="events">The events to resolve.</param>
        public void Populate(DateTime startDate, DateTime endDate, TimeSpan interval, EventInstances events, EventTypes eventTypesToShow)
        { 
            this.startDate = startDate;
            this.endDate = endDate;
            this.interval = interval;

            this.timeHash.Clear();

            // A slot is created for each interval from the start to the end date inclusive, keyed
            // by its exact start time. Each slot holds a new collection of the timed events that
            // overlap it, sorted by start.
            for (DateTime seedTime = this.StartDate; seedTime <= this.EndDate; seedTime += this.Interval)
            {
                this.timeHash[seedTime] = events.GetEventsAt(seedTime, seedTime.Add(this.Interval), eventTypesToShow);
            }

            // eventsToResolve is never cleared here, but it has always been emptied by the end of
            // the loop below. While events are being resolved, getNextEmptyPosition treats events
            // still in this list as slots that can be moved.
            foreach (EventInstance instance in events)
            {
                if (eventTypesToShow.ItemByID(instance.EventTypeId) == null)
                    continue;

                if ((instance.AllDayEvent == false))
                    this.eventsToResolve.Add(instance);
            }

            // Events are resolved in collection order. Each one is removed only after its position
            // is fixed, so it stays movable while it is being resolved.
            while (this.eventsToResolve.Count > 0)
            {
                this.resolveEventPosition(this.eventsToResolve[0]);
                this.eventsToResolve.RemoveAt(0);
            }
        }

        /// <summary>
        /// Returns the number of columns needed for the specified date.
        /// </summary>
        /// <param name="dateTime"></param>
        /// <returns></returns>
        public int GetEventsCount(DateTime dateTime)
        {
            // The range is widened through chains of overlapping events in both directions. The
            // column count then covers every event that shares a cluster with this time.
            DateTime minSeedTime = this.adjustTime(this.getMinOverlappedTime(dateTime));
            DateTime maxSeedTime = this.adjustTime(this.getMaxOverlappedTime(dateTime));
            
            int maxCount = 0;
            for(DateTime seedTime = minSeedTime; seedTime <= maxSeedTime; seedTime += this.Interval)
            {
                EventInstances events = this.getEvents(seedTime);

                if(events.Count > maxCount)
                    maxCount = events.Count;
            }
            return maxCount;
        }

        /// <summary>
        /// Returns the column position of the specified event instance.
        /// </summary>
        /// <param name="eventInstance"></param>
        /// <returns></returns>
        public int GetEventPosition(EventInstance eventInstance)
        {
            // The column is the event's index in the slot of its starting interval. It returns -1
            // if the event is not in that slot.
            return this.getEvents(eventInstance.StartDate).IndexOf(eventInstance);
        }

        /// <summary>
        /// Gets the specified events, adjusting time if necessary.
        /// </summary>
        /// <param name="dateTime"></param>
        /// <returns></returns>
        private EventInstances getEvents(DateTime dateTime)
        {
            return (this.timeHash[this.adjustTime(dateTime)] as EventInstances);
        }
        
        /// <summary>
        /// Readjusts time to be in relation to the interval.
        /// </summary>
        /// <param name="dateTime"></param>
        /// <returns></returns>
        private DateTime adjustTime(DateTime dateTime)
        {
            TimeSpan span = new TimeSpan(0, 0, 0);
            // This finds the largest whole multiple of the interval that is at or below the time
            // of day. For example, with 30 minutes, 10:45 becomes 10:30. A zero interval would
            // loop forever.
            while(span.Add(this.Interval) <= dateTime.TimeOfDay)
                span = span.Add(this.Interval);

            DateTime newTime = dateTime.Date.Add(span);

            if(this.StartDate <= newTime && this.EndDate >= newTime)
                return newTime;
            
            if(this.StartDate > newTime)
                return this.StartDate;

            // Times past the end are snapped to the slot that contains the end date.
            return this.adjustTime(this.EndDate);
        }

        /// <summary>
        /// Resolves the relative positions of the event time frame.
        /// </summary>
        /// <param name="currEvent"></param>
        private void resolveEventPosition(EventInstance currEvent)
        {
            DateTime minSeedTime = this.adjustTime(currEvent.StartDate);
            // The last slot is the one holding the event's final instant, so an event ending
            // exactly on a slot boundary does not claim the next slot.
            DateTime maxSeedTime = this.adjustTime(currEvent.EndDate.AddTicks(-1));

            int pos = 0;
            bool overlap = false;

            // Start at the first free column in the first slot. If any later slot the event covers
            // has a different free column, move one column to the right and check again, until one
            // column is free in every slot.
            do
            {
                EventInstances events = this.getEvents(minSeedTime);
                pos = this.getNextEmptyPosition(events, pos);

                overlap = false;
                
                for(DateTime seedTime = minSeedTime.Add(this.Interval); seedTime <= maxSeedTime; seedTime += this.Interval)
                {
                    EventInstances nextEvents = this.getEvents(seedTime);

                    int nextPos = this.getNextEmptyPosition(nextEvents, pos);
                    if (pos != nextPos)
                    {
                        overlap = true;
                        pos++;
                        break;
                    }
                }
            } while(overlap);

            // update times to match positions
            for (DateTime seedTime = minSeedTime; seedTime <= maxSeedTime; seedTime += this.Interval)
            {
                EventInstances events = this.getEvents(seedTime);

                int curPos = events.IndexOf(currEvent);
                if(curPos != pos)
                {
                    // Replace the event instance with a placeholder.
                    events.Replace(curPos, this.eventPlaceholder);

                    // ensure that the list is at least as big as the pos targeted
                    while (pos >= events.Count)
                        events.Add(this.eventPlaceholder);

                    // Assess our replacement options.
                    if (isPlaceholder(events[pos]))
                    {
                        events.Replace(pos, currEvent);
                    }
                    else if (events[pos] != currEvent) // check for reference inequality.
                    {
                        // Take the overlapped event and replace it.
                        EventInstance overlappedEvent = events[pos];

                        events.Replace(pos, currEvent);

                        if (isPlaceholder(overlappedEvent) == false)
                            events.Add(overlappedEvent);
                    }

                    // remove trailing placeholders
                    for (int i = events.Count - 1; i > 0; i--)
                    {
                        if (this.isPlaceholder(events[i]) == false)
                            break;

                        events.RemoveAt(i);
                    }
                }
            }
        }

        /// <summary>
        /// Searches for the minimium overlapped time by looking at the time preceding it and performing a recursive call.
        /// </summary>
        /// <param name="dateTime"></param>
        /// <returns></returns>
        private DateTime getMinOverlappedTime(DateTime dateTime)
        {
            // This keeps going back to the earliest start among the events in the slot, until no
            // event in the slot starts earlier.
            DateTime unadjustedTime = dateTime;

            EventInstances events = this.getEvents(unadjustedTime);

            foreach(EventInstance ev in events)
            {
                if(this.isPlaceholder(ev))
                    continue;

                if(ev.StartDate < unadjustedTime)
                    unadjustedTime = ev.StartDate;
            }

            // The recursion stops once no event in the slot starts before the current time, so it
            // always ends.
            if(unadjustedTime != dateTime)
                unadjustedTime = this.getMinOverlappedTime(unadjustedTime);

            return unadjustedTime;
        }

        /// <summary>
        /// Searches for the maximum overlapped time by looking at the next time interval and performing a recursive call.
        /// </summary>
        /// <param name="dateTime"></param>
        /// <returns></returns>
        private DateTime getMaxOverlappedTime(DateTime dateTime)
        {
            DateTime unadjustedTime = dateTime;

            EventInstances events = this.getEvents(unadjustedTime);

            foreach(EventInstance ev in events)
            {
                if(this.isPlaceholder(ev))
                    continue;

                if(ev.EndDate > unadjustedTime)
                    unadjustedTime = ev.EndDate;
            }

            // Mirrors the minimum search: it follows the latest ends forward until the set no
            // longer grows.
            if(unadjustedTime != dateTime)
                unadjustedTime = this.getMaxOverlappedTime(unadjustedTime);

            return unadjustedTime;
        }

        /// <summary>
        /// Gets the next empty slot position in the event array.
        /// </summary>
        /// <param name="events"></param>
        /// <param name="startPos"></param>
        /// <returns></returns>
        private int getNextEmptyPosition(EventInstances events, int startPos)
        {
            // ensure that the start position will not cause null reference exceptions while modifying arrays
            if(startPos >= events.Count)
                return startPos;

            // look for placeholders or events not in the collection
            for(int i = startPos; i < events.Count; i++)
            {
                // An event still waiting in eventsToResolve has not claimed its column yet, so it
                // can be moved.
                if(isPlaceholder(events[i]) || this.eventsToResolve.IndexOf(events[i]) >= 0)
                    return i;
            }
    
            return events.Count;
        }

        /// <summary>
        /// Returns true if the event is all empty.
        /// </summary>
        /// <param name="eventInstance"></param>
        /// <returns></returns>
        private bool isPlaceholder(EventInstance eventInstance)
        {
            // Any instance with exactly the extreme database dates counts as empty, not only the
            // placeholder object itself.
            return 
                eventInstance.StartDate == this.eventPlaceholder.StartDate &&
                eventInstance.EndDate == this.eventPlaceholder.EndDate;
        }
    }
}
