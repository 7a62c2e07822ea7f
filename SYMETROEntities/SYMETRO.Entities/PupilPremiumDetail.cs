/*
 * Holds one pupil's pupil premium entry as a set of attribute objects: identity, groups, premium
 * type, financial-year dates, FTE and save status. The shared attribute framework validates,
 * change-tracks, clones and undoes these attributes. Values arrive from a DataRow through one of
 * two column layouts: populateData reads the standard result set and populateDataFormaintain reads
 * the maintain grid, several of whose column names equal the attribute descriptions. The typed
 * properties read and write the wrapped attribute values, while Status is a separate field that
 * also counts as a change. GetSaveXML appends the entry's values in XMLColumnNames order so that a
 * collection can build one XML parameter covering every entry.
 */
using System;
using System.Data;

using EntityDataSetMapper;

using SYMETRO.Entities.DataBinding;

using SYMETRO.Entities.SchoolManagement;

using SYMETRO.Entities.PersonManagement;

using SYMETRO.Entities.StudentManagement;

using SYMETRO.Entities.HealthManagement;

using SYMETRO.Entities.FinanceManagement;

using SYMETRO.Entities.StaffManagement;

using SYMETRO.Entities.EducationalProgram;
using SYMETRO.Entities.CourseFile;
using SYMETRO.Entities.ExamManagement;
using SYMETRO.Entities.LanguageManagement;

using SYMETRO.Entities.DocManagement;
using SYMETRO.Entities.SEN;
using SYMETRO.Entities.SafeWorkManagement;
using SYMETRO.Entities.CalendarManagement;
using SYMETRO.Entities.AssetManagement;
using SYMETRO.Entities.MusicManagement;
using SYMETRO.Entities.ProgressManagement;
using SYMETRO.Entities.SchemeManagement;
using SYMETRO.Entities.TTManagement;
using SYMETRO.Entities.ActiveManagement;
using SYMETRO.Entities.CareManagement;
using SYMETRO.Entities.OptionsManagement;
using SYMETRO.Entities.GroupManagement;
using SYMETRO.Entities.DinnerMoney;

namespace SYMETRO.Entities
{
	/// <summary>
	/// Summary description for PupilPremiumDetail.
	/// </summary>

        public class PupilPremiumDetail : IGetAttributes
	{
        /// <summary>
        /// Filled only by Valid, which clears it first, so it holds the errors of the most recent
        /// validation run and nothing older.
        /// </summary>
        public ValidationErrors ValidationErrors = new ValidationErrors();
		/// <summary>
		/// Bound from "Person_Id" in the standard layout and from "PersonId" in the maintain
		/// layout; the collection matches entries by this value.
		/// </summary>
		protected IntegerAttribute personId = new IntegerAttribute(InformationDomainEnum.NoDomain);
		protected StringAttribute upn = new StringAttribute(0, 18, InformationDomainEnum.NoDomain);
		protected StringAttribute surname = new StringAttribute(0, 100, InformationDomainEnum.NoDomain);
		protected StringAttribute forename = new StringAttribute(0, 100, InformationDomainEnum.NoDomain);
		protected StringAttribute gender = new StringAttribute(0,10,InformationDomainEnum.NoDomain);
        /// <summary>
        /// Curriculum year group, bound from the "year" column in the standard layout and from
        /// "YTI" in the maintain layout.
        /// </summary>
        private StringAttribute curriculumYearGroup=new StringAttribute(0, 12, InformationDomainEnum.NoDomain);
        /// <summary>
        /// Registration group, bound from the "reg" column in both layouts.
        /// </summary>
        private StringAttribute registrationGroup=new StringAttribute(0, 12, InformationDomainEnum.NoDomain);
        
        /// <summary>
        /// Date of birth; read-only once setAttributeDescriptions has run.
        /// </summary>
        protected DateAttribute dob = new DateAttribute(InformationDomainEnum.NoDomain);
        /// <summary>
        /// Marked Required in setAttributeDescriptions, and the only attribute so marked.
        /// </summary>
        protected DoubleAttribute fte = new DoubleAttribute(InformationDomainEnum.NoDomain);
        /// <summary>
        /// Financial-year start and end dates; the collection's IndexOf matches entries on the
        /// start date, and one lookup overload there matches on both dates.
        /// </summary>
        protected DateAttribute ppFYStartDate = new DateAttribute(InformationDomainEnum.NoDomain);
        protected DateAttribute ppFYEndDate = new DateAttribute(InformationDomainEnum.NoDomain);
        /// <summary>
        /// Academic year strings: the standard layout fills only acadYear1 from
        /// "AcademicyearStart", while the maintain layout fills both.
        /// </summary>
        protected StringAttribute acadYear1 = new StringAttribute(0, 10, InformationDomainEnum.NoDomain);
        protected StringAttribute acadYear2 = new StringAttribute(0, 10, InformationDomainEnum.NoDomain);
        /// <summary>
        /// Holds the raw "PremiumType" column text; premiumTypelookup, further down, is bound from
        /// the same column in the standard layout, and its ID and Code are the values used when
        /// saving and matching.
        /// </summary>
        protected StringAttribute premiumType = new StringAttribute(0, 30, InformationDomainEnum.NoDomain);
        protected StringAttribute premiumTypeDes = new StringAttribute(0, 200, InformationDomainEnum.NoDomain);
        /// <summary>
        /// Bound only from the maintain layout's "UpdatePPI" column.
        /// </summary>
        protected IntegerAttribute updatePPI = new IntegerAttribute(InformationDomainEnum.NoDomain);
        protected StringAttribute lastFSM = new StringAttribute(0, 10, InformationDomainEnum.NoDomain);
        /// <summary>
        /// Filled from the "Error_msg" column in the standard layout.
        /// </summary>
        protected StringAttribute errorMessage = new StringAttribute(0, 200, InformationDomainEnum.NoDomain);
        /// <summary>
        /// Entity-valued premium type whose choices come through StudentCache.GetpremiumTypes;
        /// GetSaveXML reads its Value.ID and PremiumTypeValue reads its Code.
        /// </summary>
        private EntityAttribute premiumTypelookup = new EntityAttribute(InformationDomainEnum.NoDomain, new AbstractCollectionReference(SYMETRO.Entities.StudentCache.GetpremiumTypes));

        /// <summary>
        /// Created in the parameterless constructor with this entity as owner; every other
        /// constructor chains there, and Assign reads another instance's collection to copy its
        /// values.
        /// </summary>
        protected AttributesCollection attributes;

        /// <summary>
        /// Save action for the row, kept outside the attribute set: Changed treats any value other
        /// than None as a change, UndoChanges resets it and GetSaveXML writes it as an integer.
        /// </summary>
        private SYMETRO.Entities.DinnerMoney.StatusEnum status = SYMETRO.Entities.DinnerMoney.StatusEnum.None;

            #region Attribute Accessors
            /// <summary>
            /// The Person_ID Attribute.
            /// </summary>
            public IntegerAttribute PersonIDAttribute
            {
                get { return personId; }
            }



            /// <summary>
            /// Returns the UPN attribute.
            /// </summary>
            public StringAttribute UPNAttribute
            {
                get { return upn; }
            }

            /// <summary>
            /// Returns the Surname attribute.
            /// </summary>
            public StringAttribute SurnameAttribute
            {
                get { return surname; }
            }

            /// <summary>
            /// Returns the Forename attribute.
            /// </summary>
            public StringAttribute ForeNameAttribute
            {
                get { return forename; }
            }

            /// <summary>
            /// Returns the Gender attribute.
            /// </summary>
            public StringAttribute GenderAttribute
            {
                get { return gender; }
            }

            /// <summary>
            /// Fte Attribute.
            /// </summary>
            public DoubleAttribute FTEAttribute
            {
                get { return fte; }
            }

            /// <summary>
            /// The PPFYStartDate Attribute.
            /// </summary>
            public DateAttribute PPFYStartDateAttribute
            {
                get { return ppFYStartDate; }
            }

            /// <summary>
            /// PersonDOB Attribute.
            /// </summary>
            public DateAttribute DOBAttribute
            {
                get { return dob; }
            }

            /// <summary>
            /// The PPFYEndDate Attribute.
            /// </summary>
            public DateAttribute PPFYEndDateAttribute
            {
                get { return ppFYEndDate; }
            }
            
            /// <summary>
            /// The AcadYear1 Attribute.
            /// </summary>
            public StringAttribute AcadYear1Attribute
            {
                get { return acadYear1; }
            }

            /// <summary>
            /// The AcadYear2 Attribute.
            /// </summary>
            public StringAttribute AcadYear2Attribute
            {
                get { return acadYear2; }
            }

            /// <summary>
            /// The StudtPremiumType Attribute.
            /// </summary>
            public StringAttribute PupilPremiumTypeAttribute
            {
                get { return premiumType; }
            }

            /// <summary>
            /// The PremiumTypeDes Attribute.
            /// </summary>
            public StringAttribute PremiumTypeDesAttribute
            {
                get { return premiumTypeDes; }
            }

            /// <summary>
			/// The LastFSM Attribute.
			/// </summary>
            public StringAttribute LastFSMAttribute
            {
                get { return lastFSM; }
            }
			/// <summary>
            /// The UpdatePPI Attribute.
			/// </summary>
            public IntegerAttribute UpdatePPIAttribute
            {
                get { return updatePPI; }
            }

            /// <summary>
            /// The ErrorMessage Attribute.
            /// </summary>
            public StringAttribute ErrorMessageAttribute
            {
                get { return errorMessage; }
            }

            /// <summary>
            /// The YTI   Attribute.
            /// </summary>
            public  StringAttribute CurriculumYearGroupAttribute
            {
                get { return curriculumYearGroup; }
            }

            /// <summary>
            /// The Reg Attribute.
            /// </summary>
            public StringAttribute RegistrationGroupAttribute
            {
                get { return registrationGroup; }
            }

            /// <summary>
            /// PremiumType Lookup Attribute.
            /// </summary>
            public EntityAttribute PremiumTypeLookupAttribute
            {
                get { return premiumTypelookup; }
            }


            /// <summary>
            /// The Person_ID Attribute.
            /// </summary>
            public int PersonID
            {
                get { return personId.Value; }
                set { personId.Value = value; }
            }

            /// <summary>
            /// Setting anything but None makes Changed return true even when no attribute value
            /// differs from its loaded value.
            /// </summary>
            public SYMETRO.Entities.DinnerMoney.StatusEnum Status
            {
                get { return status; }
                set { status = value; }
            }
            /// <summary>
            /// The Yti Attribute.
            /// </summary>
            public string CurriculumYearGroup
            {
                get { return curriculumYearGroup.Value; }
                set { curriculumYearGroup.Value = value; }
            }

            /// <summary>
            /// The Registration Group.
            /// </summary>
            public string RegistrationGroup
            {
                get { return registrationGroup.Value; }
                set { registrationGroup.Value = value; }


            }     

            /// <summary>
            /// Returns the UPN attribute.
            /// </summary>
            public string UPN
            {
                get { return upn.Value; }
                set {upn.Value = value; }
            }

           /// <summary>
            /// Returns the Surname attribute.
            /// </summary>
            public string Surname
            {
                get { return surname.Value; }
                set {surname.Value = value; }
            }

            /// <summary>
            /// Returns the Forename attribute.
            /// </summary>
            public string Forename
            {
                get { return forename.Value; }
                set {forename.Value = value; }
            }
            /// <summary>
            /// FTE.
            /// </summary>
            public double FTE
            {
                get { return fte.Value; }
                set { fte.Value = value; }
            }

            /// <summary>
            /// FYStartDate.
            /// </summary>
            public DateTime PPFYStartDate
            {
                get { return ppFYStartDate.Value; }
                set { ppFYStartDate.Value = value; }
            }

            /// <summary>
            /// PPFYStartDateString
            /// </summary>
            public string PPFYStartDateString
            {
                // Formats with the current culture's short date pattern; for example, 1 April 2014
                // shows as 01/04/2014 under a day-first culture.
                get { return ppFYStartDate.Value.ToShortDateString(); }
            }

            /// <summary>
            /// Returns the dob attribute.
            /// </summary>
            public DateTime DOB
            {
                get { return dob.Value; }
                set {dob.Value = value; }
            }

            /// <summary>
            /// Returns Gender.
            /// </summary>
            public string Gender
            {
                get { return gender.Value; }
                set { gender.Value = value; }
            }
            
            
            /// <summary>
            /// FYEndDate.
            /// </summary>
            public DateTime PPFYEndDate
            {
                get { return ppFYEndDate.Value; }
                set { ppFYEndDate.Value = value; }
            }

            /// <summary>
            /// Acad Year 2.
            /// </summary>
            public string AcadYear2
            {
                get { return acadYear2.Value; }
                set { acadYear2.Value = value; }
            }

            /// <summary>
            /// Acad Year 1.
            /// </summary>
            public string AcadYear1
            {
                get { return acadYear1.Value; }
                set { acadYear1.Value = value; }
            }

            /// <summary>
            /// premiumTypelookup.
            /// </summary>
            public premiumType PremiumTypeLookup
            {
                // The as-cast yields null instead of throwing when the stored value is not a
                // premiumType.
                get { return premiumTypelookup.Value as premiumType; }
                set { premiumTypelookup.Value = value; }
            }

            /// <summary>
            /// Pupil Premium Type
            /// </summary>
            public string PremiumType
            {
                get { return premiumType.Value; }
                set { premiumType.Value = value; }
            }

            /// <summary>
            /// Pupil Premium Type Description
            /// </summary>
            public string PremiumTypeDes
            {
                get { return premiumTypeDes.Value; }

                set { premiumTypeDes.Value = value; }
            }

            /// <summary>
            /// LastFSM
            /// </summary>
            public string LastFSM
            {
                get { return lastFSM.Value; }
                set { lastFSM.Value = value; }
            }


            /// <summary>
            /// UpdatePPI
            /// </summary>
            public int UpdatePPI
            {
                get { return updatePPI.Value; }
                set { updatePPI.Value = value; }
            }

            #endregion

            #region initial setting
            /// <summary>
            /// Constructor. Default Constructor for PupilpremiumDetail.
            /// </summary>
            public PupilPremiumDetail()
            {
                // Every other constructor chains here, so each instance gets its own attribute
                // collection and a None status before any data is bound.
                attributes = new AttributesCollection(this);
                // Applies labels and the read-only and required settings before any values are
                // bound.
                setAttributeDescriptions();
                setAttributeDescriptions();
                status = SYMETRO.Entities.DinnerMoney.StatusEnum.None;
            }

            /// <summary>
            /// Constructor. PupilPremium from a dataRow.
            /// </summary>
            public PupilPremiumDetail(DataRow dataRow) : this()
            {
                setAttributeDescriptions();
                setAttributeDescriptions();
                // Binds the standard layout and then clears change flags, so a freshly loaded
                // entry reports Changed as false while Status stays None.
                Populate(dataRow);
                status = SYMETRO.Entities.DinnerMoney.StatusEnum.None;
            }

            /// <summary>
            /// Constructor. PupilPremium from a dataRow, the data is formmatted for display.
            /// </summary>
            public PupilPremiumDetail(DataRow dataRow, bool maintain) : this()
            {
                setAttributeDescriptions();
                setAttributeDescriptions();
                // With maintain false, no columns are bound and the attributes keep their initial
                // values; when true, the maintain layout is bound without a ClearChangeFlags call
                // here.
                if (maintain)
                    populateDataFormaintain(dataRow);
                status = SYMETRO.Entities.DinnerMoney.StatusEnum.None;
            }


            /// <summary>
            /// Constructor. PupilPremium from a PupilPremium entity.
            /// </summary>
            public PupilPremiumDetail(PupilPremiumDetail pupilPremiumDetail)
                : this()
            {
                setAttributeDescriptions();
                setAttributeDescriptions();
                // Attribute values are copied from the source through its attribute collection
                // after this() has set up a fresh one.
                Assign(pupilPremiumDetail);
            }


            /// <summary>
            /// Clear the change flag.
            /// </summary>
            public void ClearChangeFlags()
            {
                // Resets only the attribute flags and leaves Status alone, so Changed still
                // returns true afterwards if Status is not None.
                AbstractAttribute.ClearChangeFlags(this);
            }

            /// <summary>
            /// Check the entity to see if its data are valid.
            /// </summary>
            /// <returns>True if the data are valid, otherwise false.</returns>
            public bool Valid()
            {
                // Cleared first so errors from an earlier run don't linger; the same list is
                // passed to the framework check, which collects this run's errors in it.
                ValidationErrors.Clear();
                return (AbstractAttribute.Valid(this, ValidationErrors));
            }

            /// <summary>
            /// Check if any data has been changed.
            /// </summary>
            /// <returns>true if anything has been changed.</returns>
            public bool Changed()
            {
                bool answer = false;
                answer = AbstractAttribute.Changed(this);
                // Example: no attribute has been edited but Status is Deleted, so Changed returns
                // true.
                if (Status != StatusEnum.None)
                    answer = true;
                return answer;
            }

            /// <summary>
            /// Undo all the changes in this entity.
            /// </summary>
            public void UndoChanges()
            {
                AbstractAttribute.UndoChanges(this);
                // Status is reset as well, so a pending status no longer makes Changed return true
                // after an undo.
                Status = StatusEnum.None;
            }

            /// <summary>
            /// Assign all of the Values from a parent entity
            /// </summary>
            /// <param name="parentEntity">The parent to clone from.</param>
            public virtual void Assign(PupilPremiumDetail parentEntity)
            {
                // Copies from the source's attribute collection into this one; both collections
                // exist because every constructor runs the parameterless one.
                attributes.CloneValues(parentEntity.attributes);
            }

            #endregion

            #region Binding

            /// <summary>
            /// Populates the attributers based on the input DataRow.
            /// </summary>
            /// <param name="dataRow">The DataRow.</param>
            public void Populate(DataRow dataRow)
            {
                // Binding comes first; clearing the flags afterwards makes the loaded values the
                // unchanged baseline.
                populateData(dataRow);
                ClearChangeFlags();
            }

            /// <summary>
            /// Populates the attributers based on the input DataRow without clearing the change flags.
            /// </summary>
            /// <param name="dataRow">The DataRow.</param>
            /// <param name="calculateProcess">Set when the data is used to calculate the pupil premium data.</param>
            public void Populate(DataRow dataRow, bool calculateProcess)
            {
                // Unlike the one-argument overload, this skips ClearChangeFlags, so the values
                // just bound keep the change state that binding left them in.
                populateData(dataRow);
            }

            /// <summary>
            /// Populates the attributers based on the input DataRow.
            /// </summary>
            /// <param name="dataRow">The DataRow.</param>
            private void populateData(DataRow dataRow)
            {
                // Standard layout; its column names, such as Person_Id, PupilPremiumFTE and
                // PupilPremiumFYStartDate, differ from those read by populateDataFormaintain.
                SqlBinding.BindAttribute(dataRow, "Person_Id", personId);
                SqlBinding.BindAttribute(dataRow, "UPN", upn);
                SqlBinding.BindAttribute(dataRow, "Surname", surname);
                SqlBinding.BindAttribute(dataRow, "Forename", forename);
                SqlBinding.BindAttribute(dataRow, "Gender", gender);
                SqlBinding.BindAttribute(dataRow, "DOB", dob);
                SqlBinding.BindAttribute(dataRow, "PupilPremiumFTE", fte);
                SqlBinding.BindAttribute(dataRow, "PupilPremiumFYStartDate", ppFYStartDate);
                SqlBinding.BindAttribute(dataRow, "PupilPremiumFYEndDate", ppFYEndDate);
                SqlBinding.BindAttribute(dataRow, "AcademicyearStart", acadYear1);
                SqlBinding.BindAttribute(dataRow, "PremiumType", premiumType);
                SqlBinding.BindAttribute(dataRow, "reg", registrationGroup);
                SqlBinding.BindAttribute(dataRow, "year", curriculumYearGroup);
                SqlBinding.BindAttribute(dataRow, "PremiumTypeDes", premiumTypeDes);                
                // The same PremiumType column is bound a second time, this time into the lookup
                // attribute rather than the raw string.
                SqlBinding.BindAttribute(dataRow, "PremiumType", premiumTypelookup);
                SqlBinding.BindAttribute(dataRow, "LastFSM", lastFSM);
                SqlBinding.BindAttribute(dataRow, "Error_msg", errorMessage);
            }

            /// <summary>
            /// Populates the attributers based on the input DataRow. The data is formatted for PupilPremium maintain
            /// </summary>
            /// <param name="dataRow">The DataRow.</param> 
            private void populateDataFormaintain(DataRow dataRow)
            {
                // Maintain layout: several column names equal the descriptions set in
                // setAttributeDescriptions, such as FTE, YTI, FY Start Date and FY End Date.
                SqlBinding.BindAttribute(dataRow, "PersonId", personId);
                SqlBinding.BindAttribute(dataRow, "UPN", upn);
                SqlBinding.BindAttribute(dataRow, "Surname", surname);
                SqlBinding.BindAttribute(dataRow, "Forename", forename);
                SqlBinding.BindAttribute(dataRow, "Gender", gender);
                SqlBinding.BindAttribute(dataRow, "DOB", dob);
                SqlBinding.BindAttribute(dataRow, "FTE", fte);
                SqlBinding.BindAttribute(dataRow, "FY Start Date", ppFYStartDate);
                SqlBinding.BindAttribute(dataRow, "FY End Date", ppFYEndDate);
                SqlBinding.BindAttribute(dataRow, "Acad year 1", acadYear1);
                SqlBinding.BindAttribute(dataRow, "Acad year 2", acadYear2);
                SqlBinding.BindAttribute(dataRow, "reg", registrationGroup);
                SqlBinding.BindAttribute(dataRow, "YTI", curriculumYearGroup);
                // This column name ends in one trailing space, matching the lookup's Description
                // text exactly.
                SqlBinding.BindAttribute(dataRow, "Premium Type ", premiumTypelookup);
                SqlBinding.BindAttribute(dataRow, "PremiumTypeDesc", premiumTypeDes);
                SqlBinding.BindAttribute(dataRow, "LastFSM", lastFSM);
                SqlBinding.BindAttribute(dataRow, "UpdatePPI", updatePPI);
            }

            /// <summary>
            /// Field names for use in the overall PupilPremiumDetails to GetSaveXML.
            /// </summary>
            public static string[] XMLColumnNames()
            {
                // Thirteen names in the positional order that GetSaveXML appends values; adding or
                // moving a field means changing both lists together.
                return new string[] { "person_id", "upn", "surname", "forename", "gender", "dob", 
                    "fte", "fy_start_date", "fy_end_date",   "premium_type", "premium_type_id", "last_fsm", "status_id" };
            }

            /// <summary>
            /// One-column name list holding only premium_type.
            /// </summary>
            public static string[] XMLColumnNamesPPI()
            {
                return new string[] { "premium_type" };
            }

            /// <summary>
            /// Get the parameters for save the data (Status is flag).
            /// </summary>
            /// <param name="xmlParameter">The DatabaseXMLParameter instance for use to store the parameter.</param>
            public void GetSaveXML(DatabaseXMLParameter xmlParameter)
            {

                // Values go in XMLColumnNames order. The lookup's ID is read directly, so the
                // lookup must hold a value by this point. Status is written as its integer value.
                xmlParameter.AppendData(new object[] 
                    { PersonIDAttribute, UPNAttribute, SurnameAttribute, ForeNameAttribute, GenderAttribute, DOBAttribute,
                         FTEAttribute, PPFYStartDateAttribute, PPFYEndDateAttribute,  PupilPremiumTypeAttribute,
                        PremiumTypeLookupAttribute.Value.ID, LastFSMAttribute,
                        (int)Status
                    });
            }
            #endregion

            /// <summary>
            /// Return all the attributes.
            /// </summary>
            /// <returns>A array containing the attributes.</returns>
            public AbstractAttribute[] Attributes()
            {
                // Returns 18 of the 19 attribute fields; updatePPI is the one not included.
                return new AbstractAttribute[] { PersonIDAttribute, UPNAttribute, SurnameAttribute, ForeNameAttribute, 
                    GenderAttribute, DOBAttribute, CurriculumYearGroupAttribute, RegistrationGroupAttribute,
                    FTEAttribute, PPFYStartDateAttribute, PPFYEndDateAttribute, 
                    AcadYear1Attribute,AcadYear2Attribute,PupilPremiumTypeAttribute,ErrorMessageAttribute,PremiumTypeLookupAttribute,
                    PremiumTypeDesAttribute,LastFSMAttribute
                };
            }

            /// <summary>
            /// Gives each attribute its display label and sets its flags: FTE is made required,
            /// LastFSM explicitly not required, and the identity, gender, DOB, group, academic year
            /// and premium description attributes read-only.
            /// </summary>
            private void setAttributeDescriptions()
            {
                this.PersonIDAttribute.Description = "PersonId";
                this.UPNAttribute.Description = "UPN";
                this.UPNAttribute.ReadOnly = true;
                this.SurnameAttribute.Description = "Surname";
                this.SurnameAttribute.ReadOnly = true;
                this.ForeNameAttribute.Description = "Forename";
                this.ForeNameAttribute.ReadOnly = true;
                this.GenderAttribute.Description = "Gender";
                this.DOBAttribute.ReadOnly = true;
                this.DOBAttribute.Description = "DOB";
                this.CurriculumYearGroupAttribute.ReadOnly = true;
                this.CurriculumYearGroupAttribute.Description = "YTI";
                this.RegistrationGroupAttribute.ReadOnly = true;
                this.RegistrationGroupAttribute.Description = "Reg";

                this.GenderAttribute.ReadOnly = true;

                this.FTEAttribute.Description = "FTE";
                this.FTEAttribute.Required = true;

                this.PPFYStartDateAttribute.Description = "FY Start Date";
                this.PPFYEndDateAttribute.Description = "FY End Date";

                this.AcadYear1Attribute.Description = "Ac Yr 1";
                this.AcadYear2Attribute.Description = "Ac Yr 2";
                this.AcadYear1Attribute.ReadOnly = true;
                this.AcadYear2Attribute.ReadOnly = true;

                this.PupilPremiumTypeAttribute.Description = "Premium Type";
                // The three premium type descriptions differ only in their trailing spaces, so
                // each label text is distinct.
                PremiumTypeLookupAttribute.Description = "Premium Type ";

                PremiumTypeDesAttribute.Description = "Premium Type  ";
                this.PremiumTypeDesAttribute.ReadOnly = true;
                this.LastFSMAttribute.Description = "Last FSM";
                this.LastFSMAttribute.Required = false;
                this.ErrorMessageAttribute.Description = "Error message";
             
            }

            /// <summary>
            /// Gets the value of the PremiumType
            /// </summary>
            public string PremiumTypeValue
            {
                get
                {
                    // Returns the lookup's Code when one is set and an empty string otherwise; the
                    // collection's GetPupilPremiumDetailForStudentWithType overloads compare this
                    // text with the requested type.
                    if (!premiumTypelookup.IsNull)
                    {
                        return premiumTypelookup.Value.Code;
                    }
                    return "";
                }
            }
    }
}
