/*
 * Models one dated record for a person as four attributes (record id, person id, start date, end
 * date), with change tracking, undo, validation and ordering. Each new instance gets a fresh
 * negative id from a static counter, and that id keeps it new until Populate binds a positive
 * record_id. The start and end date property getters normalise the stored values to the start of
 * the day and to the day plus MINUTES_INDAY minus one minute. They restore the change flag
 * afterwards, so reading a date does not by itself mark the record changed. Records sort by start
 * date, then by shorter duration first.
 */
using System;
using System.Data;


namespace SYMETRO.Entities
{
    public class PersonalDatedRecord : IComparable
    {
        /// <summary>
        /// Shared by all instances: the first record created gets -1, the next -2, and so on.
        /// </summary>
        private static int nextId;
        private static int getNextId()
        {
            return nextId = nextId - 1;
        }

        private IntegerAttribute id = new IntegerAttribute(InformationDomainEnum.Unspecified);
        private IntegerAttribute personId = new IntegerAttribute(InformationDomainEnum.Unspecified);
        private DateAttribute startDate = new DateAttribute(Cache.DBMinDate, Cache.DBMaxDate,InformationDomainEnum.Unspecified);
        private DateAttribute endDate = new DateAttribute(Cache.DBMinDate, Cache.DBMaxDate, InformationDomainEnum.Unspecified);

        private const string ERROR_MSG_END_DATE= "End date is before start date";

        /// <summary>
        /// Created over this instance in the constructor. Changed, UndoChanges, ClearChangeFlags,
        /// SetReadOnly and Valid all act on the attributes it enumerates.
        /// </summary>
        protected AttributesCollection attributes;
        
        public PersonalDatedRecord(int personIdentifier)
        {
            this.personId.Value = personIdentifier;
            this.attributes = new AttributesCollection(this);

            // The end date is checked against the start date through this delegate, on top of the
            // DBMinDate to DBMaxDate range set on the attribute.
            endDate.ValidationDelegate += new Valid(validateEndDate);

            // A negative id makes IsNew true until Populate binds a stored record_id.
            id.Value = getNextId(); 

            startDate.Required = true;
            startDate.Description = "Start Date";
            endDate.Description = "End Date";

        }

        public PersonalDatedRecord(int personIdentifier, DataRow row) : this(personIdentifier)
        {
            // Runs after the chained constructor, so the bound row replaces the generated id and
            // the given person id, and then the flags are cleared.
            this.Populate(row);
        }
        

        public PersonalDatedRecord(int personIdentifier, PersonalDatedRecord valueToClone) : this(personIdentifier)
        {
            // The clone copies every attribute, so the person id given here is set again after it.
            this.Attributes.CloneValues(valueToClone.Attributes, false);
            this.personId.Value = personIdentifier;
        }

        protected virtual bool validateEndDate()
        {
            // we need this check because control may validate successfully as empty, 
            // do not want this getting stored
            if (!StartDateAttribute.IsNull && !EndDateAttribute.IsNull && startDate.Value > endDate.Value)
            {
                endDate.ValidationFailureDescription = Cache.UserInterfaceLabel(ERROR_MSG_END_DATE);
                return false;
            }
            else{ return true;}
        }


        public virtual void Populate(DataRow row)
        {
            SqlBinding.BindAttribute(row, "record_id", this.id);
            SqlBinding.BindAttribute(row, "person_id", this.personId);
            SqlBinding.BindAttribute(row, "start_date", this.startDate);
            SqlBinding.BindAttribute(row, "end_date", this.endDate);
            // Clearing the flags after binding makes a freshly loaded record report Changed() as
            // false.
            this.ClearChangeFlags();
        }

        public virtual bool Changed() 
        {
            foreach (AbstractAttribute attribute in this.attributes)
            { 
                if (attribute.Changed()) {return true;}
            }
            return false;
        }

        public void UndoChanges() 
        {
            foreach (AbstractAttribute attribute in this.Attributes)
            { 
                attribute.UndoChanges();
            }
        }

        public virtual bool Valid(ValidationErrors errors)
        {
            return AbstractAttribute.Valid(this, errors);
        }

        public virtual void ClearChangeFlags()
		{
			foreach (AbstractAttribute attribute in this.Attributes) 
			{ 
				attribute.ClearChangeFlag() ;
			}
		}
  
        /// <summary>
        /// For example, a record loaded with record_id 12 is not new, while one built with the
        /// constructor alone has id -1 or lower and is new.
        /// </summary>
        public virtual bool IsNew { get { return (ID <= 0)||(IDAttribute.IsNull); } } 

        public IntegerAttribute IDAttribute { get { return id; } }
        public IntegerAttribute PersonIdAttribute { get { return personId; } }
        /// <summary>
        /// Reading this property rewrites the stored value to midnight of its day, so 14:30 becomes
        /// 00:00. StartDate, CompareTo and the collection's lookups all read through here.
        /// </summary>
        public DateAttribute StartDateAttribute 
        { 
            get 
            { 
                SetStartDate(startDate);
                return startDate; 
            } 
        }

        /// <summary>
        /// Reading this property rewrites the end value to its day's midnight plus MINUTES_INDAY
        /// minus one minute, so any time on the end day lands at the same late point.
        /// </summary>
        public DateAttribute EndDateAttribute 
        {
            get 
            {
                SetEndDate(endDate);
                return endDate;
            }
        }


        public int ID {get {return id.Value;} }
        public int PersonId { get {return personId.Value; } set {personId.Value = value; } }
        public DateTime StartDate { get {return StartDateAttribute.Value; }}
        public DateTime EndDate { get {return EndDateAttribute.Value; } }

        public AttributesCollection Attributes {get {return attributes; }}

        public static string[] GetFieldNames()
        {
            return new string [] {"RecordId", "PersonId", "StartDate", "EndDate"};
        }
        
        public virtual object[] FieldValues()
        {
            // The values line up with GetFieldNames by position, but the two dates are passed as
            // attribute objects rather than DateTime values.
            return new object [] {ID, PersonId, StartDateAttribute, EndDateAttribute};
        }
  
        #region IComparable Members

        /// <summary>
        /// obj must be a PersonalDatedRecord. The as-cast turns anything else into null, and the
        /// next line then throws NullReferenceException.
        /// </summary>
        public int CompareTo(object obj)
        {
            PersonalDatedRecord record = obj as PersonalDatedRecord;
            if (this.StartDate < record.StartDate)
                return -1;
            else if (this.StartDate > record.StartDate)
                return 1;

            // start dates are the same
            if (this.Duration < record.Duration)
                return -1;
            else if (this.Duration > record.Duration)
                return 1;

            return 0;
        }

        /// <summary>
        /// An empty end date counts as Cache.DBMaxDate, so an open-ended record has a longer
        /// duration and sorts after a closed one with the same start.
        /// </summary>
        public TimeSpan Duration
        {
            get
            {
                return GetEndDate(this.EndDateAttribute).Subtract(this.StartDate);
            }
        }
		#endregion

        public void SetReadOnly(bool readOnly)
        {
            foreach (AbstractAttribute attribute in this.attributes)
            {
                attribute.ReadOnly = readOnly;
            }
        }

        /// <summary>
        /// Copies only the two dates and whether they are null; the id and person id stay as they
        /// are. When a source date is null, the old value is kept but flagged null.
        /// </summary>
        public virtual void ApplyChanges(PersonalDatedRecord detail)
        {
            if (!detail.startDate.IsNull)
            {
                this.startDate.Value = detail.startDate.Value;
            }
            this.startDate.IsNull = detail.startDate.IsNull;

            if (!detail.endDate.IsNull)
            {
                this.endDate.Value = detail.endDate.Value;
            }
            this.endDate.IsNull = detail.endDate.IsNull;
        }

        /// <summary>
        /// Keeps the attribute's change state. If the attribute was unchanged before the time is
        /// truncated, the flag raised by the assignment is cleared, so normalising alone does not
        /// count as an edit.
        /// </summary>
        public static void SetStartDate(DateAttribute startDate)
        {
            if (!startDate.IsNull)
            {
                bool changed = startDate.Changed();
                startDate.Value = startDate.Value.Date;

                if (!changed)
                {
                    startDate.ClearChangeFlag();
                }
            }
        }

        public static void SetEndDate(DateAttribute endDate)
        {
            if (!endDate.IsNull)
            {
                bool changed = endDate.Changed();
                endDate.Value = endDate.Value.Date.AddMinutes(DataDefinition.MINUTES_INDAY - 1);

                if (!changed)
                {
                    endDate.ClearChangeFlag();
                }
            }

        }

        /// <summary>
        /// A null start reads as Cache.DBMinDate, so open starts compare earliest. Unlike
        /// SetStartDate, this leaves the attribute untouched.
        /// </summary>
        public static DateTime GetStartDate(DateAttribute startDate)
        {
            if (!startDate.IsNull)
            {
                return startDate.Value.Date;
            }
            return Cache.DBMinDate;
        }

        /// <summary>
        /// A null end reads as Cache.DBMaxDate. Unlike SetEndDate, this leaves the attribute
        /// untouched.
        /// </summary>
        public static DateTime GetEndDate(DateAttribute endDate)
        {
            if (!endDate.IsNull)
            {
                return endDate.Value.Date.AddMinutes(DataDefinition.MINUTES_INDAY - 1);
            }
            return Cache.DBMaxDate;
        }
    }
}
