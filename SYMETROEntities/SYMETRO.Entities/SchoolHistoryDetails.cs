/*
 * Loads a student's leaving details and school history from a set of data tables, and keeps them
 * consistent with the current school-history record. Populate reads the leaving fields from the
 * first row of the first table. It then fills the history, attendance and nurture-unit collections
 * from fixed table positions and takes the destination institution from the current history.
 * SetCurrentHistoryValues copies from the current history into the fields, and
 * UpdateCurrentSchoolHistory copies back the other way. Cross-field validation delegates make the
 * leaving date, destination and gap-year flag agree with one another.
 */
using System;
using System.Data;

namespace SYMETRO.Entities
{
    public class SchoolHistoryDetails
    {
        /// <summary>
        /// Positions of the history, attendance and nurture-unit tables within the
        /// DataTableCollection passed to Populate.
        /// </summary>
        private const int TABLE_STUD_SCHOOLHISTORIES = 6;

        private const int TABLE_STUD_ATTENDANCE_HISTORYS = 18;
        private const int TABLE_STUD_NURTURE_UNITS = 55;

        /// <summary>
        /// Shared failure text for both halves of the leaving-date and destination pairing check.
        /// </summary>
        private readonly string MSG_ERROR_STUDENT_HISTORY = "Date of Leaving and Reason for Leaving, should be either empty or filled";
        private CTFAttendanceHistorys attendanceHistorys = new CTFAttendanceHistorys((InformationDomainEnum) InformationDomainIDEnum.StudentTransferredFiles);
        private StudentNurtureUnits nurtureUnits = new StudentNurtureUnits();

        protected StudentSchoolHistorys schoolHistories = new StudentSchoolHistorys((InformationDomainEnum) InformationDomainIDEnum.StudentTransferredFiles);

        /// <summary>
        /// Leaving and expected-start dates accept the database's minimum date up to one day before
        /// its maximum date.
        /// </summary>
        protected DateAttribute dateOfLeaving = new DateAttribute(Cache.DBMinDate, Cache.DBMaxDate.AddDays(-1),
                                                               (InformationDomainEnum) InformationDomainIDEnum.StudentTransferredFiles);

        protected DateAttribute destinationExpectedStartDate = new DateAttribute(Cache.DBMinDate, Cache.DBMaxDate.AddDays(-1),
                                                               (InformationDomainEnum)InformationDomainIDEnum.StudentTransferredFiles);

        protected EntityAttribute leavingReason = new EntityAttribute((InformationDomainEnum) InformationDomainIDEnum.StudentTransferredFiles,
                                                                      new AbstractCollectionReference(LookupCache.GetLeavingReasons));

        protected EntityAttribute previousyear = new EntityAttribute((InformationDomainEnum) InformationDomainIDEnum.StudentTransferredFiles,
                                                                     new AbstractCollectionReference(StudentCache.GetPreviousYearExperinces));

        protected EntityAttribute destination = new EntityAttribute((InformationDomainEnum) InformationDomainIDEnum.StudentTransferredFiles,
                                                                    new AbstractCollectionReference(LookupCache.GetStudentDestinations));

        protected StringAttribute destinationText = new StringAttribute(0, 60,
                                                                        (InformationDomainEnum) InformationDomainIDEnum.StudentTransferredFiles);

        private readonly BoolAttribute m_StudentTakingGapYearAttribute = new BoolAttribute((InformationDomainEnum) InformationDomainIDEnum.StudentTransferredFiles);

        /// <summary>
        /// Starts as an empty School so Changed, UndoChanges and ClearChangeFlags can reach its
        /// attributes before any history supplies one.
        /// </summary>
        private School _destinationInstitution = new School();

        protected EntityAttribute groundsforremoval = new EntityAttribute((InformationDomainEnum)InformationDomainIDEnum.StudentTransferredFiles,
                                                                      new AbstractCollectionReference(LookupCache.GetStudentGroundsForRemovals));

        protected StringAttribute reg_sure_start = new StringAttribute(0, 7, (InformationDomainEnum)InformationDomainIDEnum.StudentTransferredFiles);
        protected StringAttribute att_sure_start = new StringAttribute(0, 7, (InformationDomainEnum)InformationDomainIDEnum.StudentTransferredFiles);

        /// <summary>
        /// Destination, leaving reason and previous-year attributes read their stored ID rather
        /// than another column. The validation delegates are attached here, so every instance
        /// carries them before Populate runs.
        /// </summary>
        public SchoolHistoryDetails()
        {
            dateOfLeaving.Mode = DateAttribute.DateMode.DD_MM_YYYY;
            leavingReason.TypeOfBindingUsedWhenReading = EntityAttribute.enumEntityAttributeBinding.ID;
            previousyear.TypeOfBindingUsedWhenReading = EntityAttribute.enumEntityAttributeBinding.ID;
            destination.TypeOfBindingUsedWhenReading = EntityAttribute.enumEntityAttributeBinding.ID;
            createEntityValidationLinks();
        }

        /// <summary>
        /// Runs the default constructor first so bindings and validation are in place before data
        /// is loaded.
        /// </summary>
        public SchoolHistoryDetails(DataTableCollection tabs) : this()
        {
            Populate(tabs);
        }

        // readonly
        public CTFAttendanceHistorys AttendanceHistorys
        {
            get
            {
                return attendanceHistorys;
            }
        }

        public StudentNurtureUnits NurtureUnits
        {
            get
            {
                return nurtureUnits;
            }
        }

        public StudentSchoolHistorys SchoolHistories
        {
            get
            {
                return schoolHistories;
            }
        }

        /// <summary>
        /// Scans the histories in collection order and returns the first one whose Current flag is
        /// the string "T". If none is marked, it returns null, and callers here treat that as
        /// nothing to copy.
        /// </summary>
        public StudentSchoolHistory CurrentSchoolHistory
        {
            get
            {
                StudentSchoolHistory result = null;
                foreach (StudentSchoolHistory schoolHistory in schoolHistories.Value)
                    if (schoolHistory.Current == "T")
                    {
                        result = schoolHistory;
                        break;
                    }
                return result;
            }
        }

        public DateAttribute DateOfLeavingAttribute
        {
            get
            {
                return dateOfLeaving;
            }
        }

        public DateAttribute DestinationExpectedStartDateAttribute
        {
            get
            {
                return destinationExpectedStartDate;
            }
        }

        public EntityAttribute LeavingReasonAttribute
        {
            get
            {
                return leavingReason;
            }
        }

        public EntityAttribute PreviousYearExpAttribute
        {
            get
            {
                return previousyear;
            }
        }

        public EntityAttribute DestinationAttribute
        {
            get
            {
                return destination;
            }
        }

        public StringAttribute DestinationTextAttribute
        {
            get
            {
                return destinationText;
            }
        }

        public School DestinationInstitution
        {
            get
            {
                return _destinationInstitution;
            }
        }

        /// <summary>
        /// This field is either "SureStart" for English schools or
        /// "Reg_Sure_Start" for Northern Ireland Secondary Schools.
        /// </summary>
        public StringAttribute RegSureStartAttribute
        {
            get { return reg_sure_start; }
            set { reg_sure_start = value; }
        }

        /// <summary>
        /// Corresponds to an extra field "att_sure_start" used for Netherlands, or 
        /// "Attendance_SURE_Start" for Northern Ireland Secondary Schools.
        /// </summary>
        public StringAttribute AttendanceSureStartAttribute
        {
            get { return att_sure_start; }
            set { att_sure_start = value; }
        }

        /// <summary>
        /// This attribute holds Student being on a gap year flag
        /// </summary>
        /// <value>Boolean value, true corresponds to 1 for the DB-value</value>
        public BoolAttribute StudentTakingGapYearAttribute
        {
            get { return m_StudentTakingGapYearAttribute; }
        }

        public EntityAttribute GroundForRemovalAttribute
        {
            get { return groundsforremoval; }
        }

        /// <summary>
        /// Expects table 0 to have at least one row and tables 6, 18 and 55 to exist. The flags are
        /// cleared last, so the freshly loaded values are the baseline rather than pending edits.
        /// </summary>
        public void Populate(DataTableCollection tabs)
        {
            populateAttributes(tabs[0].Rows[0]);
            schoolHistories.Populate(tabs[TABLE_STUD_SCHOOLHISTORIES]);

            // The destination institution is replaced only when a current history exists;
            // otherwise the previous School object is kept.
            StudentSchoolHistory sshist = CurrentSchoolHistory;
            
            if (sshist != null)
            {
                _destinationInstitution = sshist.DestinationInstitution;
            }

            attendanceHistorys.Populate(tabs[TABLE_STUD_ATTENDANCE_HISTORYS]);

            nurtureUnits.Populate(tabs[TABLE_STUD_NURTURE_UNITS]);


            ClearChangeFlags();
        }

        public virtual bool Valid(ValidationErrors validationErrors)
        {
            return AbstractAttribute.Valid(this, validationErrors);
        }

        /// <summary>
        /// The destination institution lives outside this object's own attributes, so its ID change
        /// is checked separately; a change to its name alone is not counted.
        /// </summary>
        public virtual bool Changed()
        {
            return AbstractAttribute.Changed(this) || DestinationInstitution.IDAttribute.Changed();
        }

        /// <summary>
        /// Reverts this object's attributes and then the destination institution's ID and name.
        /// </summary>
        public virtual void UndoChanges()
        {
            AbstractAttribute.UndoChanges(this);
            DestinationInstitution.IDAttribute.UndoChanges();
            DestinationInstitution.NameAttribute.UndoChanges();
        }

        public virtual void ClearChangeFlags()
        {
            AbstractAttribute.ClearChangeFlags(this);
            DestinationInstitution.IDAttribute.ClearChangeFlag();
            DestinationInstitution.NameAttribute.ClearChangeFlag();
            DestinationExpectedStartDateAttribute.ClearChangeFlag();
        }

        /// <summary>
        /// Wraps this object in an AttributesCollection and marks every attribute it gathers
        /// read-only.
        /// </summary>
        public void SetReadOnly()
        {
            AttributesCollection ac = new AttributesCollection(this);
            ac.SetAllReadOnly(true);
        }

        /// <summary>
        /// Hooks the three cross-field checks onto the leaving date, destination and gap-year
        /// attributes.
        /// </summary>
        private void createEntityValidationLinks()
        {
            if (SystemConfigurationCache.LocaleCode.ToUpper() == "ENG" &&
                SystemConfigurationCache.ExtendedRegionCode.ToUpper() == "ENG" &&
                Cache.CurrentSchool.LEANumber != "703")
            {
                dateOfLeaving.ValidationDelegate += validateDOLbasedonDestination;
                destination.ValidationDelegate += validateDestinationbasedonDOL;
                StudentTakingGapYearAttribute.ValidationDelegate += validateStudentGapYearBasedonDestinationAndDOL;
            }
            else
            {
                dateOfLeaving.ValidationDelegate += validateDOLbasedonDestination;
                destination.ValidationDelegate += validateDestinationbasedonDOL;
                StudentTakingGapYearAttribute.ValidationDelegate += validateStudentGapYearBasedonDestinationAndDOL;
            }
        }

        /// <summary>
        /// Binds each database column to its attribute. The two Sure Start values are stored as
        /// single-letter codes and are turned into display words after binding.
        /// </summary>
        private void populateAttributes(DataRow row)
        {
            SqlBinding.BindAttribute(row, "DateOfLeaving", DateOfLeavingAttribute);
            SqlBinding.BindAttribute(row, "ThisSchoolDestination", DestinationAttribute);
            SqlBinding.BindAttribute(row, "ThisSchoolDestinationText", DestinationTextAttribute);
            SqlBinding.BindAttribute(row, "ThisSchoolReasonForLeaving", LeavingReasonAttribute);
            SqlBinding.BindAttribute(row, "gap_year", StudentTakingGapYearAttribute);
            SqlBinding.BindAttribute(row, "ThisPreviousYearExp", PreviousYearExpAttribute);
            SqlBinding.BindAttribute(row, "NI_Reg_Sure_Start", RegSureStartAttribute);
            SqlBinding.BindAttribute(row, "NI_attendance_Sure_Start", AttendanceSureStartAttribute);
            SqlBinding.BindAttribute(row, "ThisSchoolDestinationExpectedStartDate", DestinationExpectedStartDateAttribute);
            SqlBinding.BindAttribute(row, "ThisGroundsForRemoval", GroundForRemovalAttribute);
            RegSureStartAttribute.Value = SelectValue(RegSureStartAttribute.Value);
            AttendanceSureStartAttribute.Value = SelectValue(AttendanceSureStartAttribute.Value);
        }

        /// <summary>
        /// Maps "U", "Y" and "N" to "Unknown", "Yes" and "No". Any other value, including null,
        /// becomes an empty string, so for example "X" reads back as "".
        /// </summary>
        private string SelectValue(string value)
        {
            string result = string.Empty;
            switch (value)
            {
                case "U": result = "Unknown"; break;
                case "Y": result = "Yes"; break;
                case "N": result = "No"; break;
            }
            return result;
        }

        /// <summary>
        /// Fails only when a destination is set but the leaving date is empty; the error is
        /// attached to the leaving date.
        /// </summary>
        private bool validateDOLbasedonDestination()
        {
            if (!destination.IsNull && dateOfLeaving.IsNull)
            {
                dateOfLeaving.ValidationFailureDescription = MSG_ERROR_STUDENT_HISTORY;
                return false;
            }

            return true;
        }

        /// <summary>
        /// The converse check fails when a leaving date is set but no destination is. With the
        /// check above, the pair must be either both filled or both empty.
        /// </summary>
        private bool validateDestinationbasedonDOL()
        {
            if (destination.IsNull && !dateOfLeaving.IsNull)
            {
                destination.ValidationFailureDescription = MSG_ERROR_STUDENT_HISTORY;
                return false;
            }

            return true;
        }


        /// <summary>
        /// Delegate used to validate the dependency between the student taking a gap year attribute
        /// and DOL and destination attributes.
        /// </summary>
        private bool validateStudentGapYearBasedonDestinationAndDOL()
        {
            // Applies only in the NI locale for secondary or special schools. There a true
            // gap-year flag needs both a leaving date and a destination; elsewhere the flag always
            // passes.
            if (SystemConfigurationCache.LocaleCode.ToUpper() == "NI")
            {
                if (SystemConfigurationCache.IsSecondarySchool || SystemConfigurationCache.IsSpecialSchool)
                {
                    if (StudentTakingGapYearAttribute.Value)
                    {
                        if (dateOfLeaving.IsNull || destination.IsNull)
                        {
                            StudentTakingGapYearAttribute.ValidationFailureDescription =
                                "Gap Year cannot be true as pupil has no Date of Leaving or Reason for Leaving";
                            return false;
                        }
                    }
                }

            }

            return true;
        }

        /// <summary>
        /// Sets the Destination and Date of Leaving properties
        /// from the values in the StudentSchoolHistory with CurrentAttribute
        /// set to true.
        /// </summary>
        public void SetCurrentHistoryValues()
        {
            // With no current history nothing is copied, but the change flags are still cleared.
            StudentSchoolHistory s = CurrentSchoolHistory;
            if (s != null)
            {
                // DateTime.MinValue on the history means no date, so the existing leaving date is
                // kept.
                if (s.DOL != DateTime.MinValue)
                {
                    dateOfLeaving.Value = s.DOL;
                }
                // Destination, institution and grounds for removal are copied even when empty on
                // the history, and so may overwrite values here.
                destination.Value = s.Destination;
                _destinationInstitution = s.DestinationInstitution;
                groundsforremoval.Value = s.StudentGroundsForRemoval;
                if (!s.DestinationTextAttribute.IsNull)
                {
                    destinationText.Value = s.DestinationText;
                }

                if (!s.StudentTakingGapYearAttribute.IsNull)
                {
                    StudentTakingGapYearAttribute.Value = s.StudentTakingGapYear;
                }
                
                if (s.DestExptStartDate != DateTime.MinValue)
                {
                    destinationExpectedStartDate.Value = s.DestExptStartDate;
                }
            }
            // Clearing flags makes the copied values the new baseline, so Changed reports false
            // right afterwards.
            ClearChangeFlags();
        }

        /// <summary>
        /// Takes the values from the properties and copies them to the current
        /// StudentSchoolHistory.
        /// </summary>
        /// <param name="doa">Date of admission.</param>
        /// <param name="rollMode">Roll mode.</param>
        public void UpdateCurrentSchoolHistory(DateAttribute doa, DFESEnrolmentStatus rollMode)
        {
            // Only non-null values here overwrite the history; a null field leaves the history's
            // existing value as it was.
            StudentSchoolHistory s = CurrentSchoolHistory;

            if (s != null)
            {
                if (!doa.IsNull)
                {
                    s.DOAAttribute.Value = doa.Value;
                }
                if (!dateOfLeaving.IsNull)
                {
                    s.DOLAttribute.Value = dateOfLeaving.Value;
                }
                // A null rollMode leaves the history's roll mode unchanged.
                if (rollMode != null && (rollMode is DFESEnrolmentStatus))
                {
                    s.RollMode = rollMode;
                }
                if (!DestinationTextAttribute.IsNull)
                {
                    s.DestinationTextAttribute.Value = destinationText.Value;
                }
                if (!destination.IsNull)
                {
                    // The leaving reason is looked up by the destination's code, or by the fixed
                    // code "NK" in the NI locale. If no reason has that code, the history keeps
                    // its previous reason.
                    LeavingReason lr = null;
                    if (SystemConfigurationCache.LocaleCode.ToUpper() == "NI")
                        lr = (LeavingReason) LookupCache.LeavingReasons.ItemByCode("NK");
                    else
                        lr = (LeavingReason) LookupCache.LeavingReasons.ItemByCode(destination.Value.Code);

                    if (lr != null)
                    {
                        s.LeavingReason = lr;
                    }
                }
                if (!StudentTakingGapYearAttribute.IsNull)
                {
                    s.StudentTakingGapYearAttribute.Value = StudentTakingGapYearAttribute.Value;
                }

                if (!destinationExpectedStartDate.IsNull)
                {
                    s.DestExpctStartDateAttribute.Value = destinationExpectedStartDate.Value;
                }
            }
        }
    }
}
