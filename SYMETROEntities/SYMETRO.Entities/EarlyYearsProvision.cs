/*
 * Holds one early-years provision record as a set of attribute objects: id, code, description,
 * active flag, a provision-type reference, a start/end date range and a start/end time pair. The
 * constructor creates the attributes, marks the required ones and attaches the validators.
 * populate fills them from a DataRow and then splits each TimeSpan into hour and minute strings.
 * The validators only check those strings. UpdateStartAndEndTimeAttribute copies them back into
 * StartTime and EndTime. Valid, Changed, UndoChanges and ClearChangeFlags pass the whole entity to
 * AbstractAttribute's static helpers.
 */
using System;
using System.Data;

namespace SYMETRO.Entities
{
    public class EarlyYearsProvision : IIDCodeDescriptionEntity, IIDEntity
    {
        private const string END_DATE_ERR_MESSAGE = "End date must be after the start date.";
        private const string END_TIME_ERR_MESSAGE = "End time must be after the start time.";

        /// <summary>
        /// Valid() clears this list before each run, so it only ever holds the errors found by the
        /// most recent call.
        /// </summary>
        public ValidationErrors ValidationErrors = new ValidationErrors();

        IntegerAttribute id;
        public IntegerAttribute IDAttribute
        {
            get { return this.id; }
        }

        StringAttribute code;
        public StringAttribute CodeAttribute
        {
            get { return this.code; }
        }

        StringAttribute description;
        public StringAttribute DescriptionAttribute
        {
            get { return this.description; }   
        }

        BoolAttribute active;
        public BoolAttribute ActiveAttribute
        {
            get { return this.active; }
        }

        /// <summary>
        /// Its allowed values come from NurseryCareProvisionCache.GetProvisionTypes, which returns
        /// null until NurseryCareProvisionCache.Populate has run.
        /// </summary>
        EntityAttribute provisionTypes;
        public EntityAttribute ProvisionTypesAttribute
        {
            get { return this.provisionTypes; }
        }

        DateAttribute startDate;
        public DateAttribute StartDateAttribute
        {
            get { return this.startDate; }
        }

        DateAttribute endDate;
        public DateAttribute EndDateAttribute
        {
            get { return this.endDate; }
        }

        TimeAttribute startTime;
        public TimeAttribute StartTimeAttribute
        {
            get { return this.startTime; }
        }

        TimeAttribute endTime;
        public TimeAttribute EndTimeAttribute
        {
            get { return this.endTime; }
        }
        
        /// <summary>
        /// These four strings are the editable form of startTime and endTime. They are filled from
        /// the TimeSpans only in populate and copied back only by UpdateStartAndEndTimeAttribute,
        /// so the two forms can differ in between.
        /// </summary>
        StringAttribute startTimeHour;
        public StringAttribute StartTimeHourAttribute
        {
            get { return this.startTimeHour; }
        }

        StringAttribute startTimeMinute;
        public StringAttribute StartTimeMinuteAttribute
        {
            get { return this.startTimeMinute; }
        }

        StringAttribute endTimeHour;
        public StringAttribute EndTimeHourAttribute
        {
            get { return this.endTimeHour; }
        }

        StringAttribute endTimeMinute;
        public StringAttribute EndTimeMinuteAttribute
        {
            get { return this.endTimeMinute; }
        }

        public EarlyYearsProvision(InformationDomainEnum informationDomainEnum)
        {
            createAttributes(informationDomainEnum);
        }

        /// <summary>
        /// Chaining to the first constructor creates every attribute before populate binds into it;
        /// populate would otherwise write through null fields.
        /// </summary>
        public EarlyYearsProvision(DataRow dataRow, InformationDomainEnum informationDomainEnum)
            : this(informationDomainEnum)
        {
            populate(dataRow);
        }

        private void createAttributes(InformationDomainEnum informationDomainEnum)
        {
            this.id = new IntegerAttribute(informationDomainEnum);
            this.code = new StringAttribute(0, 100, informationDomainEnum);
            this.description = new StringAttribute(0, 50, informationDomainEnum);
            this.active = new BoolAttribute(informationDomainEnum);
            this.provisionTypes = new EntityAttribute(informationDomainEnum, new AbstractCollectionReference(NurseryCareProvisionCache.GetProvisionTypes), false);
            // Both dates are limited to the database date range held in Cache.DBMinDate and
            // Cache.DBMaxDate.
            this.startDate = new DateAttribute(Cache.DBMinDate, Cache.DBMaxDate, informationDomainEnum);
            this.endDate = new DateAttribute(Cache.DBMinDate, Cache.DBMaxDate, informationDomainEnum);
            // Times run from 00:00 to 24:00. The four time attributes and the four hour/minute
            // strings use InformationDomainEnum.NULL instead of the domain passed in.
            this.startTime = new TimeAttribute(new TimeSpan(0, 0, 0), new TimeSpan(24, 0, 0), InformationDomainEnum.NULL);
            this.endTime = new TimeAttribute(new TimeSpan(0, 0, 0), new TimeSpan(24, 0, 0), InformationDomainEnum.NULL);
            this.startTimeHour = new StringAttribute(InformationDomainEnum.NULL);
            this.startTimeMinute = new StringAttribute(InformationDomainEnum.NULL);
            this.endTimeHour = new StringAttribute(InformationDomainEnum.NULL);
            this.endTimeMinute = new StringAttribute(InformationDomainEnum.NULL);
            // This must come after the attributes are created because it sets Required on them.
            makeFieldMandatory();
            ProvisionTypesAttribute.ValidValuesDelegate = new AbstractCollectionReference(NurseryCareProvisionCache.GetProvisionTypes);
            // The end date check is added with += so any delegate already on endDate is kept; the
            // four time fields below are assigned with = instead.
            endDate.ValidationDelegate += new Valid(validEndDate);
            // All four hour/minute attributes share one check that reads all four values.
            // Validating any one of them can therefore set failure messages on the other three.
            endTimeHour.ValidationDelegate = new Valid(ValidateStartEndTime);
            endTimeMinute.ValidationDelegate = new Valid(ValidateStartEndTime);
            startTimeHour.ValidationDelegate = new Valid(ValidateStartEndTime);
            startTimeMinute.ValidationDelegate = new Valid(ValidateStartEndTime);

        }

        private void populate(DataRow row)
        {
            SqlBinding.BindAttribute(row, "provision_id", id);
            // Code is bound from the same provision_id column as ID; the active flag is not read
            // from the row and keeps its default.
            SqlBinding.BindAttribute(row, "provision_id", code);
            SqlBinding.BindAttribute(row, "description", description);
            SqlBinding.BindAttribute(row, "provision_type_id", provisionTypes);
            SqlBinding.BindAttribute(row, "start_date", startDate);
            SqlBinding.BindAttribute(row, "end_date", endDate);
            SqlBinding.BindAttribute(row, "start_time", startTime);
            SqlBinding.BindAttribute(row, "end_time", endTime);
            // int.ToString gives no leading zero: a start time of 08:05 becomes hour "8" and
            // minute "5".
            startTimeHour.Value = startTime.Value.Hours.ToString();
            startTimeMinute.Value = startTime.Value.Minutes.ToString();
            endTimeHour.Value = endTime.Value.Hours.ToString();
            endTimeMinute.Value = endTime.Value.Minutes.ToString();
        }

        /// <summary>
        /// The end date is left optional, so a provision can be open-ended; validEndDate passes
        /// whenever the end date is null.
        /// </summary>
        private void makeFieldMandatory()
        {
            this.provisionTypes.Required = true;
            this.description.Required = true;
            this.startDate.Required = true;
            this.startTimeHour.Required = true;
            this.startTimeMinute.Required = true;
            this.endTimeHour.Required = true;
            this.endTimeMinute.Required = true;
        }

        /// <summary>
        /// The description is used as the display text.
        /// </summary>
        public override string ToString()
        {
            return this.description.Value;
        }

        #region properties

        public int ID
        {
            get { return id.Value; }
            set { id.Value = value; }
        }

        public string Code
        {
            get { return code.Value; }
            set { code.Value = value; }
        }

        public string Description
        {
            get { return description.Value; }
            set { description.Value = value; }
        }

        public bool Active
        {
            get { return active.Value; }
            set { active.Value = value; }
        }

        public DateTime StartDate
        {
            get { return startDate.Value; }
            set { startDate.Value = value; }
        }

        public DateTime EndDate
        {
            get { return endDate.Value; }
            set { endDate.Value = value; }
        }

        public TimeSpan StartTime
        {
            get { return startTime.Value; }
            set { startTime.Value = value; }
        }

        public TimeSpan EndTime
        {
            get { return endTime.Value; }
            set { endTime.Value = value; }
        }

        public string StartTimeHour
        {
            get { return startTimeHour.Value; }
            set { startTimeHour.Value = value; }
        }

        public string StartTimeMinute
        {
            get { return startTimeMinute.Value; }
            set { startTimeMinute.Value = value; }
        }

        public string EndTimeHour
        {
            get { return endTimeHour.Value; }
            set { endTimeHour.Value = value; }
        }

        public string EndTimeMinute
        {
            get { return endTimeMinute.Value; }
            set { endTimeMinute.Value = value; }
        }

        /// <summary>
        /// A null or empty part counts as 0, so hour "9" with a blank minute gives 09:00. int.Parse
        /// throws on non-numeric text, so ValidateStartEndTime should pass before this is called.
        /// </summary>
        public void UpdateStartAndEndTimeAttribute()
        {

            int startHour = 0;
            int startMin = 0;
            if (!startTimeHour.IsNull && startTimeHour.Value != "")
                startHour= int.Parse(startTimeHour.Value);
            if (!startTimeMinute.IsNull && startTimeMinute.Value != "")
                startMin = int.Parse(startTimeMinute.Value);
            TimeSpan stimespan = new TimeSpan(startHour, startMin, 0);
            this.StartTime = stimespan;


            int endHour = 0;
            int endMin = 0;
            if (!endTimeHour.IsNull && endTimeHour.Value != "")
                endHour = int.Parse(endTimeHour.Value);
            if (!endTimeMinute.IsNull && endTimeMinute.Value != "")
                endMin = int.Parse(endTimeMinute.Value);
            TimeSpan etimespan = new TimeSpan(endHour, endMin, 0);
            this.EndTime = etimespan;
        }


        #endregion

        #region validationMethods

        /// <summary>
        /// Passes when the end date is null or on or after the start date; an end date equal to the
        /// start date is accepted. A failure is reported on endDate only.
        /// </summary>
        bool validEndDate()
        {
            bool valid = true;

            if (!endDate.IsNull && endDate.Value < startDate.Value)
            {
                endDate.ValidationFailureDescription = END_DATE_ERR_MESSAGE;
                valid = false;
            }

            return valid;
        }

        /// <summary>
        /// Runs in three stages (parse, range, order), and each stage returns false before the next
        /// when any field fails. For example, hour "25" with minute "x" reports only the format
        /// error on the minute field.
        /// </summary>
        private bool ValidateStartEndTime()
        {
            bool parseFail = false;
            int startHours;
            // A blank field is read as "0", so blanks pass the parse and range stages; they are
            // caught only by the Required flag.
            bool bSHourResult = int.TryParse(startTimeHour.Value == "" ? "0" : startTimeHour.Value, out startHours);
            if (bSHourResult == false)
            {
                startTimeHour.ValidationFailureDescription = "Enter time in correct format";
                parseFail = true;
            }
            int startMinute;
            bool bSMinuteResult = int.TryParse(startTimeMinute.Value == "" ? "0" : startTimeMinute.Value, out startMinute);
            if (bSMinuteResult == false)
            {
                startTimeMinute.ValidationFailureDescription = "Enter time in correct format";
                parseFail = true;
            }
            int endHours;
            bool bEHourResult = int.TryParse(endTimeHour.Value == "" ? "0" : endTimeHour.Value, out endHours);
            if (bEHourResult == false)
            {
                endTimeHour.ValidationFailureDescription = "Enter time in correct format";
                parseFail = true;
            }
            int endMinute;
            bool bEMinuteResult = int.TryParse(endTimeMinute.Value == "" ? "0" : endTimeMinute.Value, out endMinute);
            if (bEMinuteResult == false)
            {
                endTimeMinute.ValidationFailureDescription = "Enter time in correct format";
                parseFail = true;
            }

            if(parseFail)
                return false;

            bool fail=false;

            // Hours must be 0–23 and minutes 0–59; every field out of range gets its own message
            // before the method returns.
            if (!(0 <= startHours && 23 >= startHours))
            {
                startTimeHour.ValidationFailureDescription = "Hours should be between 0 to 23";
                fail=true;
            }
            if (!(0 <= startMinute && 59 >= startMinute))
            {
                startTimeMinute.ValidationFailureDescription = "Minutes should be between 0 to 59";
                fail=true;
            }
            if (!(0 <= endHours && 23 >= endHours))
            {
                endTimeHour.ValidationFailureDescription = "Hours should be between 0 to 23";
                fail=true;
            }
            if (!(0 <= endMinute && 59 >= endMinute))
            {
                endTimeMinute.ValidationFailureDescription = "Minutes should be between 0 to 59";
                fail = true;
            }
            if (fail)
                return false;
            // These are built only after the range checks, so the TimeSpan arguments are within a
            // single day.
            TimeSpan starttime = new TimeSpan(startHours, startMinute, 0);
            TimeSpan endtime = new TimeSpan(endHours, endMinute, 0);
            // The order check runs only when all four parts are filled in, so a blank part that
            // was read as 0 never raises it. Start 10:30 with end 09:15 fails and all four fields
            // get the same message; equal times pass.
            if (startTimeHour.Value != "" && startTimeMinute.Value != "" && endTimeHour.Value != "" && endTimeMinute.Value != "" && starttime > endtime)
            {
                string message = "Start Time cannot be greater than End Time.";
                startTimeHour.ValidationFailureDescription = message;
                startTimeMinute.ValidationFailureDescription = message;
                endTimeHour.ValidationFailureDescription = message;
                endTimeMinute.ValidationFailureDescription = message;
                return false;
            }

            return true;
        }

        #endregion

        #region CSLA  Framework  emulation for Boolean Attribute

        /// <summary>
        /// Clears the new and change flags in the collection and all of the contained encapsulation classes.
        /// </summary>
        public virtual void ClearChangeFlags()
        {
            AbstractAttribute.ClearChangeFlags(this);
        }

        public bool Valid()
        {
            // Clearing first stops errors from an earlier run from being reported again.
            ValidationErrors.Clear();
            return AbstractAttribute.Valid(this, ValidationErrors);
        }
        public bool Changed()
        {
            return AbstractAttribute.Changed(this);
        }
        public void UndoChanges()
        {
            AbstractAttribute.UndoChanges(this);
        }
        #endregion
    }
}
