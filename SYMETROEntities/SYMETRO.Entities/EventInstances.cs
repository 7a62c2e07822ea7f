using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

namespace SYMETRO.Entities
{
    /// <summary>
    /// A collection of event instances.
    /// </summary>
    public class EventInstances : System.Collections.CollectionBase
    {
        /// <summary>
        /// This counter is separate from EventInstance's static counter. It is used only by Insert
        /// for items whose ID is zero, and it skips any value already used as an ID in this
        /// collection, including IDs given by the EventInstance constructor.
        /// </summary>
        int nextId = -1;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public EventInstances()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="table"></param>
        public EventInstances(DataTable table)
        {
            this.Load(table);
            // The instances loaded from the table start out unchanged.
            this.ClearChangedFlags();
        }

        /// <summary>
        /// Constructor with load.
        /// </summary>
        /// <param name="instanceTable">The table with event instance data.</param>
        /// <param name="groupsTable">The table containing the event instance / layered group mapping.</param>
        public EventInstances(DataTable instanceTable, DataTable groupsTable)
        {
            this.Load(instanceTable, groupsTable);
            this.ClearChangedFlags();
        }

        /// <summary>
        /// Returns true if any of the attributes have been changed.
        /// </summary>
        /// <returns></returns>
        public bool Changed()
        {
            foreach(EventInstance instance in this)
            {
                if(instance.Changed())
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Clears the changed flags.
        /// </summary>
        public void ClearChangedFlags()
        {
            foreach (EventInstance calInstance in this.List)
                calInstance.ClearChangeFlags();
        }

        /// <summary>
        /// Assigns this class with the specified event instances.
        /// </summary>
        /// <param name="instancesToAssign">The event instances to copy into this class.</param>
        public void Assign(EventInstances instancesToAssign, bool clearChangedFlags)
        {
            // The same instance objects are shared with the source collection, not copied.
            // Clearing the flags therefore also clears them in the source.
            this.Clear();

            foreach(EventInstance instance in instancesToAssign)
                this.Add(instance);

            if(clearChangedFlags)
                this.ClearChangedFlags();
        }

        /// <summary>
        /// Adds an item to the collection.
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public int Add(EventInstance item)
        {
            return this.List.Add(item);       
        }

        /// <summary>
        /// Adds a collection of items to this one, while eliminating duplicates.
        /// </summary>
        /// <param name="items">The items to add to this collection.</param>
        public void Add(EventInstances items)
        {
            foreach(EventInstance newEvent in items)
            {
                // The duplicate check uses List.Contains, which compares with Equals.
                // EventInstance does not override Equals in this class, so only the same object
                // counts as a duplicate, not an equal ID.
                if(this.Contains(newEvent) == false)
                    this.Add(newEvent);
            }
        }

        /// <summary>
        /// Insert a specified item into the collection.
        /// </summary>
        public void Insert(int index, EventInstance item)
        {
            // An index outside 0..Count is silently ignored rather than throwing.
            if(index >= 0 && index <= this.Count)
            {
                // A zero ID is replaced by a negative one from this collection's counter.
                if(item.ID == 0)
                {
                    while(this.IndexOf(this.nextId) >= 0)
                        this.nextId--;

                    item.ID = this.nextId;
                    this.nextId--;
                }

                this.List.Insert(index, item);
            }
        }

        /// <summary>
        /// Gets the different instances of a specified event.
        /// </summary>
        /// <param name="eventTypeCode"></param>
        /// <returns></returns>
        public EventInstances GetEventsByTypeCode(string eventTypeCode)
        {
            EventInstances typeArray = new EventInstances();

            foreach(EventInstance evInstance in this.List)
            {
                if(String.Compare(evInstance.EventType.Code, eventTypeCode, true) == 0)
                    typeArray.Add(evInstance);
            }

            // The ascending sort puts the earliest start at index 0 and the latest at the end.
            // GetLatest and GetEarliest depend on this.
            typeArray.Sort();
            return typeArray;
        }

        /// <summary>
        /// Gets the latest instance.
        /// </summary>
        /// <param name="eventTypeCode"></param>
        /// <returns></returns>
        public EventInstance GetLatest(string eventTypeCode)
        {
            EventInstances eventInstances = this.GetEventsByTypeCode(eventTypeCode);

            if(eventInstances.Count > 0)
                return eventInstances[eventInstances.Count - 1];

            return null;
        }

        /// <summary>
        /// Gets the earliest instance.
        /// </summary>
        /// <param name="eventTypeCode"></param>
        /// <returns></returns>
        public EventInstance GetEarliest(string eventTypeCode)
        {
            EventInstances eventInstances = this.GetEventsByTypeCode(eventTypeCode);

            if (eventInstances.Count > 0)
                return eventInstances[0];

            return null;
        }

        /// <summary>
        /// Removes a specified item from the collection.
        /// </summary>
        public void Remove(EventInstance item)
        {
           this.List.Remove(item);
        }

        /// <summary>
        /// Replaces an item in the event list. 
        /// </summary>
        /// <param name="index">The index to replace.</param>
        /// <param name="newEventInstance">The event instance to replace with.</param>
        /// <returns>The existing item.</returns>
        public EventInstance Replace(int index, EventInstance newEventInstance)
        {
            EventInstance calInstance = this[index];
            this.List[index] = newEventInstance;
            return calInstance;
        }

        /// <summary>
        /// Replaces an event.
        /// </summary>
        /// <param name="eventInstance"></param>
        /// <param name="newEventInstance"></param>
        /// <returns></returns>
        public bool Replace(EventInstance eventInstance, EventInstance newEventInstance)
        {
            int index = this.IndexOf(eventInstance);
            if(index < 0)
                return false;

            this.List[index] =  newEventInstance;
            return true;
        }

        /// <summary>
        /// Returns the index of a specified item.
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public int IndexOf(EventInstance item)
        {
            return this.List.IndexOf(item);
        }

        /// <summary>
        /// Returns the index of an event instance with the specified ID.
        /// </summary>
        /// <param name="eventInstanceID"></param>
        /// <returns></returns>
        public int IndexOf(int eventInstanceID)
        {
            for(int index = 0; index < this.Count; index++)
            {
                if(eventInstanceID == this[index].ID)
                    return index;
            }
            return -1;
        }

        /// <summary>
        /// Returns the index of and event instance with the specified event type and description match.
        /// </summary>
        /// <param name="eventTypeCode"></param>
        /// <param name="description"></param>
        /// <returns></returns>
        public int IndexOf(string eventTypeCode, string description)
        {
            for(int index = 0; index < this.Count; index++)
            {
                // TypeCode dereferences the cached type, so an instance whose type is not cached
                // throws here.
                if(String.Compare(this[index].TypeCode, eventTypeCode, true) == 0 && String.Compare(this[index].Description, description, true) == 0)
                    return index;
            }
            return -1;
        }

        /// <summary>
        /// Returns true if the item is in the collection.
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public bool Contains(EventInstance item)
        {
            return this.List.Contains(item);
        }

        /// <summary>
        /// Copies an array of items to the specified index into this collection.
        /// </summary>
        public void CopyTo(EventInstance[] array, int index)
        {
            this.List.CopyTo(array, index);
        }
    
        /// <summary>
        /// Indexer property.
        /// </summary>
        public EventInstance this[int index] 
        {
            get 
            {
                return (EventInstance)this.List[index];
            }
        }

        /// <summary>
        /// Loads up the collection with instances from a table.
        /// </summary>
        /// <param name="table"></param>
        public void Load(DataTable table)
        {
            this.Clear();

            foreach(DataRow row in table.Rows)
            {
                EventInstance instance = new EventInstance(row);
                this.Add(instance);
            }

            // The collection is sorted ascending after loading, so callers get it in start-time
            // order.
            this.Sort();
        }

        /// <summary>
        /// Loads up the collection with instances from a table.
        /// </summary>
        /// <param name="instanceTable">The table with event instance data.</param>
        /// <param name="groupsTable">The table containing the event instance / layered group mapping.</param>
        void Load(DataTable instanceTable, DataTable groupsTable)
        {
            Dictionary<int, List<int>> instanceGroups = new Dictionary<int, List<int>>();

            IntegerAttribute eventInstanceID = new IntegerAttribute(InformationDomainEnum.Calendar);
            IntegerAttribute baseGroupID = new IntegerAttribute(InformationDomainEnum.Calendar);

            // One reusable attribute pair is rebound for each row. The values are read into the
            // dictionary right away, so the rebinding does not lose them.
            foreach (DataRow row in groupsTable.Rows)
            {
                SqlBinding.BindAttribute(row, "event_instance_id", eventInstanceID);
                SqlBinding.BindAttribute(row, "base_group_id", baseGroupID);

                List<int> baseGroupIDs;

                // Several mapping rows for the same instance accumulate into one list of group
                // IDs.
                if (instanceGroups.TryGetValue(eventInstanceID.Value, out baseGroupIDs))
                    baseGroupIDs.Add(baseGroupID.Value);
                else
                    instanceGroups.Add(eventInstanceID.Value, new List<int>() { baseGroupID.Value });
            }

            // The group map is built before the instances, because each EventInstance constructor
            // reads it.
            this.Clear();

            foreach (DataRow row in instanceTable.Rows)
            {
                EventInstance instance = new EventInstance(row, instanceGroups);
                this.Add(instance);
            }

            this.Sort();
        }

        /// <summary>
        /// Converts the event calendar items to xml parameters.
        /// </summary>
        /// <param name="changedOnly"></param>
        /// <returns></returns>
        public string ToXmlParameter(bool changedOnly)
        {
            DatabaseXMLParameter xmlParam = new DatabaseXMLParameter();

            foreach(EventInstance evInstance in this.List)
            {
                // When changedOnly is true, unchanged instances are left out. Group changes do not
                // count as a change.
                if((changedOnly && evInstance.Changed()) || !changedOnly)
                xmlParam.AppendData(evInstance.FieldValues());
            }

            // The names come from GetFieldNames, in the same order as the values from FieldValues.
            return xmlParam.XMLContent(EventInstance.GetFieldNames());
        }

        /// <summary>
        /// Ascending sort.
        /// </summary>
        public void Sort()
        {
            // This uses EventInstance.CompareTo, so every element must be an EventInstance.
            InnerList.Sort();
        }

        /// <summary>
        /// Descending sort.
        /// </summary>
        public void SortDescending()
        {
            this.InnerList.Sort(EventInstance.GetDescendingComparer());
        }

        /// <summary>
        /// Returns all the events by filtering with a specified date range and event type.
        /// </summary>
        /// <returns>A EventInstance array with filtered instances.</returns>
        public EventInstances GetEventsAt(DateTime startDate, DateTime endDate, EventTypes eventTypes)
        {
            // The range is half-open: an instance is included when its start is before endDate and
            // its end is after startDate. A zero-length instance sitting exactly on startDate is
            // also kept.
            EventInstances retInstances = new EventInstances();

            foreach (EventInstance instance in this)
            {
                // Skip this event instance if it's not for one of the specified event types.
                if (eventTypes.ItemByID(instance.EventTypeId) == null)
                    continue;

                // Skip all-day events; handled seperately for performance reasons.
                if (instance.AllDayEvent)
                    continue;

                // Could an instance falls entirely outside the range?:
                //  A    Range B    C
                // |---|--------|----|

                if (instance.StartDate >= endDate)
                    continue;

                // A zero-length instance at the start of the range is included.
                if ((instance.StartDate == instance.EndDate) && (instance.EndDate == startDate))
                {
                    // Without this case, a zero-length instance at startDate would fail the
                    // end-date check below and be dropped from every slot.
                    retInstances.Add(instance);
                    continue;
                }

                if (instance.EndDate <= startDate)
                    continue;

                // The instance is within the range. Add it.
                retInstances.Add(instance);
            }

            retInstances.Sort();

            return retInstances;
        }

        /// <summary>
        /// Returns all the all-day events by filtering with a specified event type.
        /// </summary>
        /// <returns>A EventInstance array with filtered instances.</returns>
        public EventInstances GetAllDayEvents(EventTypes eventTypes)
        {
            EventInstances retInstances = new EventInstances();

            foreach (EventInstance instance in this)
            {
                // Skip this event instance if it's not for one of the specified event types.
                if (eventTypes.ItemByID(instance.EventTypeId) == null)
                    continue;

                // Only all-day events are included.
                if (instance.AllDayEvent)
                    retInstances.Add(instance);
            }

            retInstances.Sort();

            return retInstances;
        }

        /// <summary>
        /// Gets the count of all all-day events.
        /// </summary>
        /// <param name="eventTypes"></param>
        /// <returns></returns>
        public int GetAllDayEventsCount(EventTypes eventTypes)
        {
            return this.GetAllDayEvents(eventTypes).Count;
        }
    }
}
