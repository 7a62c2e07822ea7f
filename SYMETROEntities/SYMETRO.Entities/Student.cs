/*
 * Models a student as a Person subclass made of typed attribute objects, several sub-entities
 * (registration, cultural, medical, additional information, family and school history details) and
 * a number of collections. Each constructor creates empty sub-entities, sets up the attributes and
 * hooks validation delegates. doPopulate then rebuilds every sub-entity from a data table
 * collection, finding each table by a fixed index, copies the current dated values back into the
 * student's own attributes and clears change flags. Valid, Changed, ClearChangeFlags and
 * UndoChanges pass through to the sub-entities, so those objects must exist before any of these
 * calls. Static helpers check a UPN's format and its mod-23 check letter.
 */
namespace SYMETRO.Entities
{
    using System;
    using System.Data;
    using System.Linq;
    using System.Text.RegularExpressions;
    using Agencies;
    using Groups;

    /// <summary>
    /// student
    /// </summary>
    /// <include file="../includes/doc.xml" path="doc/class[@name='Student']/*" />
    public class Student : Person, IStudBasic, IFamilyDetails, IParentalConsent
    {
        /// <summary>
        /// Positions of result tables inside the DataTableCollection handed to doPopulate. Each
        /// sub-entity reads its own table by one of these indices, so they must stay in step with
        /// the order in which the tables appear in that collection. Table 0 holds the basic student
        /// row and is read directly.
        /// </summary>
        private const int TABLE_STUD_SCHOOLHISTORIES = 6;
        private const int TABLE_STUD_NATIONALITIES = 7;
        private const int TABLE_STUD_ADDRESSES = 8;
        private const int TABLE_STUD_UDFS = 9;
        private const int TABLE_STUD_WALES_DETAILS = 13;
        private const int TABLE_STUD_FAMILY_LINKS = 14;
        private const int TABLE_STUD_COHABITEES = 15;
        private const int TABLE_STUD_REGISTRATION_DETAILS = 19;
        private const int TABLE_STUD_CULTURAL_DETAILS = 20;
        private const int TABLE_STUD_PARTTIME = 24;
        private const int TABLE_PER_EMAIL = 25;
        private const int TABLE_PER_TELEPHONE = 26;
        private const int TABLE_STUD_TRAVELLER_DETAILS = 27;
        private const int TABLE_STUD_PREVNAMES = 32;
        private const int TABLE_STUD_PREVADDRESSES = 33;
        private const int TABLE_PARENTAL_CONSENT = 40;
        private const int TABLE_STUD_MEAL_PATTERNS = 41;
        private const int TABLE_STUD_DIETARY_PREFERENCES = 42;
        private const int TABLE_STUD_EARLY_YEARS_ATT_PATTERNS = 44;
        private const int TABLE_NEWCOMER_DETAILS = 49;
        private const int TABLE_ENG_PROFICIENCY_DETAILS = 51;
        private const int TABLE_EXAM_DETAILS = 52;
        private const int TABLE_STUD_ALTERNATIVE_PROVISION_PLACEMENT = 53;
        private const int TABLE_EXCPT_TEACHING_DETAILS = 54;
        /// <summary>
        /// Column index within row 0 of table 0. doPopulate reads it only for leavers and future
        /// students, to fill nationalCurriculumYearforLeavers.
        /// </summary>
        private const int COLUMN_NC_YEAR_FOR_LEAVERS = 59;

        private readonly bool readOnly;
        /// <summary>
        /// Set once, in the parameterless constructor, from the "ExamsOrganiserLicensed" setting.
        /// doPopulate builds an ExamCandidate only when this is true and exam rows exist.
        /// </summary>
        private readonly bool ExamsOrganiserLicence;
        /// <summary>
        /// True when the exam details table holds at least one row; set during doPopulate.
        /// </summary>
        private bool IsExamCandidate;
        /// <summary>
        /// Read from the "DM7Licensed" setting near the end of doPopulate.
        /// validateFSMTransitionalProtectionDate applies its checks only when this is false.
        /// </summary>
        private bool DMLicense;
        /// <summary>
        /// When true, EffectiveDate may fall before the date of admission, and doPopulate and
        /// UpdateHistoricalDoa keep the effective date that was supplied instead of moving it.
        /// </summary>
        private bool viewingEducationHistory;
        /// <summary>
        /// issueUPN holds the UPN kind as of the last ClearChangeFlags, and currentUPN the kind
        /// that setCurrentUPN last worked out from the UPN text. upnHasChanged compares the two.
        /// </summary>
        private UPNEnum issueUPN;
        private UPNEnum currentUPN;
        /// <summary>
        /// Read by addingStudentDetails, where true makes UpdateHistoricalDoa treat the student as
        /// newly added.
        /// </summary>
        public bool isReAdmitted;
        private StudentRegistrationDetails regDetails;
        private PreviousNames previousNames;
        private PreviousAddresses previousAddresses;
        private SchoolHistoryDetails schoolHistoryDetails;
        private PreviousYearExperinces previousYearExperinces;
        private StudentMedicalDetails medicalDetails;
        private StudentAdditionalInformation additionalInformation;
        private StudentFamilyDetails familyDetails;

        /// <summary>
        /// Shown by Valid when exactly one of Destination and Date of Leaving is filled in. It is
        /// passed through Cache.UserInterfaceLabel for the error list, but stored as is in the
        /// attribute's failure description.
        /// </summary>
        private readonly string MSG_ERROR_STUDENT_HISTORY = "Date of leaving and Reason for leaving, should be either empty or filled";
        /// <summary>
        /// Starts at today. The EffectiveDate setter and doPopulate may move it to the date of
        /// admission.
        /// </summary>
        private DateTime effectiveDate = DateTime.Today;
        /// <summary>
        /// Emptied at the start of Valid and filled both by Valid and by the validation delegates,
        /// several of which add their errors here directly.
        /// </summary>
        public ValidationErrors ValidationErrors = new ValidationErrors();
        private readonly string lastValidationError = "";
        protected UDFValues udfValues = new UDFValues();
        protected IntegerAttribute photoID = new IntegerAttribute(InformationDomainEnum.LearnerNames);
        protected ObjectAttribute photo = new ObjectAttribute(InformationDomainEnum.LearnerNames);
        protected BoolAttribute birthCertSeen = new BoolAttribute(InformationDomainEnum.LearnerNames);
        protected StringAttribute noteAttribute = new StringAttribute(0, 255, InformationDomainEnum.LearnerNames);
        protected BoolAttribute publishQuickNoteAttribute = new BoolAttribute(InformationDomainEnum.LearnerNames);
        protected BoolAttribute displayPublishQuickNoteAttribute = new BoolAttribute(InformationDomainEnum.LearnerNames);
        protected BoolAttribute isPartnershipGuest = new BoolAttribute(InformationDomainEnum.LearnerNames, true);
        /// <summary>
        /// Both FSM date attributes are limited to the database date range given by Cache.DBMinDate
        /// and Cache.DBMaxDate.
        /// </summary>
        protected DateAttribute fsmReviewDate = new DateAttribute(Cache.DBMinDate, Cache.DBMaxDate, InformationDomainEnum.LearnerNames);
        protected BoolAttribute fsmTransitionalProtection = new BoolAttribute(InformationDomainEnum.LearnerNames);
        protected BoolAttribute protectFromBulkDeletion = new BoolAttribute(InformationDomainEnum.LearnerNames);
        protected DateAttribute fsmTransitionalProtectionDate = new DateAttribute(Cache.DBMinDate, Cache.DBMaxDate, InformationDomainEnum.LearnerNames);
        protected Communication communication = new Communication(InformationDomainEnum.LearnerCommunication);
        /// <summary>
        /// Length limits are 0 to 6 characters. initialiseAttributes makes this attribute
        /// read-only, so it is normally filled only by binding.
        /// </summary>
        protected StringAttribute admissionNumber = new StringAttribute(0, 6, InformationDomainEnum.LearnerAdmissionNumber);
        /// <summary>
        /// Up to 10 characters. validateULN goes further and requires exactly 10 characters with no
        /// letters whenever the value is not empty.
        /// </summary>
        protected StringAttribute uln = new StringAttribute(0, 10, InformationDomainEnum.LearnerEducation);
        protected StringAttribute localUPN = new StringAttribute(0, 20, InformationDomainEnum.LearnerUPN);
        protected BoolAttribute rte = new BoolAttribute(InformationDomainEnum.LearnerEducation);
        /// <summary>
        /// Up to 13 characters, which is the only length IsValidUPN and setCurrentUPN accept for a
        /// non-empty UPN.
        /// </summary>
        protected StringAttribute upn = new StringAttribute(0, 13, InformationDomainEnum.LearnerUPN);
        protected StringAttribute formerUPN = new StringAttribute(true, InformationDomainEnum.LearnerUPN);
        protected StringAttribute uid = new StringAttribute(0, 15, InformationDomainEnum.LearnerEducation);
        /// <summary>
        /// Each of these group attributes resolves its values through a reference to a GroupCache
        /// list. initialiseRegistrationDetails and the Set*Group methods keep them equal to the
        /// current entry in regDetails.
        /// </summary>
        protected EntityAttribute house = new EntityAttribute(InformationDomainEnum.LearnerEducation, new AbstractCollectionReference(GroupCache.GetHouses));
        protected EntityAttribute regGroup = new EntityAttribute(InformationDomainEnum.LearnerEducation, new AbstractCollectionReference(GroupCache.GetRegistrationGroups));
        protected EntityAttribute yearGroup = new EntityAttribute(InformationDomainEnum.LearnerEducation, new AbstractCollectionReference(GroupCache.GetYearGroups));
        /// <summary>
        /// Stores only a flag. The EducatedInAnotherSite property turns it into, or out of, the
        /// cached group whose code is "T".
        /// </summary>
        private readonly BoolAttribute m_EducatedInAnotherSiteFlagAttribute = new BoolAttribute(InformationDomainEnum.LearnerEducation);
        protected EntityAttribute attendanceMode = new EntityAttribute(InformationDomainEnum.LearnerEducation, new AbstractCollectionReference(GroupCache.GetAttendanceModes));
        protected DateAttribute dateOfAdmission = new DateAttribute(InformationDomainEnum.LearnerEducation);
        protected EntityAttribute dfesEnrolmentStatus = new EntityAttribute(InformationDomainEnum.LearnerEducation, new AbstractCollectionReference(LookupCache.GetDFESEnrolmentStatuses), true);
        /// <summary>
        /// Bound only when the school is deemed to be a PRU. If the bound value is null, it falls
        /// back to the description of the enrolment status.
        /// </summary>
        public readonly StringAttribute ProviderStatusAttribute = new StringAttribute(InformationDomainEnum.LearnerEducation);
        protected EntityAttribute nationalCurriculumYear = new EntityAttribute(InformationDomainEnum.LearnerEducation, new AbstractCollectionReference(GroupCache.GetNationalCurriculumYears));
        protected EntityAttribute boarder = new EntityAttribute(InformationDomainEnum.LearnerEducation, new AbstractCollectionReference(GroupCache.GetBoarders));
        private EntityAttribute reasonForEnrolmentStatus = new EntityAttribute(InformationDomainEnum.LearnerEducation, new AbstractCollectionReference(StudentCache.GetEnrolReason));
        private EntityAttribute studentdisability = new EntityAttribute(InformationDomainEnum.LearnerMedicalInfo, new AbstractCollectionReference(StudentCache.GetStudentDisabilitiesDeni));
        private EntityAttribute reasonForReferralEOTASOnly = new EntityAttribute(InformationDomainEnum.LearnerEducation, new AbstractCollectionReference(LookupCache.GetReferralReasonEOTAS));
        private EntityAttribute reasonForAPaddmission = new EntityAttribute(InformationDomainEnum.LearnerEducation, new AbstractCollectionReference(LookupCache.GetReasonForAPadmission));
        protected BoolAttribute partTime = new BoolAttribute(InformationDomainEnum.LearnerEducation);
        protected BoolAttribute pubfund = new BoolAttribute(InformationDomainEnum.LearnerEducation);
        /// <summary>
        /// Filled only for leavers and future students, from column COLUMN_NC_YEAR_FOR_LEAVERS with
        /// brackets removed.
        /// </summary>
        protected StringAttribute nationalCurriculumYearforLeavers = new StringAttribute(true, InformationDomainEnum.LearnerNames);
        protected DateAttribute homeTuitionStartDate = new DateAttribute(Cache.DBMinDate, Cache.DBMaxDate, InformationDomainEnum.LearnerEducation);
        protected DateAttribute homeTuitionEndDate = new DateAttribute(Cache.DBMinDate, Cache.DBMaxDate, InformationDomainEnum.LearnerEducation);
        protected StringAttribute pupilReference = new StringAttribute(0, 20, InformationDomainEnum.None);
        protected StudentContacts studentContacts = new StudentContacts();
        protected Siblings siblings = new Siblings();
        protected StringAttribute salutation = new StringAttribute(0, 200, InformationDomainEnum.LearnerContactsAndHome);
        protected StringAttribute addressee = new StringAttribute(0, 200, InformationDomainEnum.LearnerContactsAndHome);
        protected BoolAttribute mailingPoint = new BoolAttribute(InformationDomainEnum.LearnerContactsAndHome);
        protected FamilyLinks familylinks = new FamilyLinks();
        protected SYMETRO.Entities.DinnerMoney.StudentMealPatterns mealPatterns = new SYMETRO.Entities.DinnerMoney.StudentMealPatterns(InformationDomainEnum.LearnerDietandNutrition);
        protected EntityCollectionAttribute dietaryPreferences = new EntityCollectionAttribute(InformationDomainEnum.LearnerDietandNutrition, new AbstractCollectionReference(SYMETRO.Entities.DinnerMoney.Cache.GetStudentDietaryPreferences));
        protected StringAttribute parentalConsentComments = new StringAttribute(0, 255, InformationDomainEnum.LearnerContactsAndHome);
        protected EntityCollectionAttribute parentalConsents = new EntityCollectionAttribute(InformationDomainEnum.LearnerContactsAndHome, new AbstractCollectionReference(LookupCache.GetParentalConsents));
        protected StringAttribute emergencyContact = new StringAttribute(true, InformationDomainEnum.LearnerMedicalInfo);
        /// <summary>
        /// createEmptyFamilyDetails hands this collection to the family details, so both objects
        /// start with the same address collection.
        /// </summary>
        protected PersonAddressCollection studAddresses = new PersonAddressCollection(InformationDomainEnum.LearnerAddresses);
        /// <summary>
        /// Replaced straight away by createEmptyCulturalDetails in every constructor, and again by
        /// doPopulate when full data is loaded.
        /// </summary>
        private StudentCulturalDetails culturalDetails = new StudentCulturalDetails();

        #region Entity properties

        public bool ReadOnly
        {
            get
            {
                return readOnly;
            }
        }

        /// <summary>
        /// the date the student's details are viewed for; never before the date of admission
        /// unless the education history is being viewed
        /// </summary>
        public DateTime EffectiveDate
        {
            get
            {
                // Returns the stored value, which the setter and doPopulate may already have moved
                // to the date of admission.
                return effectiveDate;
            }
            set
            {
                // The value is stored first and may then be raised. For example, with an admission
                // on day 20 and a request for day 10, the result is day 20 unless the education
                // history is being viewed. The final value is then pushed to regDetails and
                // culturalDetails so their dated lookups use the same date.
                effectiveDate = value;
                if (!viewingEducationHistory)
                {
                    effectiveDate = effectiveDate < DateOfAdmission ? DateOfAdmission : effectiveDate;
                }
                if (regDetails != null)
                {
                    regDetails.EffectiveDate = effectiveDate;
                }
                if (culturalDetails != null)
                {
                    culturalDetails.EffectiveDate = effectiveDate;
                }
            }
        }

        public bool ViewingEducationHistory
        {
            get { return viewingEducationHistory; }
            set { viewingEducationHistory = value; }
        }

        public UDFValues UDFValues
        {
            get { return udfValues; }
        }

        public CTFAttendanceHistorys AttendanceHistorys
        {
            // Goes through schoolHistoryDetails, which is created in every constructor, so this
            // works on an empty student too.
            get { return schoolHistoryDetails.AttendanceHistorys; }
        }

        public StudentNurtureUnits NurtureUnits
        {
            get { return schoolHistoryDetails.NurtureUnits; }
        }

        public Communication Communication
        {
            get { return communication; }
        }

        /// <summary>
        /// the id of the student's current home address, 0 if there is none
        /// </summary>
        public int StudentHomeAddressId
        {
            get
            {
                // Looks only at addresses current today and returns the ID of the first one whose
                // address type code is "H". When no such address exists, or the collection is
                // null, the result stays 0.
                int addressId = 0;
                if (StudAddresses != null)
                {
                    foreach (PersonAddress address in StudAddresses.GetCurrentAddresses(DateTime.Today))
                    {
                        if (address.AddressType != null && address.AddressType.CodeAttribute.Value == "H")
                        {
                            return address.ID;
                        }
                    }
                }
                return addressId;
            }
        }

        public StringAttribute ParentalConsentCommentsAttribute
        {
            get { return parentalConsentComments; }
        }

        public EntityCollectionAttribute ParentalConsentsAttribute
        {
            get { return parentalConsents; }
        }

        public string ParentalConsentComments
        {
            get { return parentalConsentComments.Value; }
            set { parentalConsentComments.Value = value; }
        }

        public ParentalConsents ParentalConsents
        {
            // The "as" cast makes this null if the collection attribute holds anything other than
            // a ParentalConsents object.
            get { return parentalConsents.Value as ParentalConsents; }
            set { parentalConsents.Value = value; }
        }

        public void createEmptyParentalConsents()
        {
            // Goes through the property setter, so the new empty collection becomes the value of
            // parentalConsents.
            this.ParentalConsents = new ParentalConsents();
        }

        public StudentRegistrationDetails RegDetails
        {
            get { return regDetails; }
            set { regDetails = value; }
        }

        public StudentCulturalDetails CulturalDetails
        {
            get { return culturalDetails; }
            set { culturalDetails = value; }
        }

        public PreviousNames PreviousNames
        {
            get { return previousNames; }
            set { previousNames = value; }
        }

        public void createEmptyPreviousNames()
        {
            // The previous names collection is tied to the student's date of birth attribute.
            // doPopulate builds it again with loaded data in the same way.
            previousNames = new PreviousNames(InformationDomainEnum.LearnerNames, DateOfBirthAttribute);
        }

        public PreviousAddresses PreviousAddresses
        {
            get { return previousAddresses; }
            set { previousAddresses = value; }
        }

        public IntegerAttribute PhotoIDAttribute
        {
            get { return photoID; }
        }

        public ObjectAttribute PhotoAttribute
        {
            get { return photo; }
        }

        public DateAttribute FSMReviewDateAttribute
        {
            get { return fsmReviewDate; }
        }

        public BoolAttribute FSMTransitionalProtectionAttribute
        {
            get { return fsmTransitionalProtection; }
        }

        public BoolAttribute RTEAttribute
        {
            get { return rte; }
        }

        public StringAttribute UPNAttribute
        {
            get { return upn; }
        }

        public StringAttribute FormerUPNAttribute
        {
            get { return formerUPN; }
        }

        public StringAttribute UIDAttribute
        {
            get { return uid; }
        }

        public DateAttribute DateOfAdmissionAttribute
        {
            get { return dateOfAdmission; }
        }

        public DateAttribute HomeTuitionStartDateAttribute
        {
            get { return homeTuitionStartDate; }
        }

        public DateAttribute HomeTuitionEndDateAttribute
        {
            get { return homeTuitionEndDate; }
        }

        public StringAttribute ULNAttribute
        {
            get { return uln; }
        }

        public StringAttribute LocalUPNAttribute
        {
            get { return localUPN; }
        }

        public StringAttribute AdmissionNumberAttribute
        {
            get { return admissionNumber; }
        }

        public EntityAttribute HouseAttribute
        {
            get { return house; }
        }

        public EntityAttribute RegGroupAttribute
        {
            get { return regGroup; }
        }

        public EntityAttribute YearGroupAttribute
        {
            get { return yearGroup; }
        }

        public BoolAttribute EducatedInAnotherSiteFlagAttribute
        {
            get { return m_EducatedInAnotherSiteFlagAttribute; }
        }

        public EntityAttribute AttendanceModeAttribute
        {
            get { return attendanceMode; }
        }

        public EntityAttribute BoarderAttribute
        {
            get { return boarder; }
        }

        public EntityAttribute ReasonForEnrolmentStatusAttribute
        {
            get { return reasonForEnrolmentStatus; }
        }

        public EntityAttribute ReasonForReferralEOTASOnlyAttribute
        {
            get { return reasonForReferralEOTASOnly; }
        }

        public EntityAttribute ReasonForAPProviderAttribute
        {
            get { return reasonForAPaddmission; }
        }

        public EntityAttribute NationalCurriculumYearAttribute
        {
            get { return nationalCurriculumYear; }
        }

        public EntityAttribute DFESEnrolmentStatusAttribute
        {
            get { return dfesEnrolmentStatus; }
        }

        public BoolAttribute BirthCertSeenAttribute
        {
            get { return birthCertSeen; }
        }

        [Obsolete]
        public StringAttribute EmergencyContactAttribute
        {
            get { return emergencyContact; }
        }

        public EntityAttribute EthnicityAttribute
        {
            // These cultural attributes belong to culturalDetails. Because doPopulate replaces
            // that object, a reference taken before loading points to the old instance.
            get { return culturalDetails.EthnicityAttribute; }
        }

        public EntityAttribute EthnicDatasourceAttribute
        {
            get { return culturalDetails.EthnicDatasourceAttribute; }
        }

        public EntityAttribute ReligionAttribute
        {
            get { return culturalDetails.ReligionAttribute; }
        }

        public EntityAttribute HomeLanguageAttribute
        {
            get { return culturalDetails.HomeLanguageAttribute; }
        }

        public EntityAttribute DFESEalAttribute
        {
            get { return culturalDetails.DFESEalAttribute; }
        }

        public EntityAttribute DFESMotherTongueAttribute
        {
            get { return culturalDetails.DFESMotherTongueAttribute; }
        }

        public EntityAttribute LanguageSourceAttribute
        {
            get { return culturalDetails.LanguageSourceAttribute; }
        }

        public BoolAttribute PartTimeAttribute
        {
            get { return partTime; }
        }

        public BoolAttribute PubFundAttribute
        {
            get { return pubfund; }
        }

        public StringAttribute SalutationAttribute
        {
            get { return salutation; }
        }

        public StringAttribute AddresseeAttribute
        {
            get { return addressee; }
        }

        public BoolAttribute MailingPointAttribute
        {
            get { return mailingPoint; }
        }

        public StringAttribute PupilReferenceAttribute
        {
            get { return pupilReference; }
        }

        public StringAttribute NoteAttribute
        {
            get { return noteAttribute; }
        }

        public BoolAttribute PublishQuickNoteAttribute
        {
            get { return publishQuickNoteAttribute; }
            set { publishQuickNoteAttribute = value; }
        }

        public BoolAttribute DisplayPublishQuickNoteAttribute
        {
            get { return displayPublishQuickNoteAttribute; }
        }

        public BoolAttribute ProtectFromBulkDeletionAttribute
        {
            get { return protectFromBulkDeletion; }
            set { protectFromBulkDeletion = value; }
        }

        /// <summary>
        /// Reads the flag after doPopulate has forced it false whenever the
        /// "PXLockdownOverrideProcess" process is available.
        /// </summary>
        public bool IsPartnershipGuest
        {
            get { return isPartnershipGuest.Value; }
        }

        public int PhotoID
        {
            get { return photoID.Value; }
            set { photoID.Value = value; }
        }

        public object Photo
        {
            get { return photo.Value; }
            set { photo.Value = value; }
        }

        public string AdmissionNumber
        {
            get { return admissionNumber.Value; }
            set { admissionNumber.Value = value; }
        }

        public string ULN
        {
            get { return uln.Value; }
            set { uln.Value = value; }
        }

        [Obsolete]
        public string LocalUPN
        {
            get { return localUPN.Value; }
            set { localUPN.Value = value; }
        }

        [Obsolete]
        public bool RTE
        {
            get { return rte.Value; }
            set { rte.Value = value; }
        }

        public string UPN
        {
            get { return upn.Value; }
            set { upn.Value = value; }
        }

        [Obsolete]
        public string FormerUPN
        {
            get { return formerUPN.Value; }
        }

        [Obsolete]
        public string UID
        {
            get { return uid.Value; }
            set { uid.Value = value; }
        }

        public House House
        {
            get { return house.Value as House; }
            set { house.Value = value; }
        }

        public RegistrationGroup RegGroup
        {
            get { return regGroup.Value as RegistrationGroup; }
            set { regGroup.Value = value; }
        }

        public YearGroup YearGroup
        {
            get { return yearGroup.Value as YearGroup; }
            set { yearGroup.Value = value; }
        }

        public EducatedInAnotherSite EducatedInAnotherSite
        {
            get
            {
                // A null flag and a false flag both count as not educated on another site.
                // Otherwise the result is the cached group looked up by code "T".
                if (m_EducatedInAnotherSiteFlagAttribute.IsNull || !m_EducatedInAnotherSiteFlagAttribute.Value)
                {
                    return null;
                }
                return GroupCache.EducatedInAnotherSites.Item("T");
            }
            set
            {
                // Any value other than a group coded "T", null included, sets the flag to false
                // instead of clearing it.
                m_EducatedInAnotherSiteFlagAttribute.Value = value != null && value.Code == "T";
            }
        }

        public AbstractGroup SetEducatedInAnotherSiteAbstractGroup
        {
            // Lets code that holds a plain AbstractGroup assign the site. A group of another type
            // becomes null through the cast, which sets the flag to false.
            set { this.EducatedInAnotherSite = value as EducatedInAnotherSite; }
        }

        public AttendanceMode AttendanceMode
        {
            get { return attendanceMode.Value as AttendanceMode; }
            set { attendanceMode.Value = value; }
        }

        public DateTime DateOfAdmission
        {
            get { return dateOfAdmission.Value; }
            set { dateOfAdmission.Value = value; }
        }

        public DateTime HomeTuitionStartDate
        {
            get { return homeTuitionStartDate.Value; }
            set { homeTuitionStartDate.Value = value; }
        }

        public DateTime HomeTuitionEndDate
        {
            get { return homeTuitionEndDate.Value; }
            set { homeTuitionEndDate.Value = value; }
        }

        [Obsolete]
        public DateTime FSMReviewDate
        {
            get { return fsmReviewDate.Value; }
            set { fsmReviewDate.Value = value; }
        }

        public DFESEnrolmentStatus DFESEnrolmentStatus
        {
            get { return dfesEnrolmentStatus.Value as DFESEnrolmentStatus; }
            set { dfesEnrolmentStatus.Value = value; }
        }

        public ReasonForEnrolment ReasonForEnrolment
        {
            get { return reasonForEnrolmentStatus.Value as ReasonForEnrolment; }
            set { reasonForEnrolmentStatus.Value = value; }
        }

        public ReferralReasonEotas ReasonForReferralEOTAS
        {
            get { return reasonForReferralEOTASOnly.Value as ReferralReasonEotas; }
            set { reasonForReferralEOTASOnly.Value = value; }
        }

        public APProviderReason APProviderReason
        {
            get { return reasonForAPaddmission.Value as APProviderReason; }
            set { reasonForAPaddmission.Value = value; }
        }

        public NationalCurriculumYear NationalCurriculumYear
        {
            get { return nationalCurriculumYear.Value as NationalCurriculumYear; }
            set { nationalCurriculumYear.Value = value; }
        }

        [Obsolete]
        public bool PartTime
        {
            get { return partTime.Value; }
            set { partTime.Value = value; }
        }

        [Obsolete]
        public bool PubFund
        {
            get { return pubfund.Value; }
            set { pubfund.Value = value; }
        }

        public UPNEnum IssueUPN
        {
            get { return issueUPN; }
            set { issueUPN = value; }
        }

        public UPNEnum CurrentUPN
        {
            get { return currentUPN; }
            set { currentUPN = value; }
        }

        public string NationalCurriculumYearForLeaver
        {
            get { return nationalCurriculumYearforLeavers.Value; }
            set { nationalCurriculumYearforLeavers.Value = value; }
        }

        public ExamCandidate ExamCandidate { get; private set; }

        public DateAttribute FSMTransitionalProtectionDateAttribute
        {
            get { return fsmTransitionalProtectionDate; }
            set { fsmTransitionalProtectionDate = value; }
        }

        public bool BirthCertSeen
        {
            get { return birthCertSeen.Value; }
            set { birthCertSeen.Value = value; }
        }

        public string EmergencyContact
        {
            get { return emergencyContact.Value; }
            set { emergencyContact.Value = value; }
        }

        public StudentNationalitys StudentNationalitys
        {
            get { return culturalDetails.StudentNationalitys; }
        }

        public StudentExceptionalTeachingArrangements StudentExceptionalTeachingArrangements
        {
            // Comes from regDetails. doPopulate fills it from the exceptional teaching table; on a
            // newly created student it is whatever the empty registration details hold.
            get { return regDetails.StudentExceptionalTeachingArrangements; }
        }

        public StudentContacts StudentContacts
        {
            get { return studentContacts; }
        }

        public Siblings Siblings
        {
            get { return siblings; }
        }

        public FamilyLinks FamilyLinks
        {
            get { return familylinks; }
        }

        public SYMETRO.Entities.DinnerMoney.StudentMealPatterns MealPatterns
        {
            get { return mealPatterns; }
        }

        public SYMETRO.Entities.DinnerMoney.StudentDietaryPreferences DietaryPreferences
        {
            get { return dietaryPreferences.Value as SYMETRO.Entities.DinnerMoney.StudentDietaryPreferences; }
        }

        public EntityCollectionAttribute DietaryPreferencesAttribute
        {
            get { return dietaryPreferences; }
        }

        public PersonAddressCollection StudAddresses
        {
            get { return studAddresses; }
            set { studAddresses = value; }
        }

        public string Salutation
        {
            get { return salutation.Value; }
            set { salutation.Value = value; }
        }

        public string Addressee
        {
            get { return addressee.Value; }
            set { addressee.Value = value; }
        }

        public bool MailingPoint
        {
            get { return mailingPoint.Value; }
            set { mailingPoint.Value = value; }
        }

        public string PupilReference
        {
            // Read-only from outside: the value arrives only through binding, and
            // initialiseAttributes also marks the attribute read-only.
            get { return pupilReference.Value; }
        }

        public Student()
            : base(-1)
        {
            // Only this constructor reads the exams licence setting; the other two leave the field
            // false.
            ExamsOrganiserLicence = Cache.Settings.ContainsKey("ExamsOrganiserLicensed") && Cache.Settings["ExamsOrganiserLicensed"] == "T";
            // Order matters. Sub-entities must exist before ClearChangeFlags, which calls into
            // regDetails, culturalDetails, medicalDetails, additionalInformation,
            // schoolHistoryDetails and familyDetails. Attribute setup and required flags come
            // before the flags are cleared, so none of that setup counts as a user change.
            createEmptySubEntities();
            initialiseAttributes();
            makeFieldsMandatory();
            ClearChangeFlags();
            createEntityValidationLinks();
            // Only this constructor adds the leading-space check for the surname.
            SurnameAttribute.ValidationDelegate += surnameValid;
        }

        [Obsolete("This constructor is stubbed out until person relationships are cut and it loads the entire student only")]
        public Student(Person p)
            : base(p)
        {
            // Same setup as the parameterless constructor, except that the licence flag is not
            // read and the surname check is not hooked.
            createEmptySubEntities();
            initialiseAttributes();
            makeFieldsMandatory();
            ClearChangeFlags();
            createEntityValidationLinks();
        }

        [Obsolete("This constructor is stubbed out until person relationships are cut and it loads the entire student only")]
        public Student(int id)
            : base(id)
        {
            createEmptySubEntities();
            initialiseAttributes();
            makeFieldsMandatory();
            ClearChangeFlags();
            createEntityValidationLinks();
            // Unlike the other constructors, this one also copies the current group, cultural and
            // family values from the new empty sub-entities into the student's attributes.
            initialiseRegistrationDetails();
            initialiseCulturalDetails();
            initialiseFamilyDetails();
        }

        private void createEmptySubEntities()
        {
            // Each call replaces one sub-entity with a new empty instance.
            // createEmptySchoolHistoryDetails also hooks the date-of-leaving validation on the new
            // history object.
            createEmptyRegistrationDetails();
            createEmptyCulturalDetails();
            createEmptyMedicalDetails();
            createEmptyAdditionalInformation();
            createEmptySchoolHistoryDetails();
            createEmptyFamilyDetails();
            createEmptyPreviousNames();
            createEmptyParentalConsents();
        }

        private void initialiseAttributes()
        {
            //set the binding type for entity attributes
            regGroup.TypeOfBindingUsedWhenReading = EntityAttribute.enumEntityAttributeBinding.NoRecordClipPrevious;
            // Dated group attributes read with NoRecordClipPrevious binding, while enrolment
            // status and blood group below read with Current binding.
            yearGroup.TypeOfBindingUsedWhenReading = EntityAttribute.enumEntityAttributeBinding.NoRecordClipPrevious;
            house.TypeOfBindingUsedWhenReading = EntityAttribute.enumEntityAttributeBinding.NoRecordClipPrevious;
            nationalCurriculumYear.TypeOfBindingUsedWhenReading = EntityAttribute.enumEntityAttributeBinding.NoRecordClipPrevious;
            boarder.TypeOfBindingUsedWhenReading = EntityAttribute.enumEntityAttributeBinding.NoRecordClipPrevious;
            attendanceMode.TypeOfBindingUsedWhenReading = EntityAttribute.enumEntityAttributeBinding.NoRecordClipPrevious;

            dfesEnrolmentStatus.TypeOfBindingUsedWhenReading =
                EntityAttribute.enumEntityAttributeBinding.Current;
            bloodGroup.TypeOfBindingUsedWhenReading =
                EntityAttribute.enumEntityAttributeBinding.Current;

            // Admission number and pupil reference are not editable; they are filled only through
            // binding.
            admissionNumber.ReadOnly = true;
            pupilReference.ReadOnly = true;

            // Starts with an empty dietary preferences collection so DietaryPreferences never
            // returns null. Its change flag is cleared so that setting up this collection is not
            // reported as an edit.
            dietaryPreferences.Value = new SYMETRO.Entities.DinnerMoney.StudentDietaryPreferences();
            dietaryPreferences.ClearChangeFlag();
            // The review date is optional but has a description for validation messages.
            fsmReviewDate.Required = false;
            fsmReviewDate.Description = "Free School Meal Review Date";
            fsmTransitionalProtectionDate.ReadOnly = false;
        }

        /// <summary>
        /// creates the entity level validations that can't be linked from the entity xml file
        /// </summary>
        private void createEntityValidationLinks()
        {
            // Assigns the UPN validator with "=", replacing any delegate already there;
            // UnBindUPNValidation can remove it again.
            BindUPNValidation();
            // The first assignment uses "=", which drops any delegate hooked earlier. The
            // admission-date checks for date order, academic year and overlapping histories are
            // then added in that order.
            dateOfAdmission.ValidationDelegate
                = new Valid(validateDOAAndDOL);
            dateOfAdmission.ValidationDelegate
                += new Valid(validateAcadYearExistenceForDOA);
            dateOfAdmission.ValidationDelegate
                += new Valid(validateOverlappingDOA);
            dfesEnrolmentStatus.ValidationDelegate += new Valid(validateEnrolmentStatus);
            uln.ValidationDelegate += new Valid(validateULN);
            forename.ValidationDelegate += new Valid(validateforeName);
            legalSurname.ValidationDelegate += new Valid(Validatelegalsurname);
            // The FSM date validators are bound only if the current user may update the diet and
            // nutrition domain; otherwise those two dates are not checked at all.
            if (Cache.InformationDomains.UpdatePermitted(InformationDomainEnum.LearnerDietandNutrition))
            {
                fsmReviewDate.ValidationDelegate = new Valid(validateFSMReviewDate);
                fsmTransitionalProtectionDate.ValidationDelegate = new Valid(validateFSMTransitionalProtectionDate);
            }
        }

        protected override void doPopulate(DataRow basicRow)
        {
            // Copies columns of the basic row into the matching attributes by column name. The
            // registration columns are bound in between by BindRegistrationAttributes.
            SqlBinding.BindAttribute(basicRow, "BirthCertSeen", BirthCertSeenAttribute);
            SqlBinding.BindAttribute(basicRow, "PhotoID", PhotoIDAttribute);
            SqlBinding.BindAttribute(basicRow, "Photo", PhotoAttribute);
            SqlBinding.BindAttribute(basicRow, "DateOfAdmission", DateOfAdmissionAttribute);
            SqlBinding.BindAttribute(basicRow, "DateOfLeaving", DateOfLeavingAttribute);
            SqlBinding.BindAttribute(basicRow, "ThisSchoolDestination", DestinationAttribute);
            SqlBinding.BindAttribute(basicRow, "ThisSchoolDestinationText", DestinationTextAttribute);
            SqlBinding.BindAttribute(basicRow, "ThisSchoolDestinationExpectedStartDate", DestinationExpectedStartDateAttribute);
            SqlBinding.BindAttribute(basicRow, "GroundsForRemoval", GroundsForRemovalAttribute);
            BindRegistrationAttributes(basicRow);
            SqlBinding.BindAttribute(basicRow, "BloodGroup", BloodGroupAttribute);
            SqlBinding.BindAttribute(basicRow, "NHSNumber", NHSNumberAttribute);
            SqlBinding.BindAttribute(basicRow, "StudentAssessedDisabled", StudentDisabilityAttribute);
            SqlBinding.BindAttribute(basicRow, "PartTime", PartTimeAttribute);
            SqlBinding.BindAttribute(basicRow, "PupilReference", PupilReferenceAttribute);
            SqlBinding.BindAttribute(basicRow, "quick_note", noteAttribute);
            SqlBinding.BindAttribute(basicRow, "publish_quicknote", publishQuickNoteAttribute);
            SqlBinding.BindAttribute(basicRow, "display_publish_quicknote", displayPublishQuickNoteAttribute);
            SqlBinding.BindAttribute(basicRow, "isPXGuest", isPartnershipGuest);
            // A guest flag read from the row is turned off whenever the
            // "PXLockdownOverrideProcess" process is available.
            isPartnershipGuest.Value = isPartnershipGuest.Value && !Cache.ProcessAvailable("PXLockdownOverrideProcess");
            // Must follow BindRegistrationAttributes, because the UPN kind is worked out from the
            // UPN text that was just bound.
            setCurrentUPN();
            SqlBinding.BindAttribute(basicRow, "fsm_review_date", fsmReviewDate);
            SqlBinding.BindAttribute(basicRow, "fsm_transitional_protection", fsmTransitionalProtection);
            SqlBinding.BindAttribute(basicRow, "protect_from_bulk_deletion", ProtectFromBulkDeletionAttribute);
            SqlBinding.BindAttribute(basicRow, "fsm_tp_effective_date", fsmTransitionalProtectionDate);
            base.doPopulate(basicRow);
            // Age is set from effectiveDate as it stands at this point. During a full load that is
            // the field's earlier value, because doPopulate(tabs) recalculates effectiveDate only
            // after this method returns.
            assignAgeBasedOnEffectiveDate(effectiveDate);
        }

        private void BindRegistrationAttributes(DataRow basicRow)
        {
            SqlBinding.BindAttribute(basicRow, "AdmissionNumber", AdmissionNumberAttribute);
            SqlBinding.BindAttribute(basicRow, "ULN", ULNAttribute);
            SqlBinding.BindAttribute(basicRow, "ThisSchoolReasonForLeaving", LeavingReasonAttribute);
            SqlBinding.BindAttribute(basicRow, "UPN", UPNAttribute);
            SqlBinding.BindAttribute(basicRow, "LocalUPN", LocalUPNAttribute);
            SqlBinding.BindAttribute(basicRow, "RTE", RTEAttribute);
            SqlBinding.BindAttribute(basicRow, "FormerUPN", FormerUPNAttribute);
            SqlBinding.BindAttribute(basicRow, "UID", UIDAttribute);
            SqlBinding.BindAttribute(basicRow, "ParentalConsentComments", ParentalConsentCommentsAttribute);
            SqlBinding.BindAttribute(basicRow, "DFESEnrolmentStatus", DFESEnrolmentStatusAttribute);
            SqlBinding.BindAttribute(basicRow, "DFESReasonForEnrolment", ReasonForEnrolmentStatusAttribute);
            SqlBinding.BindAttribute(basicRow, "ReferralEOTASReason", ReasonForReferralEOTASOnlyAttribute);
            SqlBinding.BindAttribute(basicRow, "reason_for_AP_admission", ReasonForAPProviderAttribute);
            SqlBinding.BindAttribute(basicRow, "PublicFunded", pubfund);
            // ProviderStatus is bound only for PRU schools. When the column is null, it is filled
            // from the enrolment status description if there is a status.
            if (SystemConfigurationCache.IsDeemedToBePRU)
            {
                SqlBinding.BindAttribute(basicRow, "ProviderStatus", ProviderStatusAttribute);
                if (ProviderStatusAttribute.IsNull && DFESEnrolmentStatus != null)
                {
                    ProviderStatusAttribute.Value = DFESEnrolmentStatus.Description;
                }
            }
        }

        /// <summary>
        /// populate all entity variables except person id
        /// </summary>
        /// <param name="tabs">
        /// contains all school related field entity maintained tables need : py name,
        /// previous address etc
        /// </param>
        protected override void doPopulate(DataTableCollection tabs)
        {
            // Table 0, row 0 is the basic student row. A table with no rows would make this index
            // fail.
            doPopulate(tabs[0].Rows[0]);

            if (!viewingEducationHistory)
            {
                // Starts from today, or from the date of admission if that is later, unless the
                // education history is being viewed, in which case the earlier effective date is
                // kept.
                this.effectiveDate = DateTime.Today.Date < this.DateOfAdmission ? this.DateOfAdmission : DateTime.Today.Date;
            }

            // populate of subentities of a student
            if (tabs.Count == 1)
            {
                //student created - may not have anything else
                culturalDetails.StudentNationalitys.Value.Clear();
                // A collection with only the basic table means a newly created student. The
                // collections are emptied and loading stops here, so none of the sub-entities
                // below is rebuilt.
                studentContacts.Value.Clear();
                siblings.Value.Clear();
                studAddresses.Clear();
                udfValues.Clear();
                return;
            }

            communication = new Communication(InformationDomainEnum.LearnerCommunication, tabs[TABLE_PER_EMAIL], tabs[TABLE_PER_TELEPHONE]);

            // Built with the current effective date and PersonID, so that
            // initialiseRegistrationDetails can read the right current groups from it.
            regDetails = new StudentRegistrationDetails(
                tabs[TABLE_STUD_REGISTRATION_DETAILS],
                tabs[TABLE_STUD_SCHOOLHISTORIES],
                tabs[TABLE_STUD_PARTTIME],
                tabs[TABLE_STUD_EARLY_YEARS_ATT_PATTERNS],
                tabs[TABLE_STUD_ALTERNATIVE_PROVISION_PLACEMENT])
            {
                EffectiveDate = effectiveDate, PersonID = PersonID
            };

            regDetails.StudentExceptionalTeachingArrangements = new StudentExceptionalTeachingArrangements(tabs[TABLE_EXCPT_TEACHING_DETAILS]);

            //studentExam in student obj
            DataRowCollection studentExamTable = tabs[TABLE_EXAM_DETAILS].Rows;
            IsExamCandidate = studentExamTable.Count > 0;
            // Only the first exam row is used, and only when the exams licence setting was read as
            // set.
            if (ExamsOrganiserLicence && IsExamCandidate)
            {
                this.ExamCandidate = new ExamCandidate(studentExamTable[0]);
            }

            //initialise regGroup, yearGroup, house in registrationDetails
            initialiseRegistrationDetails();

            // Replaces the cultural details, then fills them from the basic row and from the
            // nationality, traveller, newcomer and English proficiency tables.
            culturalDetails = new StudentCulturalDetails(
                tabs[TABLE_STUD_CULTURAL_DETAILS],
                tabs[TABLE_STUD_SCHOOLHISTORIES]);
            culturalDetails.Populate(tabs[0].Rows[0]);
            culturalDetails.StudentNationalitys = new StudentNationalitys(
                InformationDomainEnum.LearnerNationalities,
                tabs[TABLE_STUD_NATIONALITIES]);
            culturalDetails.TravellerDetails = new TravellerDetails(
                personID.Value,
                tabs[TABLE_STUD_TRAVELLER_DETAILS]);
            culturalDetails.NewcomerDetailsCollection = new StudentNewcomers(
                tabs[TABLE_NEWCOMER_DETAILS]);
            culturalDetails.PopulateProficiencyInEnglishCollection(tabs[TABLE_ENG_PROFICIENCY_DETAILS]);

            //populate Welsh cultural details Start
            if (SystemConfigurationCache.LocaleCode.ToUpper() == "WALES"
                && tabs[TABLE_STUD_WALES_DETAILS].Rows.Count > 0)
            {
                culturalDetails.PopulateWelshDetails(tabs[TABLE_STUD_WALES_DETAILS].Rows[0]);
            }
            //populate Welsh cultural details End
            culturalDetails.PersonID = this.PersonID;
            culturalDetails.EffectiveDate = effectiveDate;

            //initialise religion, homelanguage etc in culturalDetails
            initialiseCulturalDetails();

            // The medical details take the whole table collection and a reference to this student.
            medicalDetails = new StudentMedicalDetails(
                this,
                tabs);

            // Both summaries are filled from this student once their owners are built.
            medicalDetails.StudentSummary.Assign(this);

            additionalInformation = new StudentAdditionalInformation
            {
                EffectiveDate = effectiveDate,
                PersonID = this.PersonID
            };
            // Loaded after PersonID is set, so the members and records it builds carry it.
            additionalInformation.Populate(tabs);

            additionalInformation.StudentSummary.Assign(this);

            // Copies the date of leaving into additional information only when one is set.
            if (!DateOfLeavingAttribute.IsNull)
            {
                additionalInformation.DateOfLeavingAttribute.Value = this.DateOfLeaving;
            }

            //initialise freemealdetails, recoupmentattribute, travelmodes, meals in additionalInformation
            initialiseAdditionalInformation();

            //populate familyLinks, studentContacts, LearnerContsOfTheSameHouseholds ,
            //MailingPoint and Salutation and Addressee
            familyDetails = new StudentFamilyDetails(this, tabs);
            initialiseFamilyDetails();

            // The school history object is replaced, and so is its date of leaving attribute. The
            // date order check must therefore be hooked again on the new attribute, or a changed
            // leaving date would not be checked against the admission date.
            schoolHistoryDetails = new SchoolHistoryDetails(tabs);
            DateOfLeavingAttribute.ValidationDelegate
                += new Valid(validateDOAAndDOL);

            // The address table and the cohabitee table are loaded together as student addresses.
            studAddresses.Load(
                tabs[TABLE_STUD_ADDRESSES],
                tabs[TABLE_STUD_COHABITEES],
                PersonType.Student);

            udfValues.Populate(UDFSubEntityType.PERSON_STUDENT_CODE, tabs[TABLE_STUD_UDFS]);

            familylinks.Populate(tabs[TABLE_STUD_FAMILY_LINKS]);

            // If the user may update the enrolment status domain, a "Guest" status becomes
            // read-only and any other status becomes editable. Without that permission the
            // read-only setting is left unchanged.
            if (!dfesEnrolmentStatus.IsNull &&  Cache.InformationDomains.UpdatePermitted(this.dfesEnrolmentStatus.InformationDomain))
            {
                dfesEnrolmentStatus.ReadOnly = (dfesEnrolmentStatus.Value as DFESEnrolmentStatus).Code == "Guest";
            }

            if (IsLeaver || IsFuture)
            {
                // Brackets are stripped from the stored text, so "(11)" becomes "11". A database
                // null in that column gives an empty string, because DBNull.ToString returns "".
                if (tabs[0].Rows[0].ItemArray[COLUMN_NC_YEAR_FOR_LEAVERS] != null)
                {
                    nationalCurriculumYearforLeavers.Value = tabs[0].Rows[0].ItemArray[COLUMN_NC_YEAR_FOR_LEAVERS].ToString();
                    nationalCurriculumYearforLeavers.Value = nationalCurriculumYearforLeavers.Value.Replace("(", "").Replace(")", "");
                }

                // For leavers and future students, the admission date is taken from the current
                // school history after that history's values are applied.
                StudentSchoolHistory currentSchoolHistory = schoolHistoryDetails.CurrentSchoolHistory;
                if (currentSchoolHistory != null)
                {
                    schoolHistoryDetails.SetCurrentHistoryValues();
                    DateOfAdmissionAttribute.Value = currentSchoolHistory.DOA;
                }
            }

            // Keeps the admission date in additional information equal to the student's, which may
            // just have been replaced from the school history.
            if (additionalInformation.DateOfAdmission != dateOfAdmission.Value)
            {
                additionalInformation.DateOfAdmission = dateOfAdmission.Value;
            }

            // Kinda cheeky but we need the student's DoB in additionalInformation so it can
            // properly validate the set of FSM Start and End dates
            additionalInformation.DateOfBirthAttribute = DateOfBirthAttribute;
            previousNames =
                                new PreviousNames(InformationDomainEnum.LearnerNames, DateOfBirthAttribute, tabs[TABLE_STUD_PREVNAMES]);
            previousAddresses = new PreviousAddresses(InformationDomainEnum.LearnerContactsAndHome, tabs[TABLE_STUD_PREVADDRESSES]);
            // Goes through the ParentalConsents setter, which replaces the collection held by
            // parentalConsents.
            this.ParentalConsents = new ParentalConsents(tabs[TABLE_PARENTAL_CONSENT]);

            this.mealPatterns.Populate(tabs[TABLE_STUD_MEAL_PATTERNS]);
            // Fills the collection created in initialiseAttributes; the cast inside
            // DietaryPreferences must succeed for this call to work.
            this.DietaryPreferences.PopulateByID(tabs[TABLE_STUD_DIETARY_PREFERENCES]);

            DMLicense = Cache.Settings.ContainsKey("DM7Licensed") && Cache.Settings["DM7Licensed"] == "T";

            // The last step, so nothing set during loading counts as a change. It also copies
            // currentUPN into issueUPN.
            this.ClearChangeFlags();
        }

        public string ValidationFailureDescription
        {
            get { return lastValidationError; }
        }

        public override bool Valid()
        {
            ValidationErrors.Clear();
            Cache.StatusMessage("", 0);
            // Each check uses "&=" rather than "&&", so every sub-entity runs its own validation
            // and adds its errors even after an earlier one has failed.
            bool valid = AbstractAttribute.Valid(this, ValidationErrors);
            valid &= udfValues.Valid(ValidationErrors);
            valid &= schoolHistoryDetails.Valid(ValidationErrors);
            valid &= medicalDetails.Valid(ValidationErrors);
            valid &= additionalInformation.Valid(ValidationErrors);

            // The NEWBES entry date limits are set from the date of birth and the date of
            // admission, with DBMinDate for whichever is null, before the cultural details
            // validate.
            culturalDetails.SetDateofEntryNEWBESMinMaxValues(DateOfBirthAttribute.IsNull ? Cache.DBMinDate : DateOfBirth,
                                                              DateOfAdmissionAttribute.IsNull ? Cache.DBMinDate : DateOfAdmission);
            valid &= culturalDetails.Valid(ValidationErrors);
            valid &= previousNames.Valid(ValidationErrors);

            // These rules run only when everything above passed.
            if (valid)
            {
                // Reg 12 validation for HomeEducated,Lapsed and NotonRoll students
                if (!DestinationAttribute.IsNull || !DateOfLeavingAttribute.IsNull)
                {
                    valid = !DestinationAttribute.IsNull && !DateOfLeavingAttribute.IsNull;
                }

                // Both branches add the same error when valid is false and mark whichever field is
                // empty, destination first. Which branch runs depends on the locale, the extended
                // region and the LEA number.
                if (SystemConfigurationCache.LocaleCode.ToUpper() != "ENG"
                    || SystemConfigurationCache.ExtendedRegionCode.ToUpper() == "IND"
                    || SystemConfigurationCache.ExtendedRegionCode.ToUpper() == "EIR"
                    || Cache.CurrentSchool.LEANumber == "703"
                    )
                {
                    if (!valid)
                    {
                        ValidationError validationError = new ValidationError();
                        validationError.Message = Cache.UserInterfaceLabel(MSG_ERROR_STUDENT_HISTORY);
                        if (DestinationAttribute.IsNull)
                        {
                            DestinationAttribute.ValidationFailureDescription = MSG_ERROR_STUDENT_HISTORY;
                        }
                        else if (DateOfLeavingAttribute.IsNull)
                        {
                            DateOfLeavingAttribute.ValidationFailureDescription = MSG_ERROR_STUDENT_HISTORY;
                        }

                        ValidationErrors.Add(validationError);
                    }
                }
                else if (SystemConfigurationCache.ExtendedRegionCode.ToUpper() == "ENG" && Cache.CurrentSchool.LEANumber != "703")
                {
                    if (!valid)
                    {
                        ValidationError validationError = new ValidationError();
                        validationError.Message = Cache.UserInterfaceLabel(MSG_ERROR_STUDENT_HISTORY);
                        if (DestinationAttribute.IsNull)
                        {
                            DestinationAttribute.ValidationFailureDescription = MSG_ERROR_STUDENT_HISTORY;
                        }
                        else if (DateOfLeavingAttribute.IsNull)
                        {
                            DateOfLeavingAttribute.ValidationFailureDescription = MSG_ERROR_STUDENT_HISTORY;
                        }

                        ValidationErrors.Add(validationError);
                    }
                }

                // Northern Ireland, secondary or special schools only. A gap year is allowed only
                // when both destination and date of leaving are set.
                if (SystemConfigurationCache.LocaleCode.ToUpper() == "NI")
                {
                    if (SystemConfigurationCache.IsSecondarySchool || SystemConfigurationCache.IsSpecialSchool)
                    {
                        if (StudentTakingGapYearAttribute.Value)
                        {
                            if (DestinationAttribute.IsNull || DateOfLeavingAttribute.IsNull)
                            {
                                // Inside this branch the gap year is already true and one date is
                                // missing, so this expression always gives false.
                                valid = !StudentTakingGapYearAttribute.Value ||  !DestinationAttribute.IsNull && !DateOfLeavingAttribute.IsNull;
                                ValidationError validationError =
                                    new ValidationError() { Message = MSG_ERROR_GAPYEAR };
                                StudentTakingGapYearAttribute.ValidationFailureDescription = MSG_ERROR_GAPYEAR;

                                ValidationErrors.Add(validationError);
                            }

                        }
                    }
                }
            }

            // After any failure, the school history collection's own errors are added to the list
            // as well.
            if (!valid)
            {
                foreach (ValidationError ve in SchoolHistories.ValidationErrors)
                {
                    ValidationErrors.Add(ve);
                }
            }

            return (valid);
        }

        private static readonly string MSG_ERROR_GAPYEAR = "Gap Year cannot be true as pupil has no Date of Leaving or Reason for Leaving";

        private bool upnHasChanged()
        {
            // The UPN counts as changed if its kind differs from the kind at the last
            // ClearChangeFlags, or if the former UPN is now null but was not null before.
            return currentUPN != issueUPN
                   ||
                   FormerUPNAttribute.IsNull && ! FormerUPNAttribute.PreviousIsNull;
        }

        public override bool Changed()
        {
            // "||" stops at the first changed part. Every part named here must be non-null, or the
            // call fails before reaching the later ones.
            return base.Changed() || upnHasChanged()
                   || familyDetails.Changed()
                   || (AddressState.Unchanged != studAddresses.State)
                   || culturalDetails.Changed()
                   || udfValues.Changed()
                   || regDetails.Changed()
                   || medicalDetails.Changed()
                   || additionalInformation.Changed()
                   || schoolHistoryDetails.Changed()
                   || communication.Changed()
                   || mealPatterns.Changed()
                   || previousYearExperinces.Changed();
        }

        /// <summary>
        /// Sealed because the constructors call it. A further override would otherwise run before a
        /// derived class's own fields were set up.
        /// </summary>
        public sealed override void ClearChangeFlags()
        {
            base.ClearChangeFlags();
            udfValues.ClearChangeFlags();
            schoolHistoryDetails.ClearChangeFlags();
            // Registration and cultural details use ClearChangedFlags, and meal patterns use
            // ClearChangeFlag, rather than ClearChangeFlags.
            regDetails.ClearChangedFlags();
            culturalDetails.ClearChangedFlags();
            medicalDetails.ClearChangeFlags();
            additionalInformation.ClearChangeFlags();
            familyDetails.ClearChangeFlags();
            communication.ClearChangeFlags();
            mealPatterns.ClearChangeFlag();
            // This resyncs the issued UPN kind with the current kind. Without it, upnHasChanged
            // would keep reporting a change after a save or load.
            issueUPN = currentUPN;
        }

        // over ride undo changes so that page level changes can be undone
        public override void UndoChanges()
        {
            // Only the base attributes, UDF values and school histories are rolled back; the other
            // sub-entities keep their edited values.
            base.UndoChanges();
            udfValues.UndoChanges();
            schoolHistoryDetails.UndoChanges();
        }

        /// <summary>
        /// make fields mandatory that maybe we'll need all the time
        /// </summary>
        private void makeFieldsMandatory()
        {
            surname.Required = true;
            forename.Required = true;
            legalSurname.Required = true;
            gender.Required = true;
            dateOfBirth.Required = true;
            dateOfAdmission.Required = true;
            dfesEnrolmentStatus.Required = true;
            yearGroup.Required = true;
            nationalCurriculumYear.Required = true;
            // The expected date of birth is set five years before today for the three primary
            // editions and ten years before today for every other edition.
            if (SystemConfigurationCache.EditionCode == "UKPRIM" || SystemConfigurationCache.EditionCode == "INDPRIM" || SystemConfigurationCache.EditionCode == "WORLDPRIM")
            {
                dateOfBirth.ProbableDate = DateTime.Today.AddYears(-5);

            }
            else
            {
                dateOfBirth.ProbableDate = DateTime.Today.AddYears(-10);
            }
        }

        /// <summary>
        /// ValidateUPN
        /// </summary>
        /// <returns></returns>
        public bool ValidateUPN()
        {

            // An empty UPN passes. Otherwise IsValidUPN decides, and a failure stores a label
            // describing the expected format on the UPN attribute.
            if (UPN == "")
                return true;
            if (IsValidUPN(UPN))
                return true;
            else
            {
                UPNAttribute.ValidationFailureDescription = Cache.UserInterfaceLabel("UPN's must use the format Annnnnnnnnnnn. The letters I,O and S are not allowed. Temporary UPN's have a trailing letter.");
                return false;
            }
        }

        private bool validateDOAAndDOL()
        {
            // Adds errors to ValidationErrors directly as well as setting attribute failure text,
            // and both checks can fail in one call. It runs for edits to either the admission date
            // or the leaving date.
            string message = Cache.UserInterfaceLabel("Date of Leaving should be after Date of Admission");
            bool blnValid = true;

            // An admission on or before the date of birth fails.
            if (!dateOfAdmission.IsNull && !dateOfBirth.IsNull && this.DateOfAdmission <= this.DateOfBirth)
            {
                dateOfAdmission.ValidationFailureDescription = "Date of Admission must be after Date of Birth";
                ValidationErrors.Add(new ValidationError(dateOfAdmission.ValidationFailureDescription, "", null));
                blnValid = false;
            }
            // The leaving date may equal the admission date; it fails only when admission falls
            // after leaving.
            if (!dateOfAdmission.IsNull && !DateOfLeavingAttribute.IsNull)
            {
                if (this.DateOfAdmission > this.DateOfLeavingAttribute.Value)
                {
                    ValidationErrors.Add(new ValidationError(message, "", null));
                    DateOfLeavingAttribute.ValidationFailureDescription = message;
                    blnValid = false;
                }
            }
            return blnValid;
        }

        /// <summary>
        /// validates the FSM Review Date attribute of the student. 
        /// New values against this attribute must be within the latest start date, and
        /// where both start date and end date are stored in the database the new review 
        /// date must be no later than the latest end date.
        /// </summary>
        /// <returns>True or False depending on date validation</returns>
        private bool validateFSMReviewDate()
        {
            // Both dates start at DateTime.MinValue. With no additional information they stay
            // there, so only the start date check below can apply.
            DateTime latestStartDate = new DateTime();
            DateTime associatedEndDate = new DateTime();
            if (additionalInformation != null)
            {
                // With no free meal records, a review date is not allowed, but an empty review
                // date passes.
                if (additionalInformation.FreeMealDetails.Count == 0)
                {
                    if (fsmReviewDate.IsNull)
                    {
                        return true;
                    }
                    else
                    {
                        fsmReviewDate.ValidationFailureDescription = "FSM Review Date cannot be entered as there is no FSM Start Date";
                        return false;
                    }
                }
                // Picks the record with the latest start date; because of "<=", a later record
                // with an equal start date wins. Its end date is kept alongside it.
                foreach (StudentMembership S in additionalInformation.FreeMealDetails)
                {
                    if (latestStartDate <= S.StartDate)
                    {
                        latestStartDate = S.StartDate;
                        associatedEndDate = S.EndDate;
                    }
                }
            }
            // Example: latest start on day 10 and end on day 40. A review on day 10 fails (it must
            // be after the start), day 41 fails (it must be on or before the end), and day 25
            // passes. The end date check applies only when the end date is not earlier than that
            // start date.
            if (fsmReviewDate.Value != DateTime.MinValue && fsmReviewDate.Value <= latestStartDate)
            {
                fsmReviewDate.ValidationFailureDescription = "Review Date must be after latest Start Date";
                return false;
            }
            else if (fsmReviewDate.Value != DateTime.MinValue && associatedEndDate >= latestStartDate && fsmReviewDate.Value > associatedEndDate)
            {
                fsmReviewDate.ValidationFailureDescription = "Review Date must be on or before latest End Date";
                return false;
            }
            return true;
        }

        /// <summary>
        /// Validates the effective date of the transitonal protection. Need to ensure this is not in the future
        /// and not before the start of the current academic year
        /// </summary>
        /// <returns>True or False depending on date validation</returns>
        private bool validateFSMTransitionalProtectionDate()
        {
            // The effective date is checked only when transitional protection is on, there is no
            // DM7 licence and the date differs from its previous value.
            if (fsmTransitionalProtection.Value && !DMLicense)
            {
                if (fsmTransitionalProtectionDate.Value != fsmTransitionalProtectionDate.PreviousValue)
                {
                    // Compared with DateTime.Now, so a date later today, counted by time of day,
                    // still fails.
                    if (fsmTransitionalProtectionDate.Value > DateTime.Now)
                    {
                        fsmTransitionalProtectionDate.ValidationFailureDescription = "Effective date must be before the current system date";
                        return false;
                    }
                    if (fsmTransitionalProtectionDate.Value < StudentCache.CurrentAcademicYear.StartDate)
                    {
                        fsmTransitionalProtectionDate.ValidationFailureDescription = "Effective date must be within current Academic Year";
                        return false;
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// validates that there is a valid Academic year existing for DOA
        /// this is required as we cant add school history details through
        ///maintain students screen when there is no valid academic year
        /// </summary>
        private bool validateAcadYearExistenceForDOA()
        {
            if (!dateOfAdmission.IsNull)
            {
                // Only admission dates after today are checked. The date must fall inside some
                // academic year, with both ends included, or the check fails and the error is
                // recorded in two places.
                if (this.DateOfAdmission > System.DateTime.Today.Date)
                {
                    string message = Cache.UserInterfaceLabel("The student's date of Admission does not fall under a valid Academic year");
                    // The academic years are cast to ExclusionEvent to read their start and end
                    // dates.
                    if (StudentCache.AcademicYears.Cast<ExclusionEvent>().Any(acadYear =>
                                                          acadYear.StartDate <= this.DateOfAdmission &&
                                                          acadYear.EndDate >= this.DateOfAdmission))
                        return true;

                    this.ValidationErrors.Add(new ValidationError(message, "", null));
                    dateOfAdmission.ValidationFailureDescription = message;
                    return false;
                }
            }
            return true;
        }

        private bool surnameValid()
        {
            // Checks the attribute's string form for a leading space; the forename and legal
            // surname checks below work the same way.
            if (surname.ToString().StartsWith(" "))
            {
                surname.ValidationFailureDescription = "Surname cannot start with a space";
                return false;
            }
            return true;
        }

        private bool validateforeName()
        {
            if (forename.ToString().StartsWith(" "))
            {
                forename.ValidationFailureDescription = "Forename cannot start with a space";
                return false;
            }
            return true;
        }

        private bool Validatelegalsurname()
        {
            if (legalSurname.ToString().StartsWith(" "))
            {
                legalSurname.ValidationFailureDescription = "Legal Surname cannot start with a space";
                return false;
            }
            return true;
        }

        /// <summary>
        /// checks that the date of admission does not overlap another school history
        /// at this school with the same enrolment status
        /// </summary>
        private bool validateOverlappingDOA()
        {
            // Compares with every history that is not current at this school, is not deleted, has
            // a roll mode and has the same enrolment status ID as the student. Only histories at
            // the current school can fail the check.
            if (SchoolHistories.Value.Count > 0)
            {
                foreach (StudentSchoolHistory schoolHistory in SchoolHistories.Value)
                {
                    if (!StudentSchoolHistory.IsCurrentForThisSchool(schoolHistory) &&
                        schoolHistory.RollMode != null && this.DFESEnrolmentStatus != null &&
                        this.DFESEnrolmentStatus.ID == schoolHistory.RollMode.ID &&
                        schoolHistory.Status != SchoolHistoryStatus.Deleted)
                    {
                        if (schoolHistory.School.ID == Cache.CurrentSchool.SchoolId &&
                            areDatesOverlapped(DateOfAdmissionAttribute, DateOfLeavingAttribute, schoolHistory.DOAAttribute, schoolHistory.DOLAttribute))
                        {
                            DateOfAdmissionAttribute.ValidationFailureDescription = "Date of Admission overlaps with an existing School History!";
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        private bool areDatesOverlapped(DateAttribute currentDOAAttribute, DateAttribute currentDOLAttribute, DateAttribute otherDOAAttribute, DateAttribute otherDOLAttribute)
        {
            // Missing admission dates become DBMinDate and missing leaving dates become DBMaxDate,
            // so an open history runs to the end of the range.
            DateTime currentDOA = currentDOAAttribute.IsNull ? Cache.DBMinDate : currentDOAAttribute.Value;
            DateTime currentDOL = currentDOLAttribute.IsNull ? Cache.DBMaxDate : currentDOLAttribute.Value;
            DateTime otherDOA = otherDOAAttribute.IsNull ? Cache.DBMinDate : otherDOAAttribute.Value;
            DateTime otherDOL = otherDOLAttribute.IsNull ? Cache.DBMaxDate : otherDOLAttribute.Value;

            // All boundaries are inclusive. For example, current days 10 to open and other days 1
            // to 9 do not overlap, but other days 1 to 10 do, because they share day 10.
            if ((otherDOL >= currentDOA && otherDOA <= currentDOA) || (otherDOA <= currentDOL && otherDOL >= currentDOL)
                || (otherDOA >= currentDOA && otherDOL <= currentDOL) || (otherDOA <= currentDOA && otherDOL >= currentDOL))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Date of Admission must not be in the future
        /// </summary>
        private bool validateDateOfAdmission()
        {
            string message = Cache.UserInterfaceLabel("Date of Admission should not be a future date");
            bool blnValid = true;

            // Runs only when both admission date and status are set. A future admission is an
            // error unless the status code is still "Future". validateEnrolmentStatus calls this
            // when a "Future" student is given another status.
            if (!dateOfAdmission.IsNull && !dfesEnrolmentStatus.IsNull)
            {
                if ((this.DateOfAdmission > DateTime.Today) && this.DFESEnrolmentStatus.Code != "Future")
                {
                    this.ValidationErrors.Add(new ValidationError(message, "", null));
                    blnValid = false;
                }
            }
            return blnValid;
        }

        /// <summary>
        /// ULN must be 10 characters long without letters
        /// </summary>
        private bool validateULN()
        {
            string message = Cache.UserInterfaceLabel("Invalid ULN");
            bool valid = true;
            // An empty ULN is allowed. Otherwise the ULN must be exactly 10 characters and contain
            // no letter.
            if (ULN != "")
            {
                // Example: "123456789" fails on length, "12345abcde" fails because it contains
                // letters (matched in any case), and "1234-56789" passes, since other characters
                // are not rejected.
                if (Regex.IsMatch(ULN, @"([a-z])", RegexOptions.IgnoreCase) || ULN.Length!=10)
                {
                    uln.ValidationFailureDescription = message;
                    valid = false;
                }
            }
            return valid;
        }

        /// <summary>
        /// Checks for the valid enrolment status conditions
        /// </summary>
        private bool validateEnrolmentStatus()
        {
            bool valid = true;
            // A student with no earlier status, such as a new one, can take any status.
            if (dfesEnrolmentStatus.PreviousIsNull)
            {
                return true;
            }
            DFESEnrolmentStatus originalStatus = dfesEnrolmentStatus.PreviousValue as DFESEnrolmentStatus;
            if (originalStatus != null)
            {
                string oriStatusCode = originalStatus.Code;
                string newStatusCode = this.DFESEnrolmentStatus.Code;

                // A "Guest" status cannot change. Leaving "Future" requires an admission date that
                // is not in the future. "On Roll", "Main" and "Subsid" cannot move to "Future" or
                // "Guest". Any other earlier code is accepted.
                switch (oriStatusCode)
                {
                    case "Guest":
                        if (newStatusCode != "Guest")
                        {
                            this.ValidationErrors.Add(new ValidationError(
                                                          Cache.UserInterfaceLabel("Enrolment status for Guest student could not be changed"), "", null));
                            valid = false;
                        }
                        break;

                    case "Future":
                        if (newStatusCode != "Future")
                        {
                            valid = validateDateOfAdmission();
                        }
                        break;

                    case "On Roll":
                    case "Main":
                    case "Subsid":
                        if ((newStatusCode == "Future") || (newStatusCode == "Guest"))
                        {
                            this.ValidationErrors.Add(new ValidationError(
                                                          Cache.UserInterfaceLabel("Current student cannot be changed to Future or Guest")
                                                          , "", null));
                            valid = false;
                        }
                        break;
                }
            }
            return valid;
        }

        /// <summary>
        /// bind UPN for validation against a valid UPN.  This allows temporary UPN's to be
        /// entered through import programs etc
        /// </summary>
        public void BindUPNValidation()
        {
            upn.ValidationDelegate = new Valid(ValidateUPN);
        }

        public void UnBindUPNValidation()
        {
            // With the delegate removed, the UPN attribute no longer runs ValidateUPN, so a
            // temporary or ill-formed UPN can be held.
            upn.ValidationDelegate = null;
        }

        /// <summary>
        /// figure out and set the value of currentUPN - must be called after the UPN is bound
        /// to the attribute
        ///
        /// this is because when a temporary UPN is imported the current UPN must be figured
        /// out from the attribute value rather than having been set from an original UPN
        /// </summary>
        private void setCurrentUPN()
        {
            // Anything other than exactly 13 characters, empty included, counts as no UPN.
            if (UPN == "" || UPN.Length != 13)
            {
                currentUPN = UPNEnum.None;
            }
            else
            {
                string checkDigit = this.UPN.Substring(12, 1);
                // The 13th character decides the kind. A letter from a to z other than i, o or s,
                // in either case, marks a temporary UPN; any other character marks a full UPN. For
                // example, a value ending in "B" is temporary and one ending in "7" is full.
                currentUPN = Regex.IsMatch(checkDigit, @"([a-hj-np-rt-z])", RegexOptions.IgnoreCase) ? UPNEnum.TemporaryUPN : UPNEnum.UPN;
            }
        }

        /// <summary>
        /// This validates a single UPN.  If the UPN has something wrong with it, it
        /// will return false.  Otherwise it just returns true.
        /// </summary>
        public static bool IsValidUPN(string strUpn)
        {
            bool valid = true;
            // Surrounding spaces are removed before the length check, so " P000000000001 " is
            // judged as "P000000000001".
            strUpn = strUpn.Trim(); // Removes whitespace from the string

            // If the UPN has too many or not enough characters, bin it now
            if (strUpn.Length != 13)
                valid = false;

            // If the UPN has invalid characters then return false now, don't need to carry on
            if (valid)
            {
                // Both patterns are case-sensitive. With the length fixed at 13, they require an
                // uppercase letter other than I, O or S followed either by 12 digits or by 11
                // digits and another such letter.
                if (!Regex.IsMatch(strUpn, @"[A-HJ-NP-RT-Z](\d{12})") && !Regex.IsMatch(strUpn, @"[A-HJ-NP-RT-Z](\d{11})[A-HJ-NP-RT-Z]"))
                {
                    // The remaining 12 digits are the same as for the old UPN should be all numbers
                    valid = false;
                }

            }

            // OK start calculating whether the UPN is a valid one
            if (valid)
            {
                int CheckNumber = Student.CalculateUPNCheckChar(strUpn);

                string CheckAlpha = Student.GetAlphaForUPNNumber(CheckNumber);

                // The first character must equal the check letter computed from the other twelve.
                // For example, "P000000000001" passes, because its check number is 13 and 13 maps
                // to "P".
                if (strUpn.Substring(0, 1) != CheckAlpha)
                {
                    valid = false;
                }
            }

            return valid;

        }

        public static int CalculateUPNCheckChar(string upn)
        {
            int iTotal = 0;
            int iCharValue;


            // Characters 2 to 13 are weighted 2 to 13. Digits count as their own value, and
            // letters count from A=0 to Z=22, skipping I, O and S. For "P000000000001" only the
            // last character adds anything, 1 × 13 = 13, and 13 % 23 = 13. Unlisted characters
            // count as 0.
            for (int i = 1; i <= 12; i++)
            {
                switch (upn.Substring(i, 1))
                {
                    case "0":
                        iCharValue = 0;
                        break;

                    case "1":
                        iCharValue = 1;
                        break;

                    case "2":
                        iCharValue = 2;
                        break;

                    case "3":
                        iCharValue = 3;
                        break;

                    case "4":
                        iCharValue = 4;
                        break;

                    case "5":
                        iCharValue = 5;
                        break;

                    case "6":
                        iCharValue = 6;
                        break;

                    case "7":
                        iCharValue = 7;
                        break;

                    case "8":
                        iCharValue = 8;
                        break;

                    case "9":
                        iCharValue = 9;
                        break;

                    case "A":
                        iCharValue = 0;
                        break;

                    case "B":
                        iCharValue = 1;
                        break;

                    case "C":
                        iCharValue = 2;
                        break;

                    case "D":
                        iCharValue = 3;
                        break;

                    case "E":
                        iCharValue = 4;
                        break;

                    case "F":
                        iCharValue = 5;
                        break;

                    case "G":
                        iCharValue = 6;
                        break;

                    case "H":
                        iCharValue = 7;
                        break;

                    case "J":
                        iCharValue = 8;
                        break;

                    case "K":
                        iCharValue = 9;
                        break;

                    case "L":
                        iCharValue = 10;
                        break;

                    case "M":
                        iCharValue = 11;
                        break;

                    case "N":
                        iCharValue = 12;
                        break;

                    case "P":
                        iCharValue = 13;
                        break;

                    case "Q":
                        iCharValue = 14;
                        break;

                    case "R":
                        iCharValue = 15;
                        break;

                    case "T":
                        iCharValue = 16;
                        break;

                    case "U":
                        iCharValue = 17;
                        break;

                    case "V":
                        iCharValue = 18;
                        break;

                    case "W":
                        iCharValue = 19;
                        break;

                    case "X":
                        iCharValue = 20;
                        break;

                    case "Y":
                        iCharValue = 21;
                        break;

                    case "Z":
                        iCharValue = 22;
                        break;

                    default:
                        iCharValue = 0;
                        break;

                }

                iTotal = iTotal + (iCharValue * (i + 1));
            }

            return (iTotal % 23);   // Returns the result of the modulus (remainder) 23 operation
        }

        public static string GetAlphaForUPNNumber(int ThisNum)
        {
            char AlphaValue = '\0';

            // Maps 0 to 22 onto the 23 letters A to Z without I, O and S, the same order
            // CalculateUPNCheckChar uses. Any other number leaves the null character.
            switch (ThisNum)
            {
                case 0:
                    AlphaValue = 'A';
                    break;

                case 1:
                    AlphaValue = 'B';
                    break;

                case 2:
                    AlphaValue = 'C';
                    break;

                case 3:
                    AlphaValue = 'D';
                    break;

                case 4:
                    AlphaValue = 'E';
                    break;

                case 5:
                    AlphaValue = 'F';
                    break;

                case 6:
                    AlphaValue = 'G';
                    break;

                case 7:
                    AlphaValue = 'H';
                    break;

                case 8:
                    AlphaValue = 'J';
                    break;

                case 9:
                    AlphaValue = 'K';
                    break;

                case 10:
                    AlphaValue = 'L';
                    break;

                case 11:
                    AlphaValue = 'M';
                    break;

                case 12:
                    AlphaValue = 'N';
                    break;

                case 13:
                    AlphaValue = 'P';
                    break;

                case 14:
                    AlphaValue = 'Q';
                    break;

                case 15:
                    AlphaValue = 'R';
                    break;

                case 16:
                    AlphaValue = 'T';
                    break;

                case 17:
                    AlphaValue = 'U';
                    break;

                case 18:
                    AlphaValue = 'V';
                    break;

                case 19:
                    AlphaValue = 'W';
                    break;

                case 20:
                    AlphaValue = 'X';
                    break;

                case 21:
                    AlphaValue = 'Y';
                    break;

                case 22:
                    AlphaValue = 'Z';
                    break;

            }

            return AlphaValue.ToString();
        }

        /// <summary>
        /// method all inherited entities will have - this doesn't appear in the learnerUPN entity
        /// </summary>
        protected override void setInformationDomain()
        {
            // The person ID has no information domain. NHS number and blood group use the medical
            // domain, and every other person attribute set here uses the learner names domain.
            personID.InformationDomain = InformationDomainEnum.None;
            surname.InformationDomain = InformationDomainEnum.LearnerNames;
            forename.InformationDomain = InformationDomainEnum.LearnerNames;
            middleName.InformationDomain = InformationDomainEnum.LearnerNames;
            chosenName.InformationDomain = InformationDomainEnum.LearnerNames;
            legalSurname.InformationDomain = InformationDomainEnum.LearnerNames;
            title.InformationDomain = InformationDomainEnum.LearnerNames;
            gender.InformationDomain = InformationDomainEnum.LearnerNames;
            role.InformationDomain = InformationDomainEnum.LearnerNames;
            dateOfBirth.InformationDomain = InformationDomainEnum.LearnerNames;
            age.InformationDomain = InformationDomainEnum.LearnerNames;

            // NHSNumber is in the LearnerMedicalInfo domain as it can be entered/ updated through Med. screen on maintain students
            nhsNumber.InformationDomain = InformationDomainEnum.LearnerMedicalInfo;
            // bloodgroup is in the LearnerMedicalInfo domain as it can be entered/updated through Med. screen on maintain students
            bloodGroup.InformationDomain = InformationDomainEnum.LearnerMedicalInfo;
            dateOfDeath.InformationDomain = InformationDomainEnum.LearnerNames;
        }

        /// <summary>
        /// Returns true if the student's current school history has a leaving date
        /// in the past.  Returns false otherwise.
        /// </summary>
        /// <returns></returns>
        public bool IsLeaver
        {
            get
            {
                bool isLeaver = false;
                StudentSchoolHistory s = this.SchoolHistoryDetails.CurrentSchoolHistory;
                // A leaver needs a current school history whose leaving date is set and already
                // past, and whose admission date is before today. The MinValue test matters
                // because an unset leaving date is also earlier than now.
                if (s != null && s.DOL < DateTime.Now)
                {
                    if (s.DOA.Date < DateTime.Now.Date && s.DOL != DateTime.MinValue)
                    {
                        isLeaver = true;
                    }
                }
                return isLeaver;
            }
        }

        /// <summary>
        /// Returns true if the student's admission date is not in the past.
        /// Returns false otherwise.
        /// </summary>
        /// <returns></returns>
        public bool IsFuture
        {
            get
            {
                bool isFuture;
                StudentSchoolHistory studentSchoolHistory = this.SchoolHistoryDetails.CurrentSchoolHistory;

                if (studentSchoolHistory != null)
                {
                    // Compared with DateTime.Now, so an admission at midnight today is not counted
                    // as future. Without a current school history, the student's own admission
                    // date is used.
                    isFuture = studentSchoolHistory.DOA >= DateTime.Now;
                }
                else
                {
                    isFuture = this.DateOfAdmission >= DateTime.Now;
                }

                return isFuture;
            }
        }

        public void SetReadOnly()
        {
            // Marks every attribute of this student read-only, then each collection and sub-entity
            // in turn.
            new AttributesCollection(this).SetAllReadOnly(true);
            this.Siblings.SetReadOnly();
            this.UDFValues.SetReadOnly();
            this.StudAddresses.SetReadOnly();
            this.Communication.SetReadOnly();
            this.StudentContacts.SetReadOnly();
            this.MedicalDetails.SetReadOnly();
            this.MedicalPractises.ReadOnly = true;
            this.MedicalEvents.ReadOnly = true;
            this.MedicalConditions.SetReadOnly();
            this.CulturalDetails.SetReadOnly();
            this.AdditionalInformation.SetReadOnly();
            this.SchoolHistoryDetails.SetReadOnly();
        }

        public string GetLastAdNo
        {
            get
            {
                // Returns "0" when no earlier history at a school with status "S" has an admission
                // number. Otherwise it gives the number from the one with the latest admission
                // date; latestDOA holds that admission date.
                string adNo = "0";
                DateTime latestDOA = DateTime.MinValue;
                foreach (StudentSchoolHistory SH in this.SchoolHistories.Value)
                {
                    if (SH.Current == "F")
                    {
                        if (SH.School.Status == "S")
                        {
                            if (SH.DOA > latestDOA)
                            {
                                if (!SH.DOAAttribute.IsNull)
                                {
                                    if (!"".Equals(SH.AdmissionNumber))
                                    {
                                        adNo = SH.AdmissionNumber;
                                        latestDOA = SH.DOA;
                                    }
                                }
                            }
                        }
                    }
                }
                return adNo;
            }
        }

        #endregion

        #region School History

        public void UpdateCurrentSchoolHistory()
        {
            // Passes the admission date attribute and the current enrolment status to the school
            // history details, which apply them to the current history.
            this.SchoolHistoryDetails.UpdateCurrentSchoolHistory(dateOfAdmission,
                                                                 this.DFESEnrolmentStatus);
        }

        public SchoolHistoryDetails SchoolHistoryDetails
        {
            get
            {
                return schoolHistoryDetails;
            }
            set
            {
                schoolHistoryDetails = value;
            }
        }

        public PreviousYearExperinces PreviousYearExperinces
        {
            get
            {
                return previousYearExperinces;
            }
            set
            {
                previousYearExperinces = value;
            }
        }

        public StudentSchoolHistorys SchoolHistories
        {
            get
            {
                // Goes through schoolHistoryDetails, which doPopulate replaces; a reference kept
                // from before loading points to the old collection.
                return schoolHistoryDetails.SchoolHistories;
            }
        }

        /// <summary>
        /// expected start date at the student's destination on leaving
        /// </summary>
        public DateAttribute DestinationExpectedStartDateAttribute
        {
            get { return schoolHistoryDetails.DestinationExpectedStartDateAttribute; }
        }

        /// <summary>
        /// DOL
        /// </summary>
        public DateAttribute DateOfLeavingAttribute
        {
            get { return schoolHistoryDetails.DateOfLeavingAttribute; }
        }

        /// <summary>
        /// student's leaving reason
        /// </summary>
        public EntityAttribute LeavingReasonAttribute
        {
            get { return schoolHistoryDetails.LeavingReasonAttribute; }
        }

        /// <summary>
        /// student's disability
        /// </summary>
        public EntityAttribute StudentDisabilityAttribute
        {
            get { return studentdisability; }
            set { studentdisability = value; }
        }

        /// <summary>
        /// stores in Y and N - yes or no
        /// </summary>
        public EntityAttribute PreviousYearExpAttribute
        {
            get { return schoolHistoryDetails.PreviousYearExpAttribute; }
        }

        /// <summary>
        /// student's destination on leaving
        /// </summary>
        public EntityAttribute DestinationAttribute
        {
            get { return schoolHistoryDetails.DestinationAttribute; }
        }

        /// <summary>
        ///
        /// </summary>
        public StringAttribute DestinationTextAttribute
        {
            get { return schoolHistoryDetails.DestinationTextAttribute; }
        }

        /// <summary>
        /// student's destination on leaving
        /// </summary>
        public School DestinationInstitution
        {
            get { return schoolHistoryDetails.DestinationInstitution; }
        }


        /// <summary>
        ///
        /// </summary>
        public StringAttribute RegSureStartAttribute
        {
            get { return schoolHistoryDetails.RegSureStartAttribute; }
        }

        /// <summary>
        ///
        /// </summary>
        public StringAttribute AttendanceSureStartAttribute
        {
            get { return schoolHistoryDetails.AttendanceSureStartAttribute; }
        }

        /// <summary>
        ///
        /// </summary>
        public BoolAttribute StudentTakingGapYearAttribute
        {
            get
            {
                return schoolHistoryDetails.StudentTakingGapYearAttribute;
            }
        }

        /// <summary>
        ///
        /// </summary>
        public DateTime DateOfLeaving
        {
            get { return DateOfLeavingAttribute.Value; }
            set { DateOfLeavingAttribute.Value = value; }
        }

        /// <summary>
        /// creates empty school history details for a student
        /// </summary>
        private void createEmptySchoolHistoryDetails()
        {
            // New empty school history details come with a new date of leaving attribute, so the
            // date order check is hooked again here.
            previousYearExperinces = new PreviousYearExperinces();
            schoolHistoryDetails = new SchoolHistoryDetails();
            DateOfLeavingAttribute.ValidationDelegate
                += new Valid(validateDOAAndDOL);
        }

        /// <summary>
        ///
        /// </summary>
        public EntityAttribute GroundsForRemovalAttribute
        {
            get { return schoolHistoryDetails.GroundForRemovalAttribute; }
        }
        #endregion

        #region Registration Details

        public void SetRegGroup(DateTimeAttribute startDate, DateTimeAttribute endDate)
        {
            // The same pattern holds for each Set*Group method: the attribute's value, with its
            // date range, is recorded in regDetails, then the attribute is set back to the group
            // regDetails now treats as current, and its change flag is cleared so the change is
            // held in regDetails.
            regDetails.SetRegGroup(regGroup.Value, startDate, endDate);
            RegGroupAttribute.Value = regDetails.CurrentRegGroup;
            RegGroupAttribute.ClearChangeFlag();
        }

        public void SetEducatedInAnotherSite(DateTimeAttribute startDate, DateTimeAttribute endDate)
        {
            regDetails.SetEducatedInAnotherSite(this.EducatedInAnotherSite, startDate, endDate);
            SetEducatedInAnotherSiteAbstractGroup = regDetails.CurrentEducatedInAnotherSite;
            m_EducatedInAnotherSiteFlagAttribute.ClearChangeFlag();
        }

        public void SetYearGroup(DateTimeAttribute startDate, DateTimeAttribute endDate)
        {
            regDetails.SetYearGroup(yearGroup.Value, startDate, endDate);
            YearGroupAttribute.Value = regDetails.CurrentYearGroup;
            YearGroupAttribute.ClearChangeFlag();
        }

        public void SetNCYearGroup(DateTimeAttribute startDate, DateTimeAttribute endDate)
        {
            regDetails.SetNCYearGroup(nationalCurriculumYear.Value, startDate, endDate);
            NationalCurriculumYearAttribute.Value = regDetails.CurrentNcYear;
            NationalCurriculumYearAttribute.ClearChangeFlag();
        }

        public void SetHouseGroup(DateTimeAttribute startDate, DateTimeAttribute endDate)
        {
            regDetails.SetHouseGroup(house.Value, startDate, endDate);
            HouseAttribute.Value = regDetails.CurrentHouse;
            HouseAttribute.ClearChangeFlag();
        }

        public void SetAttModeGroup(DateTimeAttribute startDate, DateTimeAttribute endDate)
        {
            regDetails.SetAttModeGroup(attendanceMode.Value, startDate, endDate);
            AttendanceModeAttribute.Value = regDetails.CurrentAttendanceMode;
            AttendanceModeAttribute.ClearChangeFlag();
        }

        public void SetBoarderGroup(DateTimeAttribute startDate, DateTimeAttribute endDate)
        {
            regDetails.SetBoarderGroup(boarder.Value, startDate, endDate);
            BoarderAttribute.Value = regDetails.CurrentBoarderStatus;
            BoarderAttribute.ClearChangeFlag();
        }

        public void initialiseRegistrationDetails()
        {
            // Copies each current group from regDetails into the student's attribute and clears
            // its change flag, so loaded values do not count as edits.
            NationalCurriculumYearAttribute.Value = regDetails.CurrentNcYear;
            NationalCurriculumYearAttribute.ClearChangeFlag();
            YearGroupAttribute.Value = regDetails.CurrentYearGroup;
            YearGroupAttribute.ClearChangeFlag();
            RegGroupAttribute.Value = regDetails.CurrentRegGroup;
            RegGroupAttribute.ClearChangeFlag();
            HouseAttribute.Value = regDetails.CurrentHouse;
            HouseAttribute.ClearChangeFlag();
            BoarderAttribute.Value = regDetails.CurrentBoarderStatus;
            BoarderAttribute.ClearChangeFlag();
            AttendanceModeAttribute.Value = regDetails.CurrentAttendanceMode;
            AttendanceModeAttribute.ClearChangeFlag();
            SetEducatedInAnotherSiteAbstractGroup = regDetails.CurrentEducatedInAnotherSite;
            m_EducatedInAnotherSiteFlagAttribute.ClearChangeFlag();
        }

        /// <summary>
        /// resets the group attriutes based on the dates given.
        /// This method is only used from Student Page Level Logic class
        /// as there is no current way of resettting the groups based on a different date my Maintain Students
        /// </summary>
        public void SetValuesForLeaver(DateTime effectiveDate)
        {
            // resetDate stays at MinValue, and nothing changes, unless one of the two cases below
            // sets it.
            DateTime resetDate = new DateTime();
            // For future students with more than one history: a history that covers effectiveDate
            // sets the reset date to it and ends the loop. Otherwise the latest leaving date seen
            // so far is kept.
            if (IsFuture && SchoolHistories.Value.Count > 1
                && this.SchoolHistoryDetails.SchoolHistories.Value != null)
            {
                foreach (StudentSchoolHistory studentSch in this.SchoolHistoryDetails.SchoolHistories.Value)
                {
                    if (studentSch.DOA <= effectiveDate)
                    {
                        if (studentSch.DOL.Equals(DateTime.MinValue) || studentSch.DOL > effectiveDate)
                        {
                            resetDate = effectiveDate;
                            break;
                        }
                    }
                    if (studentSch.DOL > resetDate)
                    {
                        resetDate = studentSch.DOL;
                    }
                }
            }

            // For leavers the date of leaving wins over anything chosen above.
            if (IsLeaver && !DateOfLeavingAttribute.IsNull)
            {
                resetDate = this.DateOfLeavingAttribute.Value;
            }

            if (!resetDate.Equals(DateTime.MinValue))
            {

                int baseGroupID = 0;
                // Each dated collection is looked up at the reset date, and its BaseGroupID is
                // turned into the cached group. Attributes whose collection has no entry for that
                // date keep their value.
                if (regDetails.YearGroups[resetDate] != null)
                {
                    baseGroupID = regDetails.YearGroups[resetDate].BaseGroupID;
                    YearGroupAttribute.Value = GroupCache.YearGroups.ItemByID(baseGroupID) as AbstractGroup;
                }

                if (regDetails.RegGroups[resetDate] != null)
                {
                    baseGroupID = regDetails.RegGroups[resetDate].BaseGroupID;
                    RegGroupAttribute.Value = GroupCache.RegistrationGroups.ItemByID(baseGroupID) as AbstractGroup;
                }

                if (regDetails.NCYears[resetDate] != null)
                {
                    baseGroupID = regDetails.NCYears[resetDate].BaseGroupID;
                    NationalCurriculumYearAttribute.Value = GroupCache.NationalCurriculumYears.ItemByID(baseGroupID) as AbstractGroup;
                }

                if (regDetails.Houses[resetDate] != null)
                {
                    baseGroupID = regDetails.Houses[resetDate].BaseGroupID;
                    HouseAttribute.Value = GroupCache.Houses.ItemByID(baseGroupID) as AbstractGroup;
                }

                if (regDetails.BoarderStatusCollection[resetDate] != null)
                {
                    baseGroupID = regDetails.BoarderStatusCollection[resetDate].BaseGroupID;
                    BoarderAttribute.Value = GroupCache.Boarders.ItemByID(baseGroupID) as AbstractGroup;
                }
                // The reset values become the unchanged state.
                ClearChangeFlags();
            }
        }

        public void SetNullValuesForReadmit()
        {
            YearGroupAttribute.Value = null;
            RegGroupAttribute.Value = null;
            NationalCurriculumYearAttribute.Value = null;
            HouseAttribute.Value = null;
            BoarderAttribute.Value = null;

            // Group attributes are emptied and the registration details are cleared for
            // readmission; the change flags are then cleared so this reset does not count as an
            // edit.
            regDetails.ClearForReadmit();
            ClearChangeFlags();
        }

        public void createEmptyRegistrationDetails()
        {
            regDetails = new StudentRegistrationDetails();
        }

        public void UpdateHistoricalDoa()
        {
            // A missing admission date becomes DBMinDate and a missing leaving date DBMaxDate
            // before both are passed on.
            DateTime doa = DateOfAdmissionAttribute.IsNull ? Cache.DBMinDate : this.DateOfAdmission;
            DateTime doL = DateOfLeavingAttribute.IsNull ? Cache.DBMaxDate : DateOfLeavingAttribute.Value;
            DateTime effDate = this.EffectiveDate;

            if (!viewingEducationHistory)
            {
                // Unless history is being viewed, the lookup date becomes the admission date, or
                // today when there is none.
                effDate = this.DateOfAdmissionAttribute.IsNull ? System.DateTime.Now.Date : this.DateOfAdmission;
            }
            regDetails.UpdateDoa(doa, doL);
            culturalDetails.UpdateDoa(doa, doL);

            // Only when adding or readmitting a student with a future admission: every group or
            // cultural entry that is current at the lookup date is passed to RemoveNonConcurrent
            // with the span from today (registration) or now (cultural) to one minute before the
            // admission.
            if (addingStudentDetails())
            {
                if (this.DateOfAdmission > System.DateTime.Today.Date)
                {
                    if (regDetails.RegGroups[effDate] != null)
                        regDetails.RegGroups.RemoveNonConcurrent(regDetails.RegGroups[effDate].MemBaseGroup, System.DateTime.Today, doa.AddMinutes(-1));
                    if (regDetails.YearGroups[effDate] != null)
                        regDetails.YearGroups.RemoveNonConcurrent(regDetails.YearGroups[effDate].MemBaseGroup, System.DateTime.Today, doa.AddMinutes(-1));
                    if (regDetails.NCYears[effDate] != null)
                        regDetails.NCYears.RemoveNonConcurrent(regDetails.NCYears[effDate].MemBaseGroup, System.DateTime.Today, doa.AddMinutes(-1));
                    if (regDetails.AttendanceModes[effDate] != null)
                        regDetails.AttendanceModes.RemoveNonConcurrent(regDetails.AttendanceModes[effDate].MemBaseGroup, System.DateTime.Today, doa.AddMinutes(-1));
                    if (regDetails.EducatedInAnotherSites[effDate] != null)
                        regDetails.EducatedInAnotherSites.RemoveNonConcurrent(regDetails.EducatedInAnotherSites[effDate].MemBaseGroup, System.DateTime.Today, doa.AddMinutes(-1));
                    if (regDetails.BoarderStatusCollection[effDate] != null)
                        regDetails.BoarderStatusCollection.RemoveNonConcurrent(regDetails.BoarderStatusCollection[effDate].MemBaseGroup, System.DateTime.Today, doa.AddMinutes(-1));
                    if (regDetails.Houses[effDate] != null)
                        regDetails.Houses.RemoveNonConcurrent(regDetails.Houses[effDate].MemBaseGroup, System.DateTime.Today, doa.AddMinutes(-1));

                    if (culturalDetails.Ethnicities[effDate] != null)
                        culturalDetails.Ethnicities.RemoveNonConcurrent(culturalDetails.Ethnicities[effDate].MemBaseGroup, System.DateTime.Now, doa.AddMinutes(-1));
                    if (culturalDetails.EthnicSources[effDate] != null)
                        culturalDetails.EthnicSources.RemoveNonConcurrent(culturalDetails.EthnicSources[effDate].MemBaseGroup, System.DateTime.Now, doa.AddMinutes(-1));
                    if (culturalDetails.LanguageSources[effDate] != null)
                        culturalDetails.LanguageSources.RemoveNonConcurrent(culturalDetails.LanguageSources[effDate].MemBaseGroup, System.DateTime.Now, doa.AddMinutes(-1));
                    if (culturalDetails.Religions[effDate] != null)
                        culturalDetails.Religions.RemoveNonConcurrent(culturalDetails.Religions[effDate].MemBaseGroup, System.DateTime.Now, doa.AddMinutes(-1));
                    if (culturalDetails.Languages[effDate] != null)
                        culturalDetails.Languages.RemoveNonConcurrent(culturalDetails.Languages[effDate].MemBaseGroup, System.DateTime.Now, doa.AddMinutes(-1));
                    if (culturalDetails.MotherTongues[effDate] != null)
                        culturalDetails.MotherTongues.RemoveNonConcurrent(culturalDetails.MotherTongues[effDate].MemBaseGroup, System.DateTime.Now, doa.AddMinutes(-1));
                    if (culturalDetails.EngAsAddLanguages[effDate] != null)
                        culturalDetails.EngAsAddLanguages.RemoveNonConcurrent(culturalDetails.EngAsAddLanguages[effDate].MemBaseGroup, System.DateTime.Now, doa.AddMinutes(-1));
                }
            }
        }

        public void UpdateHistoricalDol()
        {
            DateTime doa = DateOfAdmissionAttribute.IsNull ? Cache.DBMinDate : this.DateOfAdmission;
            DateTime doL = DateOfLeavingAttribute.IsNull ? Cache.DBMaxDate : DateOfLeavingAttribute.Value;

            // UpdateDol takes the leaving date first, the reverse of UpdateDoa's argument order.
            regDetails.UpdateDol(doL, doa);
            culturalDetails.UpdateDol(doL, doa);
        }
        #endregion

        #region Boarder Status

        ///<summary>
        /// student's boarder status
        ///</summary>
        public Boarder Boarder
        {
            get { return this.boarder.Value as Boarder; }
            set { this.boarder.Value = value; }
        }

        #endregion

        #region Cultural Details

        /// <summary>
        /// initlialises the critical cultural details
        /// </summary>
        public void initialiseCulturalDetails()
        {
            culturalDetails.InitialiseCulturalDetails();
            // The NEWBES entry date limits use the same defaults as in Valid: DBMinDate for a
            // missing date of birth or date of admission.
            culturalDetails.SetDateofEntryNEWBESMinMaxValues(DateOfBirthAttribute.IsNull ? Cache.DBMinDate : DateOfBirth,
                         DateOfAdmissionAttribute.IsNull ? Cache.DBMinDate : DateOfAdmission);
        }

        public void createEmptyCulturalDetails()
        {
            culturalDetails = new StudentCulturalDetails();
        }

        /// <summary>
        ///
        /// </summary>
        public void SetEthnicity(DateTimeAttribute startDate, DateTimeAttribute endDate)
        {
            // The same pattern holds for each cultural setter: the attribute value is recorded in
            // culturalDetails for the given dates, then the attribute is set to the value
            // culturalDetails now treats as current, and its change flag is cleared.
            culturalDetails.SetEthnicty(EthnicityAttribute.Value, startDate, endDate);
            EthnicityAttribute.Value = culturalDetails.CurrentEthnicity;
            EthnicityAttribute.ClearChangeFlag();
        }

        /// <summary>
        ///
        /// </summary>
        public void SetEthnicSource(DateTimeAttribute startDate, DateTimeAttribute endDate)
        {
            culturalDetails.SetEthnicSource(EthnicDatasourceAttribute.Value, startDate, endDate);
            EthnicDatasourceAttribute.Value = culturalDetails.CurrentEthnicDataSrc;
            EthnicDatasourceAttribute.ClearChangeFlag();
        }

        /// <summary>
        ///
        /// </summary>
        public void SetLanguageSource(DateTimeAttribute startDate, DateTimeAttribute endDate)
        {
            culturalDetails.SetLanguageSource(LanguageSourceAttribute.Value, startDate, endDate);
            LanguageSourceAttribute.Value = culturalDetails.CurrentLanguageSource;
            LanguageSourceAttribute.ClearChangeFlag();
        }

        /// <summary>
        ///
        /// </summary>
        public void SetReligion(DateTimeAttribute startDate, DateTimeAttribute endDate)
        {
            culturalDetails.SetReligion(ReligionAttribute.Value, startDate, endDate);
            ReligionAttribute.Value = culturalDetails.CurrentReligion;
            ReligionAttribute.ClearChangeFlag();
        }

        /// <summary>
        ///
        /// </summary>
        public void SetLanguage(DateTimeAttribute startDate, DateTimeAttribute endDate)
        {
            culturalDetails.SetLanguage(HomeLanguageAttribute.Value, startDate, endDate);
            HomeLanguageAttribute.Value = culturalDetails.CurrentLanguage;
            HomeLanguageAttribute.ClearChangeFlag();
        }

        /// <summary>
        /// Known as the 'DFESMotherTongue' attribute in Maintain Students
        /// </summary>
        public void SetMotherTongue(DateTimeAttribute startDate, DateTimeAttribute endDate)
        {
            culturalDetails.SetMotherTongue(DFESMotherTongueAttribute.Value, startDate, endDate);
            DFESMotherTongueAttribute.Value = culturalDetails.CurrentMotherTongue;
            DFESMotherTongueAttribute.ClearChangeFlag();
        }

        /// <summary>
        /// Known as the 'DFESEal' attribute in Maintain Students
        /// </summary>
        public void SetEngAsAditionalLanguage(DateTimeAttribute startDate, DateTimeAttribute endDate)
        {
            culturalDetails.SetEngAsAditionalLanguage(DFESEalAttribute.Value, startDate, endDate);
            DFESEalAttribute.Value = culturalDetails.CurrentEngAsAdditionalLanguage;
            DFESEalAttribute.ClearChangeFlag();
        }
        #endregion

        #region Medical Details

        ///<summary>
        ///
        /// </summary>
        public StudentMedicalDetails MedicalDetails
        {
            get { return medicalDetails; }
            set { medicalDetails = value; }
        }

        /// <summary>
        /// when adding a new student, we don't populate all settings
        /// </summary>
        public void createEmptyMedicalDetails()
        {
            // The medical details keep a reference to this student; doPopulate replaces them with
            // a version built from the loaded tables.
            medicalDetails = new StudentMedicalDetails(this);
        }

        /// <summary>
        ///
        /// </summary>
        public StudentMedicalNotes MedicalNotes
        {
            // These medical members come from medicalDetails, which doPopulate replaces, so they
            // must be read again after loading.
            get { return medicalDetails.MedicalNotes; }
        }

        /// <summary>
        ///
        /// </summary>
        public StudentMedicalConditions MedicalConditions
        {
            get { return medicalDetails.MedicalConditions; }
        }

        /// <summary>
        ///
        /// </summary>
        public StudentMedicalEvents MedicalEvents
        {
            get { return medicalDetails.MedicalEvents; }
        }

        /// <summary>
        ///
        /// </summary>
        public EntityCollectionAttribute DietaryNeedsAttribute
        {
            get { return medicalDetails.DietaryNeedsAttribute; }

        }

        /// <summary>
        /// checkbox on emergency contact tab
        /// </summary>
        public BoolAttribute EmergencyConsentAttribute
        {
            get { return medicalDetails.EmergencyConsentAttribute; }
        }

        /// <summary>
        ///
        /// </summary>
        public AgencyLinkedStudents MedicalPractises
        {
            get { return medicalDetails.MedicalPractises; }
        }

        /// <summary>
        ///
        /// </summary>
        public AgentSummaryCollection LinkedDoctors
        {
            get { return medicalDetails.LinkedDoctors; }
        }

        /// <summary>
        ///
        /// </summary>
        public StringAttribute DoctorSurgeryDescriptionAttribute
        {
            get
            {
                return medicalDetails.DoctorSurgeryDescriptionAttribute;
            }
        }
        #endregion

        #region Additional Information

        ///<summary>
        /// objects which are held in student entity
        ///</summary>

        public StudentAdditionalInformation AdditionalInformation
        {
            get { return additionalInformation; }
            set { additionalInformation = value; }
        }

        public void createEmptyAdditionalInformation()
        {
            // doPopulate replaces this empty object with one that carries the effective date and
            // PersonID.
            additionalInformation = new StudentAdditionalInformation();
        }

        public void initialiseAdditionalInformation()
        {
        }

        /// <summary>
        /// recoupment code
        /// </summary>
        public EntityAttribute RecoupmentAttribute
        {
            get { return additionalInformation.RecoupmentAttribute; }
        }

        /// <summary>
        /// travel modes
        /// </summary>
        public EntityCollectionAttribute TravelModesAttribute
        {
            get { return additionalInformation.TravelModesAttribute; }

        }

        /// <summary>
        ///
        /// </summary>
        public EntityCollectionAttribute MealsAttribute
        {
            get { return additionalInformation.MealsAttribute; }
        }

        /// <summary>
        ///
        /// </summary>
        public EntityAttribute ConnexionsAssentAttribute
        {
            get { return additionalInformation.ConnexionsAssentAttribute; }
        }

        /// <summary>
        ///
        /// </summary>
        public EntityAttribute YssaAttribute
        {
            get { return additionalInformation.YssaAttribute; }
        }

        /// <summary>
        /// Returns Service Children Education attribute(CTF5- Indicator of entitlement to school meals in England and Ministry of Defence funded school (Explains fee's in EoTAS) in Wales)
        /// </summary>
        public EntityAttribute ServiceChildrenEducationAttribute
        {
            get { return additionalInformation.ServiceChildrenEducationIndicatorsAttribute; }
        }

        public EntityAttribute SourceOfServiceChildrenAttribute
        {
            get { return additionalInformation.SourceofServiceChildrenAttribute; }
        }

        /// <summary>
        ///
        /// </summary>
        public BoolAttribute LEATransportAttribute
        {
            get { return additionalInformation.LEATransportAttribute; }
        }

        /// <summary>
        ///
        /// </summary>
        public EntityAttribute RouteAttribute
        {
            get { return additionalInformation.RouteAttribute; }
        }

        /// <summary>
        ///
        /// </summary>
        public IntegerAttribute RecoupmentIdAttribute
        {
            get { return additionalInformation.RecoupmentIdAttribute; }
        }

        /// <summary>
        ///
        /// </summary>
        public StringAttribute RecoupmentLEACodeAttribute
        {
            get { return additionalInformation.RecoupmentLEACodeAttribute; }
        }

        /// <summary>
        ///
        /// </summary>
        public StringAttribute RecoupmentLEADescriptionAttribute
        {
            get { return additionalInformation.RecoupmentLEADescriptionAttribute; }
        }

        /// <summary>
        ///
        /// </summary>
        public EntityAttribute HealthAndPhysicalActivitiesPref1Attribute
        {
            get { return additionalInformation.HealthAndPhysicalActivitiesPref1Attribute; }
        }

        /// <summary>
        ///
        /// </summary>
        public EntityAttribute HealthAndPhysicalActivitiesPref2Attribute
        {
            get { return additionalInformation.HealthAndPhysicalActivitiesPref2Attribute; }
        }
        #endregion

        #region FamilyDetails

        /// <summary>
        /// for new students when there isn't a family yet
        /// </summary>
        public StudentFamilyDetails FamilyDetails
        {
            get { return familyDetails; }
            set { familyDetails = value; }
        }

        public void initialiseFamilyDetails()
        {
            // clearing any change flags and read only properties
            studentContacts = familyDetails.StudentContacts;
            studentContacts.ClearChangeFlag();
            siblings = familyDetails.Siblings;

            mailingPoint.Value = familyDetails.MailingPoint;
            mailingPoint.ClearChangeFlag();
            salutation.Value = familyDetails.Salutation;
            salutation.ClearChangeFlag();
            addressee.Value = familyDetails.Addressee;
            addressee.ClearChangeFlag();
        }

        public void createEmptyFamilyDetails()
        {
            // The family details share this student's address collection.
            familyDetails = new StudentFamilyDetails
            {
                StudAddresses = this.StudAddresses
            };
        }

        /// <summary>
        /// true when the student is being added or readmitted, or the person is not yet a student
        /// </summary>
        private bool addingStudentDetails()
        {
            // Clearing the student role bit leaves Role unchanged only if that bit was not set.
            // For example, with the student bit 8, a role of 6 gives 6 and counts as adding, while
            // 14 gives 6 and does not. Readmission or a PersonID of 0 also counts as adding.
            int personRole = Role;
            return isReAdmitted || PersonID == 0
                   || (personRole & ~LookupCache.Roles[SYMETRO.Entities.Role.StudentCode].RoleBit) == Role;
        }
        #endregion

        #region Interface implementations

        public IContactRelations Contacts
        {
            // The interface members hand out the same contacts and address objects the student
            // uses, not copies.
            get { return studentContacts; }
        }

        public IAddressCollection AddressCollection
        {
            get { return studAddresses; }
        }

        public InformationDomainEnum FamilyDetailsInformationDomain
        {
            get { return InformationDomainEnum.LearnerContactsAndHome; }
        }

        StringAttribute IStudBasic.ForenameAttribute
        {
            // Explicit IStudBasic members return the base Person attributes directly.
            get { return base.ForenameAttribute; }
        }

        StringAttribute IStudBasic.ChosenNameAttribute
        {
            get { return base.ChosenNameAttribute; }
        }

        StringAttribute IStudBasic.LegalSurnameAttribute
        {
            get { return base.LegalSurnameAttribute; }
        }

        StringAttribute IStudBasic.SurnameAttribute
        {
            get { return base.SurnameAttribute; }
        }

        StringAttribute IStudBasic.MiddleNameAttribute
        {
            get { return base.MiddleNameAttribute; }
        }

        DateAttribute IStudBasic.DateOfBirthAttribute
        {
            get { return base.DateOfBirthAttribute; }
        }

        string IStudBasic.Age
        {
            get { return base.Age; }
        }

        EntityAttribute IStudBasic.GenderAttribute
        {
            get { return base.GenderAttribute; }
        }

        EntityAttribute IStudBasic.PronounAttribute
        {
            get { return base.PronounAttribute; }
        }

        EntityAttribute IStudBasic.TitleAttribute
        {
            get { return base.TitleAttribute; }
        }

        IntegerAttribute IStudBasic.PersonIDAttribute
        {
            get { return base.PersonIDAttribute; }
        }

        int IFamilyDetails.PersonID
        {
            get { return base.PersonID; }
        }

        #endregion
    }
}
