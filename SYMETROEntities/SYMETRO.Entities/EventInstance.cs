using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Xml;

namespace SYMETRO.Entities
{
    /// <summary>
    /// An instance of a calendar event.
    /// </summary>
    public class EventInstance : IComparable, IIDCodeDescriptionEntity
    {
        /// <summary>
        /// The next id to be allocated to new instances.
        /// </summary>
        private static int nextId;

        /// <summary>
        /// Gets the next id.
        /// </summary>
        /// <returns></returns>
        private static int getNextId()
        {
            // Ids count down from -1, so an unsaved instance always has a negative ID and IsNew
            // treats it as new until a saved ID replaces it.
            return nextId = nextId - 1;
        }

        // The attributes collection.
        protected AttributesCollection attributes = null;

        // Fields for the attribute get and set properties.
        private IntegerAttribute id = new IntegerAttribute(InformationDomainEnum.Calendar);
        private IntegerAttribute eventId = new IntegerAttribute(InformationDomainEnum.Calendar);
        private IntegerAttribute userId = new IntegerAttribute(InformationDomainEnum.Calendar);
        private IntegerAttribute eventTypeId = new IntegerAttribute(InformationDomainEnum.Calendar);
        private StringAttribute description = new StringAttribute(1, 32, InformationDomainEnum.Calendar);
        private DateTimeAttribute startDate = new DateTimeAttribute(Cache.DBMinDate, Cache.DBMaxDate, InformationDomainEnum.Calendar);
        private DateTimeAttribute endDate = new DateTimeAttribute(Cache.DBMinDate, Cache.DBMaxDate, InformationDomainEnum.Calendar);
        private StringAttribute notes = new StringAttribute(0, 60, InformationDomainEnum.Calendar);
        private BoolAttribute confidential = new BoolAttribute(InformationDomainEnum.Calendar);
        private DateAttribute reminderDate = new DateAttribute(Cache.DBMinDate, Cache.DBMaxDate, InformationDomainEnum.Calendar);

        // Non-database attribute fields
        private readonly AssignedGroupIDs assignedGroupIDs = new AssignedGroupIDs();

        /// <summary>
        /// Default constructor.
        /// </summary>
        public EventInstance()
        {
            // The attributes collection must exist before anything is assigned, because the change
            // flags and validation run through it.
            attributes = new AttributesCollection(this);

            // The validators are hooked up before any values are set, so they are in place by the
            // time Validate is called.
            endDate.ValidationDelegate += new Valid(validateEndDate);
            eventTypeId.ValidationDelegate += new Valid(validateEventTypeID);
            eventId.ValidationDelegate += new Valid(validateEventID);

            // Every new instance gets its own negative temporary ID. The DataRow constructor
            // overwrites it with the stored ID.
            id.Value = getNextId();

            confidential.Value = false;

            // The start defaults to the lowest database date and the end to the highest, which
            // passes the end-date check (start not after end). EventMap's isPlaceholder also
            // treats exactly this pair of dates as an empty slot.
            startDate.Value = Cache.DBMinDate;
            endDate.Value = Cache.DBMaxDate;

            // fill the description fields in the atribute base class.
            id.Description = "Event instance ID";
            eventId.Description = "Event ID";
            userId.Description = "User ID";
            eventTypeId.Description = "Event Type ID";
            description.Description = "Event name";
            startDate.Description = "Start Date";
            endDate.Description = "End Date";
            notes.Description = "Notes";
            confidential.Description = "Confidential";
        }

        /// <summary>
        /// Constructor with an event as its default values.
        /// </summary>
        /// <param name="aEvent">The event to copy values from.</param>
        public EventInstance(Event aEvent) : this()
        {
            // EventType is dereferenced here, so the event passed in must already have a type.
            EventId = aEvent.ID;
            EventTypeId = aEvent.EventType.ID;
            Description = aEvent.Description;
        }

        /// <summary>
        /// Copies the information from another event instance.
        /// </summary>
        /// <param name="aEventInstance">The other instance.</param>
        public void CopyEventInstance(EventInstance aEventInstance)
        {
            // Only the ID, the dates and the description are copied. The event, type, user, notes,
            // confidentiality, reminder and groups stay as they were.
            ID = aEventInstance.ID;
            StartDate = aEventInstance.StartDate;
            EndDate = aEventInstance.EndDate;
            Description = aEventInstance.Description;
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="valueToClone"></param>
        public EventInstance(EventInstance valueToClone) : this()
        {
            // Unlike the constructor below, this clone gets a fresh negative ID, so it is saved as
            // a new row rather than overwriting the source.
            this.Attributes.CloneValues(valueToClone.Attributes, false);
            this.ID = getNextId();
        }

        /// <summary>
        /// Copy constructor for behaviour access.
        /// </summary>
        /// <param name="valueToClone"></param>
        /// <param name="frombehaviour"></param>
        public EventInstance(EventInstance valueToClone, bool frombehaviour) : this()
        {
            // When frombehaviour is false the source is ignored and the result is a blank
            // instance. When it is true the ID is cloned as well, so both objects share one ID.
            if (frombehaviour)
                this.Attributes.CloneValues(valueToClone.Attributes, false);
        }

        /// <summary>
        /// Validation for the end date.
        /// </summary>
        /// <returns></returns>
        private bool validateEndDate()
        {
            // A start equal to the end is allowed, so zero-length events pass.
            if (startDate.Value > endDate.Value)
            {
                endDate.ValidationFailureDescription = "End date less than start date";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Validation for the event ID.
        /// </summary>
        /// <returns></returns>
        private bool validateEventID()
        {
            // Zero means no event has been assigned. Negative temporary IDs are not rejected here.
            if (EventId == 0)
            {
                this.eventId.ValidationFailureDescription = "Event ID not assigned";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Validation for the event type ID.
        /// </summary>
        /// <returns></returns>
        private bool validateEventTypeID()
        {
            if (EventTypeId == 0)
            {
                this.eventTypeId.ValidationFailureDescription = "Event Type ID not assigned";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Constructor with attribute binding from a data row.
        /// </summary>
        /// <param name="row">The row containing the raw data.</param>
        public EventInstance(DataRow row) : this()
        {
            // The ID from the database replaces the temporary negative ID given by the default
            // constructor.
            SqlBinding.BindAttribute(row, "event_instance_id", this.id);
            SqlBinding.BindAttribute(row, "event_id", this.eventId);
            SqlBinding.BindAttribute(row, "user_id", this.userId);
            SqlBinding.BindAttribute(row, "event_type_id", this.eventTypeId);
            SqlBinding.BindAttribute(row, "description", this.description);
            SqlBinding.BindAttribute(row, "event_start", this.startDate);
            SqlBinding.BindAttribute(row, "event_end", this.endDate);
            // The source column is spelled "narriative". This name must match the query's column
            // name, not the XML name.
            SqlBinding.BindAttribute(row, "narriative", this.notes);
            SqlBinding.BindAttribute(row, "confidential", this.confidential);
            SqlBinding.BindAttribute(row, "reminder_date", this.reminderDate);

            // Binding marks the attributes as changed. Clearing the flags makes a freshly loaded
            // instance count as unchanged, so it is not saved again.
            this.ClearChangeFlags();
        }

        /// <summary>
        /// Constructor with attribute binding from a data row.
        /// </summary>
        /// <param name="row">The row containing the raw data.</param>
        /// <param name="instanceGroups">A (possibly empty) mapping of eventInstanceID to layered groups.</param>
        public EventInstance(DataRow row, IDictionary<int, List<int>> instanceGroups)
            : this(row)
        {
            List<int> groupIDs;

            // The lookup uses the database ID that was just bound, so this must run after the base
            // row constructor. Instances with no entry keep an empty group list.
            if (instanceGroups.TryGetValue(this.ID, out groupIDs))
            {
                foreach (int groupID in groupIDs)
                    this.assignedGroupIDs.Value.Add(groupID);

                // Adding the loaded groups must not count as a user edit.
                this.assignedGroupIDs.ClearChangeFlag();
            }
        }

        /// <summary>
        /// Returns true if any attribute as changed.
        /// </summary>
        /// <returns></returns>
        public bool Changed()
        {
            // Only the database attributes are checked. Changes to the assigned groups are not
            // seen here.
            foreach (AbstractAttribute attribute in attributes)
            {
                if (attribute.Changed())
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Undoes all the changes.
        /// </summary>
        public void UndoChanges()
        {
            foreach (AbstractAttribute attribute in this.Attributes)
                attribute.UndoChanges();
        }

        /// <summary>
        /// Validates the contents of the class.
        /// </summary>
        /// <returns>A collection of validation errors, empty if there were no validation errors.</returns>
        public ValidationErrors Validate()
        {
            ValidationErrors errorsList = new ValidationErrors();

            AbstractAttribute.Valid(this, errorsList);

            return errorsList;
        }

        /// <summary>
        /// Clears the change flags in the attributes.
        /// </summary>
        public void ClearChangeFlags()
        {
            foreach (AbstractAttribute attribute in this.Attributes)
                attribute.ClearChangeFlag();
        }

        /// <summary>
        /// Returns true if the entity is new.
        /// </summary>
        public bool IsNew
        {
            // Both a temporary negative ID and zero count as new, and so does a null ID.
            get { return (this.ID <= 0) || this.IDAttribute.IsNull; }
        }

        /// <summary>
        /// Gets the ID attribute.
        /// </summary>
        public IntegerAttribute IDAttribute
        {
            get { return id; }
        }

        /// <summary>
        /// Gets the event ID attribute.
        /// </summary>
        public IntegerAttribute EventIdAttribute
        {
            get { return eventId; }
        }

        /// <summary>
        /// Gets the user ID attribute.
        /// </summary>
        public IntegerAttribute UserIdAttribute
        {
            get { return userId; }
        }

        /// <summary>
        /// Gets the event type ID attribute.
        /// </summary>
        public IntegerAttribute EventTypeIdAttribute
        {
            get { return eventTypeId; }
        }

        /// <summary>
        /// Gets the description attribute.
        /// </summary>
        public StringAttribute DescriptionAttribute
        {
            get { return description; }
        }

        /// <summary>
        /// Gets the start date attribute.
        /// </summary>
        public DateTimeAttribute StartDateAttribute
        {
            get { return startDate; }
        }

        /// <summary>
        /// Gets the end date attribute.
        /// </summary>
        public DateTimeAttribute EndDateAttribute
        {
            get { return endDate; }
        }

        /// <summary>
        /// Gets the notes attribute.
        /// </summary>
        public StringAttribute NotesAttribute
        {
            get { return notes; }
        }

        /// <summary>
        /// Gets the confidential attribute.
        /// </summary>
        public BoolAttribute ConfidentialAttribute
        {
            get { return confidential; }
        }

        /// <summary>
        /// Gets the reminder date attribute.
        /// </summary>
        public DateAttribute ReminderDateAttribute
        {
            get { return reminderDate; }
        }

        /// <summary>
        /// The event instance id.
        /// </summary>
        public int ID
        {
            get { return id.Value; }
            set { id.Value = value; }
        }

        /// <summary>
        /// The event id for which this is an instance.
        /// </summary>
        public int EventId
        {
            get { return eventId.Value; }
            set { eventId.Value = value; }
        }

        /// <summary>
        /// The user id.
        /// </summary>
        public int UserId
        {
            get { return userId.Value; }
            set { userId.Value = value; }
        }

        /// <summary>
        /// The event type id.
        /// </summary>
        public int EventTypeId
        {
            get { return eventTypeId.Value; }
            set { eventTypeId.Value = value; }
        }

        /// <summary>
        /// The event name.
        /// </summary>
        public string Description
        {
            get { return description.Value; }
            set { description.Value = value; }
        }

        /// <summary>
        /// The start of the event.
        /// </summary>
        public DateTime StartDate
        {
            get { return startDate.Value; }
            set { startDate.Value = value; }
        }

        /// <summary>
        /// The end of the event.
        /// </summary>
        public DateTime EndDate
        {
            get { return endDate.Value; }
            set { endDate.Value = value; }
        }

        /// <summary>
        /// Event notes
        /// </summary>
        public string Notes
        {
            get { return notes.Value; }
            set { notes.Value = value; }
        }

        /// <summary>
        /// Confidential flag
        /// </summary>
        public bool Confidential
        {
            get { return confidential.Value; }
            set { confidential.Value = value; }
        }

        /// <summary>
        /// Reminder date
        /// </summary>
        public DateTime ReminderDate
        {
            get { return reminderDate.Value; }
            set { reminderDate.Value = value; }
        }

        /// <summary>
        /// The assigned groups.
        /// </summary>
        public AssignedGroupIDs AssignedGroupIDs
        {
            get { return assignedGroupIDs; }
        }

        /// <summary>
        /// Gets the event type instance from the cache based on the type id.
        /// </summary>
        public EventType EventType
        {
            get
            {
                // This returns null if the type ID is not in the cache. TypeCode, TypeDescription,
                // SetDefaultEndDate and the type filters all dereference the result.
                return (CalendarCache.EventTypes.ItemByID(this.EventTypeId) as EventType);
            }
        }

        /// <summary>
        /// The event type code.
        /// </summary>
        public string TypeCode
        {
            get { return this.EventType.Code; }

            set
            {
                // An unknown code gives a null type, so the ID assignment below throws.
                EventType eventType = CalendarCache.EventTypes.ItemByCode(value) as EventType;

                this.EventTypeId = eventType.ID;
            }
        }

        /// <summary>
        /// The event type description.
        /// </summary>
        public string TypeDescription
        {
            get { return this.EventType.Description; }

            set
            {
                EventType eventType = CalendarCache.EventTypes.ItemByDescription(value) as EventType;

                this.EventTypeId = eventType.ID;
            }
        }

        /// <summary>
        /// The attributes collection.
        /// </summary>
        public AttributesCollection Attributes
        {
            get { return this.attributes; }
        }

        /// <summary>
        /// Sets the default end date based on start date and event type attributes.
        /// </summary>
        public void SetDefaultEndDate()
        {
            // DefaultDuration is counted in days. When default times are not allowed, the event
            // runs from the start day to 23:59 on its last day. For example, a start of 3 Jan
            // 00:00 with a duration of 2 gives 3 Jan plus 1 day plus 23:59, which is 4 Jan 23:59.
            // That is two full calendar days and matches AllDayEvent.
            double totalDuration = this.EventType.DefaultDuration;

            if (!this.EventType.AllowDefaultTime)
                totalDuration -= 1;

            this.EndDate = this.StartDate.AddDays(totalDuration);

            if (!this.EventType.AllowDefaultTime)
                this.EndDate = this.EndDate.Add(new TimeSpan(23, 59, 0));
        }

        /// <summary>
        /// Helper method to return field names for a DatabaseXMLParameter Load statement.
        /// </summary>
        /// <returns>A string array containing field names.</returns>
        public static string[] GetFieldNames()
        {
            // The order and count must match FieldValues exactly, because the XML parameter pairs
            // each name with the value at the same position.
            return new string[]
            {
                "EventInstanceId",
                "EventId",
                "UserId",
                "EventTypeId",
                "EventStart",
                "EventEnd",
                "Narrative",
                "Confidential",
                "ReminderDate"
            };
        }

        /// <summary>
        /// Helper method to return the values that would match the names in GetFieldNames(). Used when loading up
        /// a CommandParameter for a store procedure.
        /// </summary>
        /// <returns></returns>
        public object[] FieldValues()
        {
            // Dates are formatted as text in a fixed, culture-independent pattern so the stored
            // procedure can parse them whatever the locale. The reminder is passed as the
            // attribute object, not as its value.
            return new object[]
            {
                this.ID,
                this.EventId,
                this.UserId,
                this.EventTypeId,
                this.StartDate.ToString("yyyy-MM-dd HH:mm:ss"),
                this.EndDate.ToString("yyyy-MM-dd HH:mm:ss"),
                this.Notes,
                this.Confidential,
                this.reminderDate
            };
        }

        /// <summary>
        /// Gets a comparer that sorts event instances in descending order.
        /// </summary>
        /// <returns></returns>
        public static IComparer GetDescendingComparer()
        {
            return new DescendingComparer();
        }

        #region DescendingComparer class

        /// <summary>
        /// Comparer for sorting 
        /// </summary>
        private class DescendingComparer : IComparer
        {
            /// <summary>
            /// Newer days come first. Within a day, all-day events come before timed ones. Timed
            /// events are ordered by later start first, then by shorter duration, description,
            /// notes (case-insensitive) and ID, so unequal instances never compare as equal.
            /// </summary>
            public int Compare(object instanceA, object instanceB)
            {
                EventInstance calInstanceA = (EventInstance)instanceA;
                EventInstance calInstanceB = (EventInstance)instanceB;

                if (calInstanceA.StartDate.Date > calInstanceB.StartDate.Date)
                    return -1;

                if (calInstanceA.StartDate.Date < calInstanceB.StartDate.Date)
                    return 1;

                // Within the same day, two all-day events skip the time comparison and go straight
                // to the duration check.
                if (calInstanceA.AllDayEvent == calInstanceB.AllDayEvent)
                {
                    if (calInstanceA.AllDayEvent == false)
                    {
                        if (calInstanceA.StartDate > calInstanceB.StartDate)
                            return -1;

                        if (calInstanceA.StartDate < calInstanceB.StartDate)
                            return 1;
                    }

                    if (calInstanceA.Duration < calInstanceB.Duration)
                        return -1;

                    if (calInstanceA.Duration > calInstanceB.Duration)
                        return 1;

                    int stringCompare = String.Compare(calInstanceA.Description, calInstanceB.Description, true);

                    if (stringCompare != 0)
                        return stringCompare;

                    stringCompare = String.Compare(calInstanceA.Notes, calInstanceB.Notes, true);

                    if (stringCompare != 0)
                        return stringCompare;

                    if (calInstanceA.ID < calInstanceB.ID)
                        return -1;

                    if (calInstanceA.ID > calInstanceB.ID)
                        return 1;

                    return 0;
                }
                else if (calInstanceA.AllDayEvent)
                    return -1;
                else
                    return 1;
            }
        } // class

        #endregion

        #region IComparable Members

        /// <summary>
        /// The item added to the event instance gives it a tag for external uses.
        /// </summary>
        public object Tag
        {
            get { return tag; }
            set { tag = value; }
        }

        object tag;

        /// <summary>
        /// Sorting mechanism.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public int CompareTo(object obj)
        {
            // A non-EventInstance argument becomes null and throws on the next line. Ordering is
            // by start, then shorter duration, description, notes (case-insensitive) and ID, all
            // ascending. GetLatest and GetEarliest rely on this order.
            EventInstance eventInstance = obj as EventInstance;
            
            if (this.StartDate < eventInstance.StartDate)
                return -1;
                
            if (this.StartDate > eventInstance.StartDate)
                return 1;

            if (this.Duration < eventInstance.Duration)
                return -1;

            if (this.Duration > eventInstance.Duration)
                return 1;

            int stringCompare = String.Compare(this.Description, eventInstance.Description, true);

            if (stringCompare != 0)
                return stringCompare;

            stringCompare = String.Compare(this.Notes, eventInstance.Notes, true);

            if (stringCompare != 0)
                return stringCompare;

            if (this.ID < eventInstance.ID)
                return -1;

            if (this.ID > eventInstance.ID)
                return 1;

            return 0;
        }

        #endregion

        /// <summary>
        /// XML representation.
        /// </summary>
        /// <returns></returns>
        public XmlElement ToXml(SYMETROXmlDocument document)
        {
            XmlElement instanceEl = document.CreateElement("event_instance");

            XmlElement valueEl = null;

            // CreateElement may return null, and such elements are skipped. User_id is written
            // only for confidential instances, and the description is never written.
            valueEl = document.CreateElement("event_id", this.EventIdAttribute);

            if (valueEl != null)
                instanceEl.AppendChild(valueEl);

            if (this.Confidential)
            {
                valueEl = document.CreateElement("user_id", this.UserIdAttribute);

                if (valueEl != null)
                    instanceEl.AppendChild(valueEl);
            }

            valueEl = document.CreateElement("event_start", this.StartDateAttribute);

            if (valueEl != null)
                instanceEl.AppendChild(valueEl);

            valueEl = document.CreateElement("event_end", this.EndDateAttribute);

            if (valueEl != null)
                instanceEl.AppendChild(valueEl);

            valueEl = document.CreateElement("confidential", this.ConfidentialAttribute);

            if (valueEl != null)
                instanceEl.AppendChild(valueEl);

            valueEl = document.CreateElement("narrative", this.NotesAttribute);

            if (valueEl != null)
                instanceEl.AppendChild(valueEl);

            valueEl = document.CreateElement("reminder_date", this.ReminderDateAttribute);

            if (valueEl != null)
                instanceEl.AppendChild(valueEl);

            valueEl = document.CreateElement("event_instance_id", this.IDAttribute);

            if (valueEl != null)
                instanceEl.AppendChild(valueEl);

            return instanceEl;
        }

        /// <summary>
        /// String representation.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return this.Description;
        }

        /// <summary>
        /// Outputs the event instance content to a string, depending on flags that control what to include.
        /// </summary>
        /// <param name="flags"></param>
        /// <returns>A string representation of the event instance.</returns>
        public string ToString(EventInstanceFlags flags)
        {
            string retValue = "";

            if ((flags & EventInstanceFlags.Date) != 0)
            {
                // An all-day event, or a request without the Time flag, shows dates only. The end
                // is added when the event ends on a later calendar day.
                if (this.AllDayEvent || ((flags & EventInstanceFlags.Time) == 0))
                {
                    retValue += this.StartDate.ToShortDateString();

                    if (this.MultiDayEvent)
                        retValue += String.Format(" - {0}", this.EndDate.ToShortDateString());
                }
                else
                {
                    retValue += String.Format("{0} {1}", this.StartDate.ToShortDateString(), this.StartDate.ToShortTimeString());

                    if (this.MultiDayEvent)
                        retValue += String.Format(" - {0} {1}", this.EndDate.ToShortDateString(), this.EndDate.ToShortTimeString());
                }
            }
            else if ((flags & EventInstanceFlags.Time) != 0)
            {
                // With only the Time flag, a timed event spanning several days shows full dates. A
                // single-day timed event shows its start and end times, and an all-day event shows
                // no time at all.
                if (this.MultiDayEvent && (this.AllDayEvent == false))
                {
                    retValue += String.Format("{0} {1}", this.StartDate.ToShortDateString(), this.StartDate.ToShortTimeString());
                    retValue += String.Format(" - {0} {1}", this.EndDate.ToShortDateString(), this.EndDate.ToShortTimeString());
                }
                else if (!this.AllDayEvent)
                    retValue += String.Format("{0} {1}", this.StartDate.ToShortTimeString(), this.EndDate.ToShortTimeString());
            }

            // Notes take priority over the description, and the description is shown only when
            // there are no notes. A null Notes value is not equal to "" and would be appended as a
            // bare space.
            if ("" != this.Notes)
                retValue += " " + this.Notes;
            else if ("" != this.Description)
                retValue += " " + this.Description;

            return retValue;
        }

        /// <summary>
        /// String representation with date support.
        /// </summary>
        /// <param name="flags"></param>
        /// <param name="currDate">The date to display an abbreviated multi day event line for in the current context.</param>
        /// <returns></returns>
        public string ToString(EventInstanceFlags flags, DateTime currDate)
        {
            // This abbreviated form applies only to time-only output of timed events spanning
            // several days. It marks whether currDate is the start day, the end day, or a day in
            // between.
            if (((flags & EventInstanceFlags.Date) == 0) && ((flags & EventInstanceFlags.Time) != 0) && (this.MultiDayEvent) && (this.AllDayEvent == false))
            {
                string retStr = "";

                if (currDate.Date == this.StartDate.Date)
                {
                    retStr += String.Format("{0}... ", this.StartDate.ToShortTimeString());

                    if ("" != this.Notes)
                        retStr += this.Notes;
                    else if ("" != this.Description)
                        retStr += this.Description;

                    retStr += String.Format(" (to {0} {1})", this.EndDate.ToShortDateString(), this.EndDate.ToShortTimeString());
                }
                else if (currDate.Date == this.EndDate.Date)
                {
                    retStr += String.Format("...{0} ", this.EndDate.ToShortTimeString());

                    if ("" != this.Notes)
                        retStr += this.Notes;
                    else if ("" != this.Description)
                        retStr += this.Description;

                    retStr += String.Format(" (from {0} {1})", this.StartDate.ToShortDateString(), this.StartDate.ToShortTimeString());
                }
                else
                {
                    if ("" != this.Notes)
                        retStr += this.Notes;
                    else if ("" != this.Description)
                        retStr += this.Description;

                    retStr += String.Format(" ({0} {1} - {2} {3})", this.StartDate.ToShortDateString(), this.StartDate.ToShortTimeString(),
                        this.EndDate.ToShortDateString(), this.EndDate.ToShortTimeString());
                }

                return retStr;
            }

            return this.ToString(flags);
        }

        /// <summary>
        /// Gets if the event instance is an all day event.
        /// </summary>
        public bool AllDayEvent
        {
            // All-day means starting exactly at 00:00 and ending at 23:59, whatever the dates and
            // whatever the seconds. The default placeholder dates can therefore also count as
            // all-day.
            get { return (this.StartDate.Hour == 0) && (this.StartDate.Minute == 0) && (this.EndDate.Hour == 23) && (this.EndDate.Minute == 59); }
        }

        /// <summary>
        /// Gets if the instance spans multiple days.
        /// </summary>
        public bool MultiDayEvent
        {
            // This compares calendar days, so 23:00 to 00:30 the next day counts as a multi-day
            // event.
            get { return this.EndDate.Date != this.StartDate.Date; }
        }

        /// <summary>
        /// Gets the duration of the event instance.
        /// </summary>
        public TimeSpan Duration
        {
            get { return this.EndDate.Subtract(this.StartDate); }
        }

        #region IIDCodeDescriptionEntity Members

        int IIDCodeDescriptionEntity.ID
        {
            get { return this.ID; }
        }

        string IIDCodeDescriptionEntity.Code
        {
            // The code is the ID as text, including negative temporary IDs.
            get { return this.ID.ToString(); }
        }

        string IIDCodeDescriptionEntity.Description
        {
            get { return this.Description; }
            set { this.Description = value; }
        }
        #endregion
    }
}
