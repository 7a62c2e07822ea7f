using System;
using System.Data;
using Utility;
using UserMessageEvents;


namespace SYMETRO.Entities
{
	/// <summary>
	/// The StudentCache class holds all of the static data associated with the SYMETRO system.
	/// This is populated when the application starts.
	/// </summary>
	public class StudentCache
	{
		#region Constructor
		/// <summary>
		/// Ctor
		/// </summary>
		private StudentCache(){}
		#endregion Constructor

		#region Public Static Properties

	    public static bool Initialised => initialised;

	    /// <summary>
		/// Property that returns the part time base group ID
		/// </summary>
		public static int PartTimeBaseGroupID => partTimeBaseGroupID;

	    /// <summary>
		/// Property that returns the free meals base group ID
		/// </summary>
		public static int FreeMealsBaseGroupID => freeMealsBaseGroupID;

	    /// <summary>
		/// Property that returns the free school milk base group ID
		/// </summary>
		public static int FreeSchoolMilkBaseGroupID => freeSchoolMilkBaseGroupID;

	    /// <summary>
		/// Property that returns the free school transport base group ID
		/// </summary>
		public static int FreeSchoolTransportBaseGroupID => freeSchoolTransportBaseGroupID;

	    /// <summary>
		/// Gets the collection of academic years.
		/// </summary>
		public static ExclusionEvents AcademicYears => academicYears;

	    /// <summary>
		/// Gets the collection of terms.
		/// </summary>
		public static ExclusionEvents Terms => terms;

	    /// <summary>
		/// Gets the collection of terms.
		/// </summary>
		public static ExclusionEvents TermsInclusive => termsInclusive;

	    /// <summary>
		/// Returns a list of all the Positive behaviour types.
		/// </summary>
		public static PosBehaviourTypes PosBehaviourTypes => posBehaviourTypes;

	    public static PreviousYearExperinces PreYearExperinces => preYearExperinces;

	    /// <summary>
		/// Gets the collection of Negative behaviour types.
		/// </summary>
		public static NegBehaviourTypes NegBehaviourTypes => negBehaviourTypes;

	    /// <summary>
		/// Gets the collection of Positive outcomes.
		/// </summary>
		public static PosOutcomes PosOutcomes => posOutcomes;

	    /// <summary>
		/// Returns a list of all NegOutcomes.
		/// </summary>
		public static NegOutcomes NegOutcomes => negOutcomes;

	    /// <summary>
		/// Gets the collection of EventTimes.
		/// </summary>
		public static EventTimes EventTimes => eventTimes;

	    /// <summary>
		/// Gets the collection of EventLocations.
		/// </summary>
		public static EventLocations EventLocations => eventLocations;

	    /// <summary>
		/// Returns a list of all the EventSubjects.
		/// </summary>
		public static EventSubjects EventSubjects => eventSubjects;

	    /// <summary>
		/// Gets the collection of EventStatuss.
		/// </summary>
		public static EventStatuss EventStatuss => eventStatuss;

	    /// <summary>
		/// Gets the collection of ExclusionAppealResults.
		/// </summary>
		public static ExclusionAppealResults ExclusionAppealResults => exclusionAppealResults;

	    /// <summary>
		/// Gets the collection of ExclusionFinalReviewResults.
		/// </summary>
		public static ExclusionFinalReviewResults ExclusionFinalReviewResults => exclusionFinalReviewResults;

	    /// <summary>
		/// Gets the collection of ExclusionReasons.
		/// </summary>
		public static ExclusionReasons ExclusionReasons => exclusionReasons;

	    /// <summary>
		/// Gets the collection of ExclusionTypes.
		/// </summary>
		public static ExclusionTypes ExclusionTypes => exclusionTypes;

	    public static ServiceChildrenEducationIndicators ServiceChildrenEducationIndicators => serviceChildrenEducationIndicators;

	    public static SourceofServiceChildrens SourceofServiceChildrens => sourceofServiceChildrens;

	    public static SourceofLivingArrangements SourceofLivingArrangements => sourceoflivingArrangements;


	    public static LookUpTypes StudentDisaibilities => s_studentDisabilitues;

	    public static LookUpTypes StudentYoungCarerIdentifiers => s_studentYoungCarerIdentifiers;



	    /// <summary>
		/// Gets the collection of ExclusionSessions.
		/// </summary>
		public static ExclusionSessions ExclusionSessions => exclusionSessions;

	    /// <summary>
		/// Gets the collection of ConnexionsAssents.
		/// </summary>
		public static ConnexionsAssents ConnexionsAssents => connexionsAssents;

	    /// <summary>
		/// Gets the collection of AsylumStatuss.
		/// </summary>
		public static AsylumStatuss AsylumStatuss => asylumStatuss;

	    /// <summary>
		/// Gets the collection of NationalIdentitys.
		/// </summary>
		public static NationalIdentitys NationalIdentitys => nationalIdentitys;

	    /// <summary>
		/// Gets the collection of SpeakWelshs.
		/// </summary>
		public static SpeakWelshs SpeakWelshs => speakWelshs;

	    /// <summary>
		/// Gets the collection of WalesHomeWelshs.
		/// </summary>
		public static WalesHomeWelshs WalesHomeWelshs => walesHomeWelshs;

	    /// <summary>
		/// Gets the collection of WalesParentsWelshs.
		/// </summary>
		public static WalesParentsWelshs WalesParentsWelshs => walesParentsWelshs;

	    /// <summary>
		/// Gets the collection of WalesSiblingsWelshs.
		/// </summary>
		public static WalesSiblingsWelshs WalesSiblingsWelshs => walesSiblingsWelshs;

	    /// <summary>
		/// Gets the collection of WalesWelshDataSources.
		/// </summary>
		public static WalesWelshDataSources WalesWelshDataSources => walesWelshDataSources;

	    /// <summary>
		/// Gets the collection of WalesTaughtWelshs.
		/// </summary>
		public static WalesTaughtWelshs WalesTaughtWelshs => walesTaughtWelshs;

	    /// <summary>
		/// Returns the collection of NC year mappings
		/// </summary>
		public static NCYearMappings GetNCYearMappings => ncyearmappings;

	    /// <summary>
		/// Gets the collection of ConcessionTypes.
		/// </summary>
		public static ConcessionTypes ConcessionTypes => concessionTypes;

	    public static premiumTypes PremiumTypes => premiumTypes;

	    public static ReasonForEnrolments ReasonForEnrolments => reasonForEnrolments;

	    /// <summary>
		/// Gets the collection of ConcessionStatuss.
		/// </summary>
		public static ConcessionStatuss ConcessionStatuss => concessionStatuss;

	    /// <summary>
		/// Gets the collection of Concessions.
		/// </summary>
		public static Concessions Concessions => concessions;

	    /// <summary>
		/// Returns the ncyear start date
		/// </summary>
		public static NCYearStartDate NCYearStartDate => ncYearStartDate;

	    /// <summary>
		/// Returns the minimum and maximum age mapped NC Year collection
		/// </summary>
		public static NCYearAgeMappings NCYearAgeMappings => ncYearAgeMappings;

	    /// <summary>
		/// Gets the min age for all NC Years which are supported by cache
		/// </summary>
		public static int MinAge => m_MinAge;

	    /// <summary>
		/// Gets the max age for all NC Years which are supported by cache
		/// </summary>
		public static int MaxAge => m_MaxAge;

	    /// <summary>
		/// Gets the collection of StudentPLASCClassTypes.
		/// </summary>
		public static StudentPLASCClassTypes PLASCClassTypes => plascClassTypes;

	    public static StudentPLASCClassTypes PRUProviderStatus => pruProviderStatus;

	    /// <summary>
		/// Gets the collection of StudentTravellerTypes.
		/// </summary>
		public static TravellerTypes TravellerTypes => travellerTypes;

	    public static TravellerDataSources TravellerDataSources => travellerDataSources;

	    public static LearnerSupportCodes LearnerSupportCodes => learnerSupportCodes;

	    public static ServiceChildernConcernCodes ServiceChildernConcernCodes => serviceChildernCodes;

	    public static CountryCollection CountryUks => countryUks;

	    public static EnglishProficiencies ProficiencyEnglishCollection => profEnglishCollection;


	    public static APPlacementAssociations AssociationAP => associationAP;

	    public static APPlacementSettings SettingAP => settingAP;

	    public static APPrimaryPlacementReasons PrimaryPlacementAP => primaryPlacementAP;

	    /// <summary>
		/// Returns the census date
		/// </summary>
		public static DateTime CensusDate => censusDate;

	    public static PreviousNameChangeReasons PreviousNameChangeReasons => previousNameChangeReasons;

	    #endregion Public Static Properties

		#region Public Static Methods
		public static AbstractCollection GetPosBehaviourTypes(){
			return PosBehaviourTypes;
		}

		/// <summary>
		/// Returns the collection of negative behaviour
		/// types held within the cache.
		/// </summary>
		/// <returns></returns>
		public static AbstractCollection GetNegBehaviourTypes(){
			return NegBehaviourTypes;
		}

		/// <summary>
		/// Returns the collection of positive behaviour
		/// outcomes held within the cache.
		/// </summary>
		/// <returns></returns>
		public static AbstractCollection GetPosOutcomes(){
			return PosOutcomes;
		}

		/// <summary>
		/// Returns the collection of negative behaviour
		/// outcomes held within the cache.
		/// </summary>
		/// <returns></returns>
		public static AbstractCollection GetNegOutcomes(){
			return NegOutcomes;
		}

		/// <summary>
		/// Returns the collection of event times for
		/// behaviour issues.
		/// </summary>
		/// <returns></returns>
		public static AbstractCollection GetEventTimes(){
			return EventTimes;
		}

		/// <summary>
		/// Returns the collection of event locations for
		/// behaviour issues.
		/// </summary>
		/// <returns></returns>
		public static AbstractCollection GetEventLocations(){
			return EventLocations;
		}

		/// <summary>
		/// Returns the collection of event subjects for
		/// behaviour issues.
		/// </summary>
		/// <returns></returns>
		public static AbstractCollection GetEventSubjects(){
			return EventSubjects;
		}

		/// <summary>
		/// Returns the collection of event statuses for
		/// behaviour issues.
		/// </summary>
		/// <returns></returns>
		public static AbstractCollection GetEventStatuss(){
			return EventStatuss;
		}

		/// <summary>
		/// Returns the collection of exclusion appeal results
		/// for behaviour issues.
		/// </summary>
		/// <returns></returns>
		public static AbstractCollection GetExclusionAppealResults(){
			return ExclusionAppealResults;
		}

		/// <summary>
		/// Returns the collection of exclusion final review results
		/// for behaviour issues.
		/// </summary>
		/// <returns></returns>
		public static AbstractCollection GetExclusionFinalReviewResults(){
			return ExclusionFinalReviewResults;
		}

		/// <summary>
		/// Returns the collection of exclusion reasons
		/// for behaviour issues.
		/// </summary>
		/// <returns></returns>
		public static AbstractCollection GetExclusionReasons(){
			return ExclusionReasons;
		}

		/// <summary>
		/// Returns the collection of exclusion types
		/// for behaviour issues.
		/// </summary>
		/// <returns></returns>
		public static AbstractCollection GetExclusionTypes(){
			return ExclusionTypes;
		}

		/// <summary>
		/// Returns the collection of ServiceChildrenEducationIndicators
		/// </summary>
		/// <returns></returns>
		public static AbstractCollection GetServiceChildrenEducationIndicators()
		{
			return ServiceChildrenEducationIndicators;
		}
		
		/// <summary>
		/// Returns the collection of SourceofServiceChildrens
		/// </summary>
		/// <returns></returns>
		public static AbstractCollection GetSourceofServiceChildrens()
		{
			return sourceofServiceChildrens;
		}
		/// <summary>
		/// Returns the collection of SourceoflivingArrangements.
		/// </summary>
		/// <returns></returns>
		public static AbstractCollection GetSourceofLivingArrangements()
		{
			return sourceoflivingArrangements;
		}
		/// <summary>
		/// Returns the collection of StudentDisabilities
		/// </summary>
		/// <returns></returns>
		public static AbstractCollection GetStudentDisabilities()
		{
			return s_studentDisabilitues;
		}
        public static AbstractCollection GetStudentYoungCarerIdentifiers()
        {
            return s_studentYoungCarerIdentifiers;
        }
		/// <summary>
		/// Returns the collection of exclusion sessions
		/// for behaviour issues.
		/// </summary>
		/// <returns></returns>
		public static AbstractCollection GetExclusionSessions(){
			return ExclusionSessions;
		}

		/// <summary>
		/// Returns the collection of connexions assents
		/// for behaviour issues.
		/// </summary>
		/// <returns></returns>
		public static AbstractCollection GetConnexionsAssents(){
			return ConnexionsAssents;
		}

		/// <summary>
		/// Returns the collection of asylum statuses.
		/// </summary>
		/// <returns></returns>
		public static AbstractCollection GetAsylumStatuss(){
			return AsylumStatuss;
		}

		/// <summary>
		/// Returns the collection of national identities.
		/// </summary>
		/// <returns></returns>
		public static AbstractCollection GetNationalIdentitys(){
			return NationalIdentitys;
		}

		/// <summary>
		/// Returns the collection of SpeakWelshs.
		/// </summary>
		/// <returns></returns>
		public static AbstractCollection GetSpeakWelshs(){
			return SpeakWelshs;
		}

		/// <summary>
		/// Returns the collection of Homewelshs.
		/// </summary>
		/// <returns></returns>
		public static AbstractCollection GetWalesHomeWelshs(){
			return WalesHomeWelshs;
		}

		/// <summary>
		/// Returns the collection of ParentsWelshs.
		/// </summary>
		/// <returns></returns>
		public static AbstractCollection GetWalesParentsWelshs(){
			return WalesParentsWelshs;
		}

		/// <summary>
		/// Returns the collection of walesSiblingsWelshs.
		/// </summary>
		/// <returns></returns>
		public static AbstractCollection GetWalesSiblingsWelshs(){
			return WalesSiblingsWelshs;
		}

		/// <summary>
		/// Returns the collection of walesWelshDatesources.
		/// </summary>
		/// <returns></returns>
		public static AbstractCollection GetWalesWelshDataSources(){
			return WalesWelshDataSources;
		}

		/// <summary>
		/// Returns the collection of WalesTaughtWelshs.
		/// </summary>
		/// <returns></returns>
		public static AbstractCollection GetWalesTaughtWelshs(){
			return WalesTaughtWelshs;
		}

		/// <summary>
		/// Returns the collection of ConcessionTypes.
		/// </summary>
		/// <returns></returns>
		public static AbstractCollection GetConcessionTypes(){
			return ConcessionTypes;
		}

		public static AbstractCollection GetpremiumTypes(){
			return PremiumTypes;
		}

		public static AbstractCollection GetEnrolReason(){
			return ReasonForEnrolments;
		}

		/// <summary>
		/// Returns the collection of ConcessionStatuss.
		/// </summary>
		/// <returns></returns>
		public static AbstractCollection GetConcessionStatuss(){
			return ConcessionStatuss;
		}

		/// <summary>
		/// Returns the collection of Concessions.
		/// </summary>
		/// <returns></returns>
		public static AbstractCollection GetConcessions(){
			return Concessions;
		}

		/// <summary>
		/// Returns the collection of PLASC Class Types.
		/// </summary>
		/// <returns></returns>
		public static AbstractCollection GetPLASCClassTypes(){
			return plascClassTypes;
		}

		public static AbstractCollection GetPRUProviderStatus(){
			return pruProviderStatus;
		}

		public static AbstractCollection GetPreviousNameChangeReasons(){
			return previousNameChangeReasons;
		}

		public static AbstractCollection GetTravellerTypes(){
			return travellerTypes;
		}

		public static AbstractCollection GetTravellerDataSources(){
			return travellerDataSources;
		}

		public static AbstractCollection GetLearnerSupportCodes(){
			return learnerSupportCodes;
		}

		public static AbstractCollection GetServiceChildernConcernCodes(){
			return serviceChildernCodes;
		}

		/// <summary>
		/// Returns the collection of all Country types.
		/// </summary>
		/// <returns></returns>
		public static AbstractCollection GetCountryUks(){
		// These getters wrap the collection in a new CollectionBaseWrapper on every call instead
		// of returning the cached object.
		return new CollectionBaseWrapper( countryUks );
		}

		/// <summary>
		/// Returns the collection of all proficiency in english.
		/// </summary>
		/// <returns></returns>
		public static AbstractCollection GetProficiencyInEnglish(){
			return new CollectionBaseWrapper( ProficiencyEnglishCollection );
		}

		/// <summary>
		/// Returns the collection of Previous Year experinces
		/// </summary>
		/// <returns></returns>
		public static AbstractCollection GetPreviousYearExperinces(){
			return preYearExperinces;
		}

		/// <summary>
		/// Returns the collection of AP placements association
		/// </summary>
		/// <returns></returns>
		public static AbstractCollection GetAPPlacementsAssociation(){
      return new CollectionBaseWrapper ( associationAP );
		}

		/// <summary>
		/// Returns the collection of AP placements setting
		/// </summary>
		/// <returns></returns>
		public static AbstractCollection GetAPPlacementsSetting(){
			return new CollectionBaseWrapper( settingAP );
		}

		/// <summary>
		/// Returns the collection of AP placements reason
		/// </summary>
		/// <returns></returns>
		public static AbstractCollection GetAPPlacementsReason(){
			return new CollectionBaseWrapper( primaryPlacementAP );
		}

		#endregion Public Static Methods

		#region Public Static Properties
		/// <summary>
		/// Gets whether this school can issue UPNs.
		/// Some schools do not have a valid LEA school number and are therefore unable to issue UPNs.
		/// </summary>
		/// 
        public static bool CanIssueUPN
        {
            get
            {
                // The school can issue UPNs only when its LEA number parses as an int. A missing
                // or non-numeric number, or any other exception, gives false.
                try
                {
                    int.Parse(Cache.CurrentSchool.LEANumber);
                    return true;
                }
                catch // not integer number
                {
                    return false;
                }
            }
        }

        //Parent specific, retained for backwards compatability
        [Obsolete("Use the ParentalAddresseeformat property instead of this.")]
        public static AddresseeFormatEnum AddresseeFormat
        {
            get
            {
                return parentaladdresseeFormat;
            }
        }

	    /// <summary>
	    /// Gets the addressee format to use for Parental Responsibilities.
	    /// </summary>
	    public static AddresseeFormatEnum ParentalAddresseeFormat
	    {
	        get
	        {
	            return parentaladdresseeFormat;
	        }
	    }

	    /// <summary>
	    /// Gets the addressee format to use for Contacts.
	    /// </summary>
	    public static AddresseeFormatEnum ContactAddresseeFormat
	    {
	        get
	        {
	            return contactaddresseeFormat;
	        }
	    }

	    /// <summary>
		/// Populates the cache from the given data set.
		/// </summary>
		/// <param name="dataSet"></param>
		public static void Populate(DataSet dataSet)
		{
			// The flag is set before any table is read, so a failure part way through still leaves
			// Initialised true with some lists unassigned.
			initialised = true;

			// These are positions in the data set, not names, so tables must arrive in exactly
			// this order. Index 37 is not read.
			const int TABLE_POS_BEH_TYPE            = 0;
			const int TABLE_NEG_BEH_TYPE            = 1;
			const int TABLE_POS_OUTCOME             = 2;
			const int TABLE_NEG_OUTCOME             = 3;
			const int TABLE_NEG_BEH_TIME            = 4;
			const int TABLE_NEG_BEH_LOCATION        = 5;
			const int TABLE_POS_BEH_SUBJECT         = 6;
			const int TABLE_NEG_BEH_STATUS          = 7;
			const int TABLE_EXCL_APPEAL_RESULT      = 8;
			const int TABLE_EXCL_REASON             = 9;
			const int TABLE_EXCL_TYPE               = 10;
			const int TABLE_EXCL_SESSION            = 11;
			const int TABLE_CONNEXIONS_ASSENT       = 12;
			const int TABLE_ACADYEARS				        = 13;
			const int TABLE_TERMS				            = 14;
			const int TABLE_NAT_IDENTITY			      = 15;
			const int TABLE_SPEAK_WELSH				      = 16;
			const int TABLE_HOME_WELSH				      = 17;
			const int TABLE_PARENTS_WELSH 			    = 18;
			const int TABLE_SIBLINGS_WELSH 			    = 19;
			const int TABLE_WELSH_DATA_SOURCE 		    = 20;
			const int TABLE_TAUGHT_WELSH 			      = 21;
			const int TABLE_NCYEAR_MAPPINGS      		= 22;
			const int TABLE_CONCESSION_TYPE 		    = 23;
			const int TABLE_CONCESSION_STATUS		    = 24;
			const int TABLE_CONCESSIONS 			      = 25;
			const int TABLE_NCYEAR_CALC_DATE		    = 26;
			const int TABLE_NCYEAR_AGE_MAPPING	    	= 27;
			const int TABLE_PLASC_CLASS_TYPES		    = 28;
			const int TABLE_PART_TIME_BASE_GROUP_ID	  = 29;
			const int TABLE_FREE_MEALS_BASE_GROUP_ID	= 30;
			const int TABLE_FREE_SCHOOL_MILK_BASE_GROUP_ID = 31;
			const int TABLE_PLASC_CENSUS_DATE = 32;
			const int TABLE_PREVIOUS_NAME_CHANGE_REASON = 33;
			const int TABLE_ASYLUM_STATUS = 34;
			const int TABLE_TRAVELLER_TYPES = 35;
			const int TABLE_TRAVELLER_DATASOURCES = 36;
			const int TABLE_ADDRESSEE_FORMAT = 38;
			const int TABLE_FREE_SCHOOL_TRANSPORT_BASE_GROUP_ID	= 39;
			const int TABLE_SERVICE_CHILDREN_EDUCATION_INDICATORS	= 40;
			const int TABLE_SOURCE_OF_SERVICE_CHILDRENS	= 41;
			const int TABLE_PRU_PROVIDER_STATUS = 42;
			const int TABLE_STUDENT_DISABILITIES = 43;
			const int TABLE_LEARNER_SUPPORT_CODES = 44;
			const int TABLE_COUNTRY_UK = 45;
			const int TABLE_LIVING_ARRANGEMENTS = 46;
			const int TABLE_PREV_YEAR_EXP = 47;
			const int TABLE_PREMIUM_TYPE = 48;
			const int TABLE_EYPP_ELIGIBILITY = 49;
			const int TABLE_PROFICINCY_IN_ENGLISH = 50;
			const int TABLE_REASON_FOR_ENROLMENT = 51;
			const int TABLE_AP_PLACEMENT_ASSOCIATION = 52;
			const int TABLE_AP_PLACEMENT_SETTING = 53;
			const int TABLE_AP_PRIMARY_PLACEMENT_REASON = 54;
			const int TABLE_STUDENT_DISABILITIES_DENI = 55;
			const int TABLE_SERVICE_CHILDERN_CONCERN = 56;
			const int TABLE_EXCL_FINAL_REVIEW_RESULT = 57;
		    const int TABLE_STUDENT_YOUNGCARERIDENTIFIERS = 58;
			
			#region Static Initialization Code
			posBehaviourTypes = new PosBehaviourTypes(dataSet.Tables[TABLE_POS_BEH_TYPE]);
			negBehaviourTypes = new NegBehaviourTypes(dataSet.Tables[TABLE_NEG_BEH_TYPE]);
			posOutcomes = new PosOutcomes(dataSet.Tables[TABLE_POS_OUTCOME]);
			negOutcomes = new NegOutcomes(dataSet.Tables[TABLE_NEG_OUTCOME]);
			eventTimes = new EventTimes(dataSet.Tables[TABLE_NEG_BEH_TIME]);
			eventLocations = new EventLocations(dataSet.Tables[TABLE_NEG_BEH_LOCATION]);
			eventSubjects = new EventSubjects(dataSet.Tables[TABLE_POS_BEH_SUBJECT]);
			eventStatuss = new EventStatuss(dataSet.Tables[TABLE_NEG_BEH_STATUS]);
			exclusionAppealResults = new ExclusionAppealResults(dataSet.Tables[TABLE_EXCL_APPEAL_RESULT]);
			exclusionFinalReviewResults = new ExclusionFinalReviewResults(dataSet.Tables[TABLE_EXCL_FINAL_REVIEW_RESULT]);
			exclusionReasons = new ExclusionReasons(dataSet.Tables[TABLE_EXCL_REASON]);
			exclusionTypes = new ExclusionTypes(dataSet.Tables[TABLE_EXCL_TYPE]);
			serviceChildrenEducationIndicators=new ServiceChildrenEducationIndicators(dataSet.Tables[TABLE_SERVICE_CHILDREN_EDUCATION_INDICATORS]);
			sourceofServiceChildrens  = new SourceofServiceChildrens(dataSet.Tables[TABLE_SOURCE_OF_SERVICE_CHILDRENS]);
			sourceoflivingArrangements = new SourceofLivingArrangements(dataSet.Tables[TABLE_LIVING_ARRANGEMENTS]);
			exclusionSessions = new ExclusionSessions(dataSet.Tables[TABLE_EXCL_SESSION]);
			connexionsAssents = new ConnexionsAssents(dataSet.Tables[TABLE_CONNEXIONS_ASSENT]);
			academicYears = new ExclusionEvents(dataSet.Tables[TABLE_ACADYEARS]);
			terms = new ExclusionEvents(dataSet.Tables[TABLE_TERMS]);
			// Both term collections are built from the same table. The true flag is the only
			// difference between them.
			termsInclusive = new ExclusionEvents(dataSet.Tables[TABLE_TERMS], true);
			asylumStatuss = new AsylumStatuss(dataSet.Tables[TABLE_ASYLUM_STATUS]);
			nationalIdentitys = new NationalIdentitys(dataSet.Tables[TABLE_NAT_IDENTITY]);
			speakWelshs = new SpeakWelshs(dataSet.Tables[TABLE_SPEAK_WELSH]);
			walesHomeWelshs = new WalesHomeWelshs(dataSet.Tables[TABLE_HOME_WELSH]);
			walesParentsWelshs = new WalesParentsWelshs(dataSet.Tables[TABLE_PARENTS_WELSH]);
			walesSiblingsWelshs = new WalesSiblingsWelshs(dataSet.Tables[TABLE_SIBLINGS_WELSH]);
			walesWelshDataSources = new WalesWelshDataSources(dataSet.Tables[TABLE_WELSH_DATA_SOURCE]);
			walesTaughtWelshs = new WalesTaughtWelshs(dataSet.Tables[TABLE_TAUGHT_WELSH]);
			ncyearmappings = new NCYearMappings(dataSet.Tables[TABLE_NCYEAR_MAPPINGS]);
			concessionTypes = new ConcessionTypes(dataSet.Tables[TABLE_CONCESSION_TYPE]);
			premiumTypes = new premiumTypes(dataSet.Tables[TABLE_PREMIUM_TYPE]);
			concessionStatuss = new ConcessionStatuss(dataSet.Tables[TABLE_CONCESSION_STATUS]);
			concessions = new Concessions(dataSet.Tables[TABLE_CONCESSIONS]);

			// Without a start-date row, a default NCYearStartDate is used. If its day or month is
			// 0, age validation is switched off.
			if (dataSet.Tables[TABLE_NCYEAR_CALC_DATE].Rows.Count > 0)
			{
				ncYearStartDate = new NCYearStartDate(dataSet.Tables[TABLE_NCYEAR_CALC_DATE].Rows[0]);
			}
			else
			{
				ncYearStartDate = new NCYearStartDate();
			}

			ncYearAgeMappings = new NCYearAgeMappings(dataSet.Tables[TABLE_NCYEAR_AGE_MAPPING]);
			plascClassTypes = new StudentPLASCClassTypes(dataSet.Tables[TABLE_PLASC_CLASS_TYPES]);
			travellerTypes = new TravellerTypes(dataSet.Tables[TABLE_TRAVELLER_TYPES]);
			travellerDataSources = new TravellerDataSources(dataSet.Tables[TABLE_TRAVELLER_DATASOURCES]);
            
			// These later tables are read only when the data set is long enough to hold them.
			// Otherwise the fields keep their previous values, or null on first load.
			if ((dataSet.Tables.Count -1) >= TABLE_LEARNER_SUPPORT_CODES)
			{
				learnerSupportCodes = new LearnerSupportCodes(dataSet.Tables[TABLE_LEARNER_SUPPORT_CODES]);
			}

			if ((dataSet.Tables.Count -1) >= TABLE_SERVICE_CHILDERN_CONCERN)
			{
				serviceChildernCodes = new ServiceChildernConcernCodes(dataSet.Tables[TABLE_SERVICE_CHILDERN_CONCERN]);
			}

			if ((dataSet.Tables.Count -1) >= TABLE_COUNTRY_UK)
			{
				countryUks = new CountryCollection();				
				foreach (DataRow country in dataSet.Tables[TABLE_COUNTRY_UK].Rows)
				{							
					CountryUks.Add(new Country(country));
				}	
			}
						
			// The base group ids keep their previous value, 0 on first load, when the table is
			// empty. int.Parse throws if base_group_id is DBNull or not numeric.
			if(dataSet.Tables[TABLE_PART_TIME_BASE_GROUP_ID].Rows.Count > 0)
			{
				partTimeBaseGroupID = int.Parse(dataSet.Tables[TABLE_PART_TIME_BASE_GROUP_ID].Rows[0]["base_group_id"].ToString());
			}
			if(dataSet.Tables[TABLE_FREE_MEALS_BASE_GROUP_ID].Rows.Count > 0)
			{
				freeMealsBaseGroupID = int.Parse(dataSet.Tables[TABLE_FREE_MEALS_BASE_GROUP_ID].Rows[0]["base_group_id"].ToString());
			}
			if(dataSet.Tables[TABLE_FREE_SCHOOL_MILK_BASE_GROUP_ID].Rows.Count > 0)
			{
				freeSchoolMilkBaseGroupID = int.Parse(dataSet.Tables[TABLE_FREE_SCHOOL_MILK_BASE_GROUP_ID].Rows[0]["base_group_id"].ToString());
			}
			// With no survey date row, the census date becomes the day of loading.
			if(dataSet.Tables[TABLE_PLASC_CENSUS_DATE].Rows.Count > 0)
			{
				censusDate = DateTime.Parse(dataSet.Tables[TABLE_PLASC_CENSUS_DATE].Rows[0]["default_survey_date"].ToString());
			}
			else
			{
				censusDate = DateTime.Today;
			}
			if(dataSet.Tables[TABLE_FREE_SCHOOL_TRANSPORT_BASE_GROUP_ID].Rows.Count > 0)
			{
				freeSchoolTransportBaseGroupID = int.Parse(dataSet.Tables[TABLE_FREE_SCHOOL_TRANSPORT_BASE_GROUP_ID].Rows[0]["base_group_id"].ToString());
			}

			// Previous name change reasons are a dropdown as a national school requirement.
			previousNameChangeReasons = new PreviousNameChangeReasons(dataSet.Tables[TABLE_PREVIOUS_NAME_CHANGE_REASON]);
			
			// Default values for addressee formats, overridden when the parameters table holds data.
			parentaladdresseeFormat = AddresseeFormatEnum.Default;
			contactaddresseeFormat = AddresseeFormatEnum.Default;
			if (dataSet.Tables[TABLE_ADDRESSEE_FORMAT].Rows.Count > 0)
			{
				// The casts throw if either column holds DBNull.
				if ((bool)dataSet.Tables[TABLE_ADDRESSEE_FORMAT].Rows[0]["parental_addressee_format"] == true)
				{
					parentaladdresseeFormat = AddresseeFormatEnum.IncludeSecondParentsInitial;
				}
				if ((bool)dataSet.Tables[TABLE_ADDRESSEE_FORMAT].Rows[0]["contact_addressee_format"] == true)
				{
					contactaddresseeFormat = AddresseeFormatEnum.IncludeSecondParentsInitial;
				}
			}
			pruProviderStatus = new StudentPLASCClassTypes(dataSet.Tables[TABLE_PRU_PROVIDER_STATUS]);
			// A null or empty table still yields an empty list, so callers never get null for
			// these two lookups.
			if(dataSet.Tables[TABLE_STUDENT_DISABILITIES] != null && dataSet.Tables[TABLE_STUDENT_DISABILITIES].Rows.Count > 0)
			{
				s_studentDisabilitues = new LookUpTypes(dataSet.Tables[TABLE_STUDENT_DISABILITIES]);
			}
			else
			{
				s_studentDisabilitues = new LookUpTypes();
			}
            if (dataSet.Tables[TABLE_STUDENT_YOUNGCARERIDENTIFIERS] != null && dataSet.Tables[TABLE_STUDENT_YOUNGCARERIDENTIFIERS].Rows.Count > 0)
            {
                s_studentYoungCarerIdentifiers = new LookUpTypes(dataSet.Tables[TABLE_STUDENT_YOUNGCARERIDENTIFIERS]);
            }
            else
            {
				s_studentYoungCarerIdentifiers = new LookUpTypes();
            }
			// This needs ncYearAgeMappings, which is assigned above, through the NCYearAgeMappings
			// property.
			calculateNCYearsRange();
			preYearExperinces = new PreviousYearExperinces(dataSet.Tables[TABLE_PREV_YEAR_EXP]);
			if(dataSet.Tables[TABLE_EYPP_ELIGIBILITY].Rows.Count > 0)
			{
				studentEyppStatuses = new StudentEyppStatuses (dataSet.Tables[TABLE_EYPP_ELIGIBILITY]);
			}
			profEnglishCollection = new EnglishProficiencies(dataSet.Tables[TABLE_PROFICINCY_IN_ENGLISH]);
			reasonForEnrolments = new ReasonForEnrolments(dataSet.Tables[TABLE_REASON_FOR_ENROLMENT]);
			associationAP = new APPlacementAssociations(dataSet.Tables[TABLE_AP_PLACEMENT_ASSOCIATION]);
			settingAP = new APPlacementSettings(dataSet.Tables[TABLE_AP_PLACEMENT_SETTING]);
			primaryPlacementAP = new APPrimaryPlacementReasons(dataSet.Tables[TABLE_AP_PRIMARY_PLACEMENT_REASON]);
			dafIndicators = new DisabilityAccessFundIndicators();
			bffIndicators = new YesNoStatusIndicators();
			studentDisabilitiesDeni = new  StudentDisabilitiesDeni(dataSet.Tables[TABLE_STUDENT_DISABILITIES_DENI]);
			#endregion Static Initialization Code
		}

		#endregion Public Static Methods

        #region private functions
		/// <summary>
		/// Active mappings are those whose NCYear.Active is "A". With none, the range stays at min
		/// 99 and max 0, and every non-negative age is then rejected in
		/// ValidNcYearOrYearGroupAsOnAge. This must run after ncYearAgeMappings is assigned in
		/// Populate.
		/// </summary>
		private static void calculateNCYearsRange()
		{
			int age=0;
			m_MinAge=99;
			m_MaxAge=0;
			foreach(NCYearAgeMapping ncYearAgeMapping in Entities.StudentCache.NCYearAgeMappings)
			{
				if (ncYearAgeMapping.NCYear.Active =="A")
				{
					age = ncYearAgeMapping.Age;
					if (age < m_MinAge)
					{
						m_MinAge = age;
					}
					if (age > m_MaxAge)
					{
						m_MaxAge = age;
					}
				}
			}
		}

		public static ExclusionEvent CurrentAcademicYear
		{
			get
			{
				// "Now" is read twice per entry, and both dates are inclusive. Returns null when
				// no academic year covers the current moment, and the first match when several
				// overlap.
				foreach(ExclusionEvent ee in AcademicYears)
				{
					if (ee.StartDate <= DateTime.Now && ee.EndDate >= DateTime.Now)
					{
						return ee;
					}
				}
				return null;
			}
		}
		
		/// <summary>
		/// Calculates the age for the given date as on the given date and returns true if the
		/// NCYear is allocatable to the student as on that date
		/// </summary>
		/// <param name="NCYearId"></param>
		/// <param name="admissionDate"></param>
		/// <param name="dob"></param>
		/// <returns>True if NC Year is allocatable</returns>
		public static bool ValidNCYearAsOnAge(int ncYearId, DateTime admissionDate, DateTime dob )
		{
			return ValidNcYearOrYearGroupAsOnAge(ncYearId, admissionDate, dob, true);
		}

		/// <summary>
		/// Calculates the age for the given date as on the given date and returns true if the
		/// YearGroup is allocatable to the student as on that date. This performs no check against the real NC Year.
		/// </summary>
		/// <param name="yearGroupId"></param>
		/// <param name="admissionDate"></param>
		/// <param name="dob"></param>
		/// <returns>True if yearGroup is allocatable</returns>
		public static bool ValidYearGroupAsOnAge( int yearGroupId, DateTime admissionDate, DateTime dob)
		{	
			return ValidNcYearOrYearGroupAsOnAge(yearGroupId, admissionDate, dob, false);
		}
		
		/// <summary>
		/// Calculates the age for the given date as on the given date and returns true if the
		/// Nc Year or YearGroup (depending on the type of the named group) is allocatable to the student as on that date
		/// </summary>
		/// <param name="ncYearOryearGrpId"></param>
		/// <param name="admissionDate"></param>
		/// <param name="dob"></param>
		/// <returns></returns>
		private static bool ValidNcYearOrYearGroupAsOnAge(int ncYearOryearGrpId, DateTime admissionDate, DateTime dob, bool isForNcYear)
		{
			bool NcorYearGroupAsOnAge =true;
			int age=0;
			int maxAge=0;
			int year =0;
			// Return true if this is the blank option
			if(	ncYearOryearGrpId<=0)
			{
				return NcorYearGroupAsOnAge;
			}
			// A zero day or month would make the DateTime constructor below throw, so every group
			// is accepted until a start date is configured.
			if(NCYearStartDate.CalcDay ==0 || NCYearStartDate.CalcMonth ==0)
			{
				//The default date has not been set so just return
				return NcorYearGroupAsOnAge;
			}
			//Lets figure out the year
			int month = admissionDate.Month;
			year = admissionDate.Year;
			//if the admisionDate month is equals to or later than the NCYearStart month, 
			// the years are the same, otherwise decrement by 1.

			if (month >= NCYearStartDate.CalcMonth)
			{
				year= year;
			}
			else
			{
				year= year-1;
			}
			// The age is taken on the NC year start day of the school year holding the admission
			// date, not on the admission date itself. Example: start 1 September, admission 15
			// March 2020, gives a reference date of 1 September 2019.
			DateTime dtAdmission = new DateTime (year,NCYearStartDate.CalcMonth,NCYearStartDate.CalcDay);
			age = StudentCache.getAgeInYearsAsOn( dob,dtAdmission); 
		
			// A date of birth after the reference date gives a negative age, which skips the range
			// check so that such a pupil can still be given a group.
			if(age >=0) //Ignore these lightweight dates, worry about the age only come birth
			{
				if (age < m_MinAge || age > m_MaxAge)
				{
					return false;
				}
			}

			//Lets check the NC Year map to ensure the right age range is being used.
			maxAge = -1;
			if (isForNcYear)
			{
				maxAge = StudentCache.NCYearAgeMappings.GetAgeForNCYear( ncYearOryearGrpId);
			}
			else
			{
				maxAge =StudentCache.NCYearAgeMappings.GetAgeForYearGroup( ncYearOryearGrpId);
			}

			//Check underage - expect this to affect testing with mock up data, but for real live data it should never occur.
			//missing information is ignored

			if((age <= maxAge) && (maxAge == 2 || maxAge == 0))
			{
				return true;
			}
			else
			{
				// Reached only when the mapping is not 0 or 2, or the age is above it: any known
				// mapped age other than the computed age rejects the group. Example: mapping 7,
				// age 8 gives false; mapping -1 (nothing found) falls through to true.
				if (maxAge != -1 && maxAge != age)
				{
					// age has been set
					return false;
				}
			}

			return true; //age >= maxAge
		}

		/// <summary>
		/// This method is used to calculate age between two dates, useful for calculating age for
		/// a given date
		/// </summary>
		/// <param name="dateFrom"></param>
		/// <param name="dateTo"></param>
		/// <returns></returns>
		private static int getAgeInYearsAsOn(DateTime dateFrom, DateTime dateTo)
		{
			int years = dateTo.Year - dateFrom.Year;
			int months = dateTo.Month - dateFrom.Month;
			int days = dateTo.Day - dateFrom.Day;

			if (days < 0)
				months--;

			if (months < 0)
			{
				years--;
				months +=12;
			}
			return years;
		}

        #endregion


        #region Age calculation
        
        /// <summary>
        /// Calculate age in years given two dates.
        /// </summary>
        /// <param name="dob">The student's date of birth.</param>
        /// <param name="onDate">The date on which to calculate ages on.</param>
        /// <returns>Integer of the student's age in complete years.</returns>
        public static int GetAgeInYearsAsOn(DateTime dob, DateTime onDate)
        {
            return getAgeInYearsAsOn(dob, onDate);
        }
        
        /// <summary>
		/// Gets the date of birth of teh student as the number of years and months.
		/// </summary>
		/// <returns>
		/// A string, containing the describing the age of the student on a given date.
		/// </returns>
		public static string GetAgeAsOnDate( DateTime dateOfBirth, DateTime effectiveDate)
		{
			string rstrAge;
			int ageYrs;
			int ageMonths;
			DateTime asOnDate;

			rstrAge = "";			
			asOnDate = effectiveDate;

			// An unset date of birth (DateTime.MinValue) gives an empty string, not an age.
			if(dateOfBirth == System.DateTime.MinValue)
			{
				return rstrAge;
			}

			// A birth date on or after the effective date leaves the text empty. Years and months
			// use the same shortfall rule as getAgeInYearsAsOn. Example: born 20 June 2015, on 10
			// March 2020, gives "4 years, 8 months".
			if(asOnDate > dateOfBirth)
			{
				ageYrs = asOnDate.Year - dateOfBirth.Year;
				ageMonths = asOnDate.Month - dateOfBirth.Month;
				if(asOnDate.Day - dateOfBirth.Day < 0)
				{   					
					ageMonths--;
				}				
				if(ageMonths < 0)
				{				
					ageYrs--;
					ageMonths = ageMonths + 12;
				}
									
				// Always true here, because asOnDate is after dateOfBirth.
				if(ageYrs >= 0)  //do not check age until after birth.
				{			
					if( ageYrs != 0 )
					{
						if( ageYrs == 1 )
						{			
							rstrAge = "1 " + Cache.UserInterfaceLabel("year");
						}
						else
						{
							rstrAge = ageYrs.ToString() + " " + Cache.UserInterfaceLabel("years");					
						}
					}	

					// The comma goes in only when both a year part and a month part appear. Zero
					// years with zero months, such as the first weeks of life, gives an empty
					// string.
					if( rstrAge.Length > 0 && ageMonths > 0 )
					{
						rstrAge = rstrAge + ", ";
					}
					if( ageMonths != 0 )
					{
						if( ageMonths == 1 )
						{							
							rstrAge = rstrAge + "1 " + Cache.UserInterfaceLabel("month");
						}
						else
						{							
							rstrAge = rstrAge + ageMonths.ToString() +
								Cache.UserInterfaceLabel(" months");
						}
					}
				}
			}

			return rstrAge;

		}


		#endregion


		#region get country uk
		/// <summary>
		/// Attempts to return a CountryUk which matches the first letter of the system locale, i.e.
		/// E, S, I, W.
		/// </summary>
		/// <returns></returns>
		public static Country GetDefaultCountry()
		{
			// Null is returned when the collection is empty. Otherwise a country whose code begins
			// with the first character of the locale code is returned, falling back to the first
			// entry. countryUks is filled only when the data set reaches table 45, so it can be
			// null here. An empty LocaleCode makes Substring throw.
			if(CountryUks.Count == 0)
			{
				return null;
			}

			string localeCode = SystemConfigurationCache.LocaleCode;
			foreach(Country country in CountryUks)
			{
				if(country.Code.StartsWith(localeCode.Substring(0,1)))
				{
					return country;
				}
			}
			return CountryUks[0];
		}
		#endregion
		
		//DFE Student EYPP 
		public static AbstractCollection GetEYPPStatus()
		{
			AbstractCollection col = new AbstractCollection ();
			// studentEyppStatuses keeps its field default unless Populate finds rows in the EYPP
			// table.
			foreach  (StudentEyppStatus StudentEyppStatus in studentEyppStatuses.Value)
			{
				col.Add (StudentEyppStatus);
			}
			return col;
		}

		/// <summary>
		/// Returns the collection of sutdent DAF indicators. 
		/// </summary>
		/// <returns></returns>
		public static AbstractCollection GetDAFIndicators()
		{
			AbstractCollection col = new AbstractCollection ();
			foreach(DisabilityAccessFundIndicator dafIndicator in dafIndicators)
			{
				col.Add(dafIndicator);
			}
			return col;
		}

		/// <summary>
		/// Return collection of student basis for funding indicators
		/// </summary>
		/// <returns></returns>
		public static AbstractCollection GetBasisForFundingIndicators()
		{
			AbstractCollection col = new AbstractCollection ();
			foreach (YesNoStatusIndicator bffIndicator in bffIndicators)
			{
				col.Add(bffIndicator);	
			}
			return col;
		}

		/// <summary>
		/// Retursn the collection of StudentDisabilitiesDeni
		/// </summary>
		/// <returns></returns>
		public static AbstractCollection GetStudentDisabilitiesDeni()
		{
			return studentDisabilitiesDeni;
		}

		#region Private Static Variables		
        private static bool initialised = false;
		// NC Year age range
		private static int m_MinAge = 0;
		private static int m_MaxAge =0;

		private static ExclusionEvents academicYears;
		private static ExclusionEvents terms;
		private static ExclusionEvents termsInclusive;
		private static PosBehaviourTypes posBehaviourTypes;
		private static NegBehaviourTypes negBehaviourTypes;
		private static PosOutcomes posOutcomes;
		private static NegOutcomes negOutcomes;
		private static EventTimes eventTimes;
		private static EventLocations eventLocations;
		private static EventSubjects eventSubjects;
		private static EventStatuss eventStatuss;
		private static ExclusionAppealResults exclusionAppealResults;
		private static ExclusionFinalReviewResults exclusionFinalReviewResults;
		private static ExclusionReasons exclusionReasons;
		private static ExclusionTypes exclusionTypes;
		private static ExclusionSessions exclusionSessions;
		private static ConnexionsAssents connexionsAssents;
		private static AsylumStatuss asylumStatuss;
		private static NationalIdentitys nationalIdentitys;
		private static SpeakWelshs speakWelshs;
		private static WalesHomeWelshs walesHomeWelshs;
		private static WalesParentsWelshs walesParentsWelshs;
		private static WalesSiblingsWelshs walesSiblingsWelshs;
		private static WalesWelshDataSources walesWelshDataSources;
		private static WalesTaughtWelshs walesTaughtWelshs;
		private static NCYearMappings ncyearmappings;
		private static ConcessionTypes concessionTypes;
		private static premiumTypes premiumTypes;
		private static ReasonForEnrolments reasonForEnrolments;
		private static ConcessionStatuss concessionStatuss;
		private static Concessions concessions;
		private static NCYearStartDate ncYearStartDate;
		private static NCYearAgeMappings ncYearAgeMappings;
		private static StudentPLASCClassTypes plascClassTypes;
		private static StudentPLASCClassTypes pruProviderStatus;
		private static ServiceChildrenEducationIndicators serviceChildrenEducationIndicators;
		private static SourceofServiceChildrens sourceofServiceChildrens;
		private static SourceofLivingArrangements sourceoflivingArrangements;
		private static TravellerTypes travellerTypes;
		private static TravellerDataSources travellerDataSources;
		private static LearnerSupportCodes learnerSupportCodes;
		private static ServiceChildernConcernCodes serviceChildernCodes;
		private static CountryCollection countryUks;
		private static EnglishProficiencies profEnglishCollection;
		private static APPlacementAssociations associationAP;
		private static APPlacementSettings settingAP;
		private static APPrimaryPlacementReasons primaryPlacementAP;
		private static int partTimeBaseGroupID;
		private static int freeMealsBaseGroupID;
		private static int freeSchoolMilkBaseGroupID;
		private static int freeSchoolTransportBaseGroupID;
		private static DateTime censusDate;
		private static PreviousNameChangeReasons previousNameChangeReasons;
		private static AddresseeFormatEnum parentaladdresseeFormat;
		private static AddresseeFormatEnum contactaddresseeFormat;
		private static LookUpTypes s_studentDisabilitues;
		private static LookUpTypes s_studentYoungCarerIdentifiers;
		private static StudentDisabilitiesDeni studentDisabilitiesDeni;
		private static PreviousYearExperinces preYearExperinces;

		public static StudentEyppStatuses	studentEyppStatuses = new StudentEyppStatuses();

		public static DisabilityAccessFundIndicators dafIndicators = new DisabilityAccessFundIndicators();
		
		public static YesNoStatusIndicators	bffIndicators = new YesNoStatusIndicators();
		#endregion
	}


}
