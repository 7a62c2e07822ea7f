/*
 * Holds one early-years attendance pattern: a start date, an end date and a provision type for
 * each day of the week. Each value sits in an attribute object that tracks its own value and
 * change flag. The attributes are created first, and the row constructor then binds database
 * columns into them. Status records whether the pattern is new, updated or deleted, separately
 * from attribute edits, and Changed combines the two. Valid runs the attribute rules, including
 * the end-date check, into ValidationErrors, and GenerateAttendancePatternXML writes the pattern
 * as one row whose value order must match GetSaveXMLColumnNames.
 */
using System;
using System.Data;

namespace SYMETRO.Entities
{
    public class StudentEarlyYearsAttPattern
    {
        /// <summary>
        /// Row state sent as the last value of the save XML. Unchanged is -1, which keeps it apart
        /// from the three other states, 1 to 3.
        /// </summary>
        public enum AttendancePatternEnum
        {
            Unchanged = -1,
            New = 1,
            Updated = 2,
            Deleted = 3
        }

        /// <summary>
        /// Text set on the end date attribute when validEndDate fails.
        /// </summary>
        private const string END_DATE_ERR_MESSAGE = "End Date must be on or after the Start Date.";
        private IntegerAttribute m_PatternId;
        private BoolAttribute m_Active;
        private IntegerAttribute m_SchoolHistoryId;
        private DateAttribute m_StartDate;
        private DateAttribute m_EndDate;
        private EntityAttribute m_SundayProvisionType;
        private EntityAttribute m_MondayProvisionType;
        private EntityAttribute m_TuesdayProvisionType;
        private EntityAttribute m_WednesdayProvisionType;
        private EntityAttribute m_ThursdayProvisionType;
        private EntityAttribute m_FridayProvisionType;
        private EntityAttribute m_SaturdayProvisionType;
        /// <summary>
        /// Kept apart from the attributes' change flags. A pattern marked New or Deleted therefore
        /// counts as changed even when no value was edited.
        /// </summary>
        private AttendancePatternEnum m_Status;
        /// <summary>
        /// Filled by Valid, which clears it first so that errors do not pile up across calls.
        /// </summary>
        public ValidationErrors ValidationErrors = new ValidationErrors();

        public StudentEarlyYearsAttPattern(InformationDomainEnum informationDomainEnum)
        {
            createAttributes(informationDomainEnum);
        }

        /// <summary>
        /// The chained constructor builds the attributes before populate runs, so every
        /// BindAttribute call has a target.
        /// </summary>
        public StudentEarlyYearsAttPattern(DataRow dataRow, InformationDomainEnum informationDomainEnum): this(informationDomainEnum)
        {
            populate(dataRow);
        }

        /// <summary>
        /// No setter here. The collection gives a pattern with no id a temporary one through
        /// PatternIdAttribute.
        /// </summary>
        public int PatternId
        {
            get { return m_PatternId.Value; }
        }

        public bool Active
        {
            get { return m_Active.Value; }
            set { m_Active.Value = value; }
        }

        public int SchoolHistoryId
        {
            get { return m_SchoolHistoryId.Value; }
            set { m_SchoolHistoryId.Value = value; }
        }

        public DateTime StartDate
        {
            get { return m_StartDate.Value; }
            set { m_StartDate.Value = value; }
        }

        public DateTime EndDate
        {
            get { return m_EndDate.Value; }
            set { m_EndDate.Value = value; }
        }

        public EntityAttribute SundayProvisionTypeAttribute
        {
            get { return m_SundayProvisionType; }
        }

        public AttendancePatternEnum Status
        {
            get { return m_Status; }
            set { m_Status = value; }
        }

        public bool ReadOnly { get; set; }

        public IntegerAttribute PatternIdAttribute
        {
            get { return m_PatternId; }
        }

        public BoolAttribute ActiveAttribute
        {
            get { return m_Active; }
        }

        public IntegerAttribute SchoolHistoryIdAttribute
        {
            get { return m_SchoolHistoryId; }
        }

        public DateAttribute StartDateAttribute
        {
            get { return m_StartDate; }
        }

        public DateAttribute EndDateAttribute
        {
            get { return m_EndDate; }
        }

        public EntityAttribute MondayProvisionTypeAttribute
        {
            get { return m_MondayProvisionType; }
        }

        public EntityAttribute TuesdayProvisionTypeAttribute
        {
            get { return m_TuesdayProvisionType; }
        }

        public EntityAttribute WednesdayProvisionTypeAttribute
        {
            get { return m_WednesdayProvisionType; }
        }

        public EntityAttribute ThursdayProvisionTypeAttribute
        {
            get { return m_ThursdayProvisionType; }
        }

        public EntityAttribute FridayProvisionTypeAttribute
        {
            get { return m_FridayProvisionType; }
        }

        public EntityAttribute SaturdayProvisionTypeAttribute
        {
            get { return m_SaturdayProvisionType; }
        }

        /// <summary>
        /// The id, flag and date fields use the given domain, but all seven day fields use
        /// StudentProviderRefData and take their choices from
        /// NurseryCareProvisionCache.GetProvisionTypes. Both dates are bounded by Cache.DBMinDate
        /// and Cache.DBMaxDate.
        /// </summary>
        private void createAttributes(InformationDomainEnum informationDomainEnum)
        {
            m_PatternId = new IntegerAttribute(informationDomainEnum);
            m_Active = new BoolAttribute(informationDomainEnum);
            m_SchoolHistoryId = new IntegerAttribute(informationDomainEnum);
            m_StartDate = new DateAttribute(Cache.DBMinDate, Cache.DBMaxDate, informationDomainEnum);
            m_EndDate = new DateAttribute(Cache.DBMinDate, Cache.DBMaxDate, informationDomainEnum);
            m_SundayProvisionType = new EntityAttribute(InformationDomainEnum.StudentProvisionRefData, new AbstractCollectionReference(NurseryCareProvisionCache.GetProvisionTypes));
            m_MondayProvisionType = new EntityAttribute(InformationDomainEnum.StudentProvisionRefData, new AbstractCollectionReference(NurseryCareProvisionCache.GetProvisionTypes));
            m_TuesdayProvisionType = new EntityAttribute(InformationDomainEnum.StudentProvisionRefData, new AbstractCollectionReference(NurseryCareProvisionCache.GetProvisionTypes));
            m_WednesdayProvisionType = new EntityAttribute(InformationDomainEnum.StudentProvisionRefData, new AbstractCollectionReference(NurseryCareProvisionCache.GetProvisionTypes));
            m_ThursdayProvisionType = new EntityAttribute(InformationDomainEnum.StudentProvisionRefData, new AbstractCollectionReference(NurseryCareProvisionCache.GetProvisionTypes));
            m_FridayProvisionType = new EntityAttribute(InformationDomainEnum.StudentProvisionRefData, new AbstractCollectionReference(NurseryCareProvisionCache.GetProvisionTypes));
            m_SaturdayProvisionType = new EntityAttribute(InformationDomainEnum.StudentProvisionRefData, new AbstractCollectionReference(NurseryCareProvisionCache.GetProvisionTypes));
            m_StartDate.Description = "Start Date";
            m_EndDate.Description = "End Date";
            m_SundayProvisionType.Description = "Sunday Provision Type";
            m_MondayProvisionType.Description = "Monday Provision Type";
            m_TuesdayProvisionType.Description = "Tuesday Provision Type";
            m_WednesdayProvisionType.Description = "Wednesday Provision Type";
            m_ThursdayProvisionType.Description = "Thursday Provision Type";
            m_FridayProvisionType.Description = "Friday Provision Type";
            m_SaturdayProvisionType.Description = "Saturday Provision Type";
            Status = AttendancePatternEnum.Unchanged;
            ReadOnly = false;
            // Clears flags after the defaults above are set, so those values do not count as
            // edits.
            ClearChangeFlags();
            // Adds validEndDate to any delegate the attribute already has rather than replacing
            // it, so existing checks still run.
            m_EndDate.ValidationDelegate = m_EndDate.ValidationDelegate + new Valid(validEndDate);
            makeFieldMandatory();
        }

        private void makeFieldMandatory()
        {
            // Only the start date is required. A null end date is allowed, and validEndDate skips
            // it.
            m_StartDate.Required = true;
        }

        /// <summary>
        /// Fails only when an end date is set and falls before the start date, and it then puts the
        /// message on the end date attribute. The same day passes. For example, start 5 March with
        /// end 4 March fails, while end 5 March passes.
        /// </summary>
        private bool validEndDate()
        {
            bool validEndDate = true;

            if (!m_EndDate.IsNull)
            {
                if (m_EndDate.Value < m_StartDate.Value)
                {
                    m_EndDate.ValidationFailureDescription = END_DATE_ERR_MESSAGE;
                    validEndDate = false;
                }
            }

            return validEndDate;
        }

        public void ClearChangeFlags()
        {
            AbstractAttribute.ClearChangeFlags(this);
        }

        /// <summary>
        /// The list is cleared before AbstractAttribute.Valid runs over this object, so it holds
        /// only this run's errors.
        /// </summary>
        public bool Valid()
        {
            ValidationErrors.Clear();
            return AbstractAttribute.Valid(this, ValidationErrors);
        }

        private void populate(DataRow row)
        {
            SqlBinding.BindAttribute(row, "pattern_id", m_PatternId);
            SqlBinding.BindAttribute(row, "school_history_id", m_SchoolHistoryId);
            SqlBinding.BindAttribute(row, "start_date", m_StartDate);
            SqlBinding.BindAttribute(row, "end_date", m_EndDate);
            SqlBinding.BindAttribute(row, "sunday_provision_type_id", m_SundayProvisionType);
            SqlBinding.BindAttribute(row, "monday_provision_type_id", m_MondayProvisionType);
            SqlBinding.BindAttribute(row, "tuesday_provision_type_id", m_TuesdayProvisionType);
            SqlBinding.BindAttribute(row, "wednesday_provision_type_id", m_WednesdayProvisionType);
            SqlBinding.BindAttribute(row, "thursday_provision_type_id", m_ThursdayProvisionType);
            SqlBinding.BindAttribute(row, "friday_provision_type_id", m_FridayProvisionType);
            SqlBinding.BindAttribute(row, "saturday_provision_type_id", m_SaturdayProvisionType);
        }

        /// <summary>
        /// Any Status other than Unchanged is enough to return true. Otherwise the result comes
        /// from the attributes' own change flags.
        /// </summary>
        public bool Changed()
        {
            var retValue = false;

            if (m_Status != AttendancePatternEnum.Unchanged)
            {
                retValue = true;
            }

            return retValue || AbstractAttribute.Changed(this);
        }

        /// <summary>
        /// Restores attribute values only. Status is left as it is, so a pattern marked Deleted
        /// still reports Changed afterwards.
        /// </summary>
        public void UndoChanges()
        {
            AbstractAttribute.UndoChanges(this);
        }

        /// <summary>
        /// Fills twelve values. The attribute objects are passed rather than their plain values,
        /// and Sunday comes last after Saturday to match the column list. Status is cast to int, so
        /// Updated becomes 2.
        /// </summary>
        public void GenerateAttendancePatternXML(DatabaseXMLParameter xmlParameter) 
        {
            object[] parameters = new object[12];
            parameters[0] = this.PatternIdAttribute;
            parameters[1] = this.SchoolHistoryIdAttribute;
            parameters[2] = this.StartDateAttribute;
            parameters[3] = this.EndDateAttribute;
            parameters[4] = this.MondayProvisionTypeAttribute;
            parameters[5] = this.TuesdayProvisionTypeAttribute;
            parameters[6] = this.WednesdayProvisionTypeAttribute;
            parameters[7] = this.ThursdayProvisionTypeAttribute;
            parameters[8] = this.FridayProvisionTypeAttribute;
            parameters[9] = this.SaturdayProvisionTypeAttribute;
            parameters[10] = this.SundayProvisionTypeAttribute;
            parameters[11] = (int)this.Status;
            xmlParameter.AppendData(parameters);
        }

        /// <summary>
        /// Column names for the save XML, in the same order GenerateAttendancePatternXML fills its
        /// array. A change to one needs the same change in the other.
        /// </summary>
        public static string[] GetSaveXMLColumnNames()
        {
            return new string[]
            {
                "pattern_id", "school_history_id", "start_date", "end_date", "monday_provision_type_id", 
                "tuesday_provision_type_id", "wednesday_provision_type_id", "thursday_provision_type_id", "friday_provision_type_id",
                "saturday_provision_type_id", "sunday_provision_type_id", "status"
            };
        }
    }
}
