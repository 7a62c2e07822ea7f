/*
 * Models one alternative provision placement as a set of attribute objects that carry value, null
 * state, change tracking and validation. Both constructors run createAttributes, which builds the
 * plain attributes, sets Status to Unchanged, clears change flags, attaches the end date,
 * companies number, postcode and sessions validators, and makes the start date required. The
 * DataRow constructor then binds table columns into those attributes. Valid, Changed,
 * ClearChangeFlags and UndoChanges hand this whole object to AbstractAttribute helpers. For
 * saving, GenerateAttendancePatternXML appends fifteen values whose order must match
 * GetSaveXMLColumnNames, and DeepCopyApPlacement builds a copy with its own attribute objects.
 */
using System;
using System.Data;
using System.Text.RegularExpressions;

namespace SYMETRO.Entities
{
    public class StudentAlternativeProvisionPlacement
    {

        #region Enumeration

        /// <summary>
        /// Row state sent with each placement on save. GenerateAttendancePatternXML casts it to
        /// int, so Unchanged goes out as -1, New as 1, Updated as 2 and Deleted as 3. These numbers
        /// differ from the exceptional teaching arrangement status, where Updated is 0.
        /// </summary>
        public enum APPlacementEnum
        {
            Unchanged = -1,
            New = 1,
            Updated = 2,
            Deleted = 3
        }
        #endregion

        #region private attributes

        /// <summary>
        /// These messages go into an attribute's ValidationFailureDescription when its validator
        /// returns false. The postcode check also uses the companies message.
        /// </summary>
        private const string END_DATE_ERR_MESSAGE = "End Date must be on or after the Start Date.";
        private const string SESSION_ERR_MESSAGE = "Session must be between 1-9.";
        private const string COMPANIES_ERR_MESSAGE = "Value must be alphanumeric with no special characters";
        private AttributesCollection attributes;
        private IntegerAttribute m_AlternativeProvisionPlacement_ID;
        private IntegerAttribute m_PersonId;
        private DateAttribute StartDate;
        private DateAttribute EndDate;
        private IntegerAttribute m_APSetting;
        /// <summary>
        /// createAttributes replaces the initializers on this field and on the other string fields
        /// below. The new attributes use the same bounds but take the constructor's information
        /// domain.
        /// </summary>
        private StringAttribute m_APURN = new StringAttribute(0, 6, InformationDomainEnum.Default);
        private StringAttribute m_APUKPRN = new StringAttribute(0, 8, InformationDomainEnum.Default);
        private StringAttribute m_APReason;
        private IntegerAttribute m_APAssociation;
        private StringAttribute m_APAttendance;
        private IntegerAttribute m_APSessions;
        private StringAttribute m_Notes;
        /// <summary>
        /// Changed tests this apart from the attribute helpers. A New, Updated or Deleted status
        /// therefore counts as a change even when no attribute value differs.
        /// </summary>
        private APPlacementEnum m_Status;
        private StringAttribute m_Appostcode = new StringAttribute(0, 8, InformationDomainEnum.Default);
        private StringAttribute m_CompaniesHouseNo = new StringAttribute(0, 8, InformationDomainEnum.Default);
        private StringAttribute m_Description = new StringAttribute(0, 100, InformationDomainEnum.Default);

        #endregion

        #region public attributes 

        /// <summary>
        /// Lookup-backed attributes whose choices come from StudentCache. populate binds
        /// ap_setting, ap_association and ap_reason into these three. It does not bind them into
        /// m_APSetting, m_APAssociation or m_APReason, which back the APSetting and APReason
        /// properties.
        /// </summary>
        public EntityAttribute APAssociationAttribute = new EntityAttribute(InformationDomainEnum.Student, new AbstractCollectionReference(StudentCache.GetAPPlacementsAssociation));
        public EntityAttribute APSettingAttribute = new EntityAttribute(InformationDomainEnum.Student, new AbstractCollectionReference(StudentCache.GetAPPlacementsSetting));
        public EntityAttribute APReasonAttribute = new EntityAttribute(InformationDomainEnum.Student, new AbstractCollectionReference(StudentCache.GetAPPlacementsReason));
        /// <summary>
        /// Backs the ap_attendance column, which populate binds here. On save, its Value.Code is
        /// written, or null when the attribute is null.
        /// </summary>
        private EntityAttribute m_APPartFullTimeAttribute = new EntityAttribute(InformationDomainEnum.Default, new AbstractCollectionReference(PartFullTimeCollection.GetValues));        

        /// <summary>
        /// Filled by Valid, which clears it at the start of each call.
        /// </summary>
        public ValidationErrors ValidationErrors = new ValidationErrors();

        #endregion
        #region public methods

        public StudentAlternativeProvisionPlacement(InformationDomainEnum informationDomainEnum)
        {
            createAttributes(informationDomainEnum);
        }
        /// <summary>
        /// Chains to the other constructor so that every attribute exists, validators are attached
        /// and change flags are cleared before populate binds the row into them.
        /// </summary>
        public StudentAlternativeProvisionPlacement(System.Data.DataRow dataRow, InformationDomainEnum informationDomainEnum)
            : this(informationDomainEnum)
        {
            populate(dataRow);
        }
        public EntityAttribute APPartFullTimeAttribute
        {
            get { return m_APPartFullTimeAttribute; }
        }
        public IntegerAttribute AlternativeProvisionPlacement_ID
        {
            get { return m_AlternativeProvisionPlacement_ID; }
        }
        public int PersonId
        {
            get { return m_PersonId.Value; }
            set { m_PersonId.Value = value; }
        }
        public DateTime Start_Date
        {
            get { return StartDate.Value; }
            set { StartDate.Value = value; }
        }
        public DateTime End_Date
        {
            get { return EndDate.Value; }
            set { EndDate.Value = value; }
        }
        public int APSetting
        {
            get { return m_APSetting.Value; }
            set { m_APSetting.Value = value; }
        }
        public string APURN
        {
            get { return m_APURN.Value; }
            set { m_APURN.Value = value; }
        }
        public string APUKPRN
        {
            get { return m_APUKPRN.Value; }
            set { m_APUKPRN.Value = value; }
        }
        public string APReason
        {
            get { return m_APReason.Value; }
            set { m_APReason.Value = value; }
        }
        public string APAttendance
        {
            get { return m_APAttendance.Value; }
            set { m_APAttendance.Value = value; }
        }
        public int APSessions
        {
            get { return m_APSessions.Value; }
            set { m_APSessions.Value = value; }
        }
        public string APNotes
        {
            get { return m_Notes.Value; }
            set { m_Notes.Value = value; }
        }
        public APPlacementEnum Status
        {
            get { return m_Status; }
            set { m_Status = value; }
        }
        public bool ReadOnly { get; set; }

        public IntegerAttribute AlternativeProvisionPlacementAttribute
        {
            get
            {
                return m_AlternativeProvisionPlacement_ID;
            }
        }

        public IntegerAttribute PersonIdAttribute
        {
            get
            {
                return m_PersonId;
            }
        }

        public DateAttribute StartDateAttribute
        {
            get
            {
                return StartDate;
            }
        }

        public DateAttribute EndDateAttribute
        {
            get
            {
                return EndDate;
            }
        }

        public StringAttribute APURNAttribute
        {
            get
            {
                return m_APURN;
            }
        }

        public StringAttribute APUKPRNAttribute
        {
            get
            {
                return m_APUKPRN;
            }
        }

        public StringAttribute APAttendanceAttribute
        {
            get
            {
                return m_APAttendance;
            }
        }

        public IntegerAttribute APSessionsAttribute
        {
            get
            {
                return m_APSessions;
            }
        }

        public StringAttribute NotesAttribute
        {
            get
            {
                return m_Notes;
            }
        }

        public StringAttribute APPostcodeAttribute
        {
            get
            {
                return m_Appostcode;
            }
        }
        public StringAttribute DescriptionAttribute
        {
            get
            {
                return m_Description;
            }
        }

        public StringAttribute CompaniesHouseNoAttribute
        {
            get
            {
                return m_CompaniesHouseNo;
            }
        }

        /// <summary>
        /// Starts from a freshly constructed Student-domain instance. It then replaces most of its
        /// attributes with new ones created in the source's information domain and filled by
        /// Assign, so edits to the copy do not reach the source's attribute objects. Setting,
        /// reason, association, part/full-time and sessions are instead assigned into the
        /// attributes the constructor built.
        /// </summary>
        public StudentAlternativeProvisionPlacement DeepCopyApPlacement()
        {
            StudentAlternativeProvisionPlacement copiedAP = new StudentAlternativeProvisionPlacement(InformationDomainEnum.Student);
            copiedAP.m_AlternativeProvisionPlacement_ID = new IntegerAttribute(this.m_AlternativeProvisionPlacement_ID.InformationDomain);
            copiedAP.m_AlternativeProvisionPlacement_ID.Assign(this.m_AlternativeProvisionPlacement_ID);
            copiedAP.m_PersonId = new IntegerAttribute(this.m_PersonId.InformationDomain);
            copiedAP.m_PersonId.Assign(this.m_PersonId);
            copiedAP.StartDate = new DateAttribute(Cache.DBMinDate, Cache.DBMaxDate, this.StartDate.InformationDomain);
            copiedAP.StartDate.Assign(this.StartDate);
            copiedAP.StartDate.IsNull = this.StartDate.IsNull;
            copiedAP.EndDate = new DateAttribute(Cache.DBMinDate, Cache.DBMaxDate, this.EndDate.InformationDomain);
            copiedAP.EndDate.Assign(this.EndDate);
            copiedAP.EndDate.IsNull = this.EndDate.IsNull;
            copiedAP.m_APURN = new StringAttribute(0, 6, this.m_APURN.InformationDomain);
            copiedAP.m_APURN.Assign(this.m_APURN);
            copiedAP.m_CompaniesHouseNo = new StringAttribute(0, 8, this.m_CompaniesHouseNo.InformationDomain);
            copiedAP.m_CompaniesHouseNo.Assign(this.m_CompaniesHouseNo);
            copiedAP.m_Description = new StringAttribute(0, 100, this.m_Description.InformationDomain);
            copiedAP.m_Description.Assign(this.m_Description);
            copiedAP.m_Appostcode = new StringAttribute(0, 8, this.m_Appostcode.InformationDomain);
            copiedAP.m_Appostcode.Assign(this.m_Appostcode);
            copiedAP.m_APUKPRN = new StringAttribute(0, 8, this.m_APUKPRN.InformationDomain);
            copiedAP.m_APUKPRN.Assign(this.m_APUKPRN);
            copiedAP.APSettingAttribute.Assign(this.APSettingAttribute);
            copiedAP.APReasonAttribute.Assign(this.APReasonAttribute);
            copiedAP.APAssociationAttribute.Assign(this.APAssociationAttribute);
            copiedAP.m_APPartFullTimeAttribute.Assign(this.m_APPartFullTimeAttribute);
            // m_APSessions is not replaced, so it keeps the validSession delegate that
            // createAttributes attached. Its null state is copied after Assign.
            copiedAP.m_APSessions.Assign(this.m_APSessions);
            copiedAP.m_APSessions.IsNull = this.m_APSessions.IsNull;
            copiedAP.m_Notes = new StringAttribute(this.m_Notes.InformationDomain);
            copiedAP.m_Notes.Assign(this.m_Notes);
            copiedAP.Status = new APPlacementEnum();
            copiedAP.Status = this.Status;
            // The replaced EndDate, companies number and postcode attributes have no delegates, so
            // their validators are attached again. They are bound to the copy, so they read the
            // copy's own values.
            copiedAP.EndDate.ValidationDelegate += copiedAP.validEndDate;
            copiedAP.m_CompaniesHouseNo.ValidationDelegate += copiedAP.validCompaniesHouseNo;
            copiedAP.m_Appostcode.ValidationDelegate += copiedAP.validAPPostCode;
            // The new StartDate is not required until makeFieldMandatory runs again on it.
            copiedAP.makeFieldMandatory();
            copiedAP.attributes = new AttributesCollection(copiedAP);

            return copiedAP;
        }
        #endregion
        #region private methods

        /// <summary>
        /// StringAttribute gets the bounds 0 and 6 for URN; 0 and 8 for UKPRN, companies number and
        /// postcode; and 0 and 100 for description. Reason, attendance and notes get no bounds.
        /// Both dates are limited by Cache.DBMinDate and Cache.DBMaxDate.
        /// </summary>
        private void createAttributes(InformationDomainEnum informationDomainEnum)
        {
            m_AlternativeProvisionPlacement_ID = new IntegerAttribute(informationDomainEnum);
            m_PersonId = new IntegerAttribute(informationDomainEnum);
            StartDate = new DateAttribute(Cache.DBMinDate, Cache.DBMaxDate, informationDomainEnum);
            EndDate = new DateAttribute(Cache.DBMinDate, Cache.DBMaxDate, informationDomainEnum);
            m_APSetting = new IntegerAttribute(informationDomainEnum);
            m_APURN = new StringAttribute(0, 6, informationDomainEnum);
            m_APUKPRN = new StringAttribute(0, 8, informationDomainEnum);
            m_APReason = new StringAttribute(informationDomainEnum);
            m_APAssociation = new IntegerAttribute(informationDomainEnum);
            m_APAttendance = new StringAttribute(informationDomainEnum);
            m_APSessions = new IntegerAttribute(informationDomainEnum);
            m_Notes = new StringAttribute(informationDomainEnum);
            m_CompaniesHouseNo = new StringAttribute(0, 8, informationDomainEnum);
            m_Appostcode = new StringAttribute(0, 8, informationDomainEnum);
            m_Description = new StringAttribute(0, 100, informationDomainEnum);
            Status = APPlacementEnum.Unchanged;
            ReadOnly = false;
            // Runs after every attribute is created and Status is set, so the new object starts
            // with its change flags cleared.
            ClearChangeFlags();
            // Validators are attached once here. DeepCopyApPlacement must attach them again for
            // any attribute it replaces.
            EndDate.ValidationDelegate += validEndDate;
            m_CompaniesHouseNo.ValidationDelegate += validCompaniesHouseNo;
            m_Appostcode.ValidationDelegate += validAPPostCode;
            m_APSessions.ValidationDelegate += validSession;
            makeFieldMandatory();

        }

        /// <summary>
        /// Copies each named column of the row into its attribute through SqlBinding. The
        /// ap_attendance column lands in APPartFullTimeAttribute rather than m_APAttendance.
        /// </summary>
        private void populate(System.Data.DataRow row)
        {
            SqlBinding.BindAttribute(row, "alternativeprovisionplacement_id", m_AlternativeProvisionPlacement_ID);
            SqlBinding.BindAttribute(row, "person_id", m_PersonId);
            SqlBinding.BindAttribute(row, "start_date", StartDate);
            SqlBinding.BindAttribute(row, "end_date", EndDate);
            SqlBinding.BindAttribute(row, "ap_urn", m_APURN);
            SqlBinding.BindAttribute(row, "ap_ukprn", m_APUKPRN);
            SqlBinding.BindAttribute(row, "ap_sessions", m_APSessions);
            SqlBinding.BindAttribute(row, "ap_setting", APSettingAttribute);
            SqlBinding.BindAttribute(row, "ap_association", APAssociationAttribute);
            SqlBinding.BindAttribute(row, "ap_reason", APReasonAttribute);
            SqlBinding.BindAttribute(row, "ap_attendance", APPartFullTimeAttribute);
            SqlBinding.BindAttribute(row, "notes", m_Notes);
            SqlBinding.BindAttribute(row, "ap_postcode", m_Appostcode);
            SqlBinding.BindAttribute(row, "companies_house_no", m_CompaniesHouseNo);
            SqlBinding.BindAttribute(row, "description", m_Description);
        }

        /// <summary>
        /// Shared by createAttributes and DeepCopyApPlacement, so both the original StartDate and a
        /// copy's replacement StartDate are required.
        /// </summary>
        private void makeFieldMandatory()
        {
            StartDate.Required = true;
        }

        /// <summary>
        /// An unset end date passes. Otherwise the end must not be earlier than the start: an end
        /// one day before the start fails, and an end equal to the start passes.
        /// </summary>
        private bool validEndDate()
        {
            bool valid = true;
            if(EndDate.IsNull == false)
            {
                if (EndDate.Value < StartDate.Value)
                {
                    EndDate.ValidationFailureDescription = END_DATE_ERR_MESSAGE;
                    valid = false;
                }
            }
            return valid;
        }

        /// <summary>
        /// Accepts only ASCII letters, digits and spaces. The pattern uses *, so an empty value
        /// matches. For example, AB 12345 passes and AB-12345 fails.
        /// </summary>
        private bool validCompaniesHouseNo()
        {
            bool valid = true;
            if(!Regex.IsMatch(m_CompaniesHouseNo.Value, "^[a-zA-Z0-9 ]*$"))
            {
                m_CompaniesHouseNo.ValidationFailureDescription = COMPANIES_ERR_MESSAGE;
                valid = false;
            }
            return valid;
        }

        /// <summary>
        /// Uses the same character rule as the companies number: AB1 2CD passes, while any value
        /// containing a hyphen fails and receives the companies message.
        /// </summary>
        private bool validAPPostCode()
        {
            bool valid = true;
            if (!Regex.IsMatch(m_Appostcode.Value, "^[a-zA-Z0-9 ]*$"))
            {
                m_Appostcode.ValidationFailureDescription = COMPANIES_ERR_MESSAGE;
                valid = false;
            }
            return valid;
        }

        /// <summary>
        /// Null sessions pass. Any set value outside 1 to 9 fails, so 0 and 10 are rejected while 1
        /// and 9 are accepted.
        /// </summary>
        private bool validSession()
        {
            bool valid = true;
            if (!m_APSessions.IsNull)
            {
                if (m_APSessions.Value < 1 || m_APSessions.Value > 9)
                {
                    m_APSessions.ValidationFailureDescription = SESSION_ERR_MESSAGE;
                    valid = false;
                }
            }
            return valid;
        }

        /// <summary>
        /// Called by createAttributes and, for each placement, by the collection's
        /// ClearChangeFlags.
        /// </summary>
        public void ClearChangeFlags()
        {
            AbstractAttribute.ClearChangeFlags(this);
        }
        /// <summary>
        /// Clears ValidationErrors first so that messages from an earlier call do not remain, then
        /// lets AbstractAttribute check this object and collect the failures.
        /// </summary>
        public bool Valid()
        {
            this.ValidationErrors.Clear();
            return AbstractAttribute.Valid(this, this.ValidationErrors);
        }

        /// <summary>
        /// True when Status is anything but Unchanged or when the attribute helper reports a
        /// change. For example, a placement marked Deleted with no edited values still reports
        /// true.
        /// </summary>
        public bool Changed()
        {
            bool isStatusChanged = false;
            if (m_Status != APPlacementEnum.Unchanged)
            {
                isStatusChanged = true;
            }
            return isStatusChanged || AbstractAttribute.Changed(this);
        }
        public void UndoChanges()
        {
            AbstractAttribute.UndoChanges(this);
        }

        /// <summary>
        /// Appends fifteen values in the column order of GetSaveXMLColumnNames, so adding or moving
        /// a value here needs the same change there. The part/full-time value is sent as its Code,
        /// or null when unset, and Status is sent as its enum number.
        /// </summary>
        public void GenerateAttendancePatternXML(DatabaseXMLParameter xmlParameter)
        {
            xmlParameter.AppendData(this.AlternativeProvisionPlacement_ID, this.StartDateAttribute,
            this.EndDateAttribute, this.DescriptionAttribute,
            this.APPartFullTimeAttribute.IsNull ? null : this.APPartFullTimeAttribute.Value.Code, this.APSessionsAttribute,
            this.APReasonAttribute, this.APAssociationAttribute, this.APSettingAttribute, this.CompaniesHouseNoAttribute,
            this.APPostcodeAttribute, this.APURNAttribute, this.APUKPRNAttribute, (int)this.Status, this.NotesAttribute);
        }

        /// <summary>
        /// Static, so the collection can pass the column list to XMLContent once for all
        /// placements. The fifteen names pair by position with the values each placement appends.
        /// </summary>
        public static String[] GetSaveXMLColumnNames()
        {
            String[] columnNames = new String[]
            {
                "alternativeprovisionplacement_id", "start_date", "end_date", "description",
                "ap_attendance", "ap_sessions", "ap_reason", "ap_association", "ap_setting", "companies_house_no",
                "ap_postcode", "ap_urn ", "ap_ukprn ", "status", "notes"
            };

            return columnNames;
        }
        #endregion

    }
}
