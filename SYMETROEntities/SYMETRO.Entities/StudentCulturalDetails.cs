#region header
// SYMETRO (.NET)               : StudentCulturalDetails.cs
// SQL version               : Not Applicable
// Description               : Holds and manages all detail relating to cultural information of a student
#endregion

#region namespaces
using System;
using System.Data;
using System.Collections.Generic;


using System.Xml;

using System.Windows.Forms; 

using SYMETRO.Entities.GroupManagement;
using SYMETRO.Entities.CoreUI;
using SYMETRO.Entities.PersonManagement;

using SYMETRO.Entities;
using SYMETRO.Entities.PersonManagement.Traveller;

#endregion

namespace SYMETRO.Entities
{
	/// <summary>
	/// Summary description for StudentCulturalDetails.
	/// </summary>
	public class StudentCulturalDetails :IStudCultural
	{
		/// <summary>
		/// Holds a student's cultural record: seven dated membership histories (ethnicity, ethnic
		/// data source, language source, home language, religion, mother tongue and English as an
		/// additional language), single-value coded attributes including the Welsh and NEWBES
		/// fields, and nationality, traveller, newcomer and English-proficiency details. Loading
		/// sorts rows by group_type_code into the matching collection and then builds
		/// anti-memberships. InitialiseCulturalDetails later copies the membership in force at
		/// EffectiveDate into each single-value attribute. Valid checks memberships against the
		/// on-roll ranges and the attributes against their own rules, while Changed and ToXml
		/// report and serialise only the parts whose change flags are set.
		/// </summary>
		private const int TABLE_MEMBERSHIP = 0;
		/// <summary>
		/// Group type codes matched case-insensitively against each row's group_type_code; each
		/// code routes a row into exactly one membership collection, and rows with any other code
		/// are skipped.
		/// </summary>
		private const string ETHNIC = "Ethnic";
		private const string ETHNICDS = "Ethnic Src";
		private const string HOMELANGUAGE = "Language";
		private const string MOTHERTONGUE = "DFESTongue";
		private const string LANGUAGESOURCE = "LangSrc";		
		private const string RELIGION = "Religion";
		private const string ADDLANGUAGE = "DFESEAL";
		#region data members
		/// <summary>
		/// Reference date for every Current* property, GetAllCurrent and InitialiseCulturalDetails;
		/// it starts at today, so callers wanting another point in time must set it before reading
		/// those.
		/// </summary>
		private DateTime effectiveDate = DateTime.Today;
			
		// states if the history has been loaded
		bool historyLoaded  ;
		
		// holds key
		int personID = 0;
		/// <summary>
		/// On-roll periods that every membership is validated against in Valid; CopyTo,
		/// LoadSchoolHistory, UpdateDoa and UpdateDol all work on this one object.
		/// </summary>
		private StudentOnRollRanges onRollRanges = new StudentOnRollRanges() ;

		/// <summary>
		/// One collection per membership type; CulturalMemberships returns these same instances, so
		/// anything done through that array acts on these fields.
		/// </summary>
		StudentMembershipCollection ethnicities = new StudentMembershipCollection() ;
		StudentMembershipCollection ethnicSources = new StudentMembershipCollection() ;
		StudentMembershipCollection languageSources = new StudentMembershipCollection() ;
		StudentMembershipCollection languages = new StudentMembershipCollection() ;
		StudentMembershipCollection religions = new StudentMembershipCollection();
        StudentMembershipCollection motherTongues = new StudentMembershipCollection();
        StudentMembershipCollection engAsAddLanguages = new StudentMembershipCollection();

		StudentNationalitys studentNationalitys = new StudentNationalitys(InformationDomainEnum.StudentCulturalDetails);

		/// <summary>
		/// Shared error list: the Welsh validators and validateNEWBES append to it, and
		/// Valid(ValidationErrors) clears it before each run and then copies it out to the caller.
		/// </summary>
		ValidationErrors validationErrors = new ValidationErrors();

		/// <summary>
		/// Single-value attribute whose choices come from the GroupCache lookup;
		/// InitialiseCulturalDetails fills it from the matching membership collection.
		/// </summary>
		private EntityAttribute ethnicity=
			new EntityAttribute(InformationDomainEnum.StudentCulturalDetails, new AbstractCollectionReference(GroupCache.GetEthnicities));

		private EntityAttribute ethnicDatasource=
			new EntityAttribute(InformationDomainEnum.StudentCulturalDetails, new AbstractCollectionReference(GroupCache.GetEthnicDataSources));

		private EntityAttribute religion=
			new EntityAttribute(InformationDomainEnum.StudentCulturalDetails, new AbstractCollectionReference(GroupCache.GetReligions));

		private EntityAttribute homeLanguage= 
			new EntityAttribute(InformationDomainEnum.StudentCulturalDetails, new AbstractCollectionReference(GroupCache.GetLanguages));

		private EntityAttribute dfesEal= 
			new EntityAttribute(InformationDomainEnum.StudentCulturalDetails, new AbstractCollectionReference(GroupCache.GetDFESEals));
		
		private EntityAttribute dfesMotherTongue= 
			new EntityAttribute(InformationDomainEnum.StudentCulturalDetails, new AbstractCollectionReference(GroupCache.GetDFESMotherTongues));

		private EntityAttribute languageSource=
			new EntityAttribute(InformationDomainEnum.StudentCulturalDetails, new AbstractCollectionReference(GroupCache.GetLanguageSources));

		/// <summary>
		/// These attributes draw their choices from StudentCache rather than GroupCache and are
		/// filled by Populate or PopulateWelshDetails, not from memberships.
		/// </summary>
		protected EntityAttribute asylumStatus=
			new EntityAttribute(InformationDomainEnum.StudentCulturalDetails, new AbstractCollectionReference(StudentCache.GetAsylumStatuss));

		protected EntityAttribute nationalIdentity=
			new EntityAttribute(InformationDomainEnum.StudentCulturalDetails, new AbstractCollectionReference(StudentCache.GetNationalIdentitys));

		protected EntityAttribute speakWelsh=
			new EntityAttribute(InformationDomainEnum.StudentCulturalDetails, new AbstractCollectionReference(StudentCache.GetSpeakWelshs));
		protected EntityAttribute walesHomeWelsh=
			new EntityAttribute(InformationDomainEnum.StudentCulturalDetails, new AbstractCollectionReference(StudentCache.GetWalesHomeWelshs));
		protected EntityAttribute walesParentsWelsh=
			new EntityAttribute(InformationDomainEnum.StudentCulturalDetails, new AbstractCollectionReference(StudentCache.GetWalesParentsWelshs));
		protected EntityAttribute walesSiblingsWelsh=
			new EntityAttribute(InformationDomainEnum.StudentCulturalDetails, new AbstractCollectionReference(StudentCache.GetWalesSiblingsWelshs));
		protected EntityAttribute walesWelshDataSource=
			new EntityAttribute(InformationDomainEnum.StudentCulturalDetails, new AbstractCollectionReference(StudentCache.GetWalesWelshDataSources));
		protected EntityAttribute walesTaughtWelsh =
			new EntityAttribute(InformationDomainEnum.StudentCulturalDetails, new AbstractCollectionReference(StudentCache.GetWalesTaughtWelshs));
		protected BoolAttribute walesWelshMedium =
			new BoolAttribute(InformationDomainEnum.StudentCulturalDetails);

		private BoolAttribute prevEducatedNEWBES =
			new BoolAttribute(InformationDomainEnum.StudentCulturalDetails);

		/// <summary>
		/// Bounds start at the database minimum and maximum; SetDateofEntryNEWBESMinMaxValues
		/// narrows them to the date of birth and date of admission.
		/// </summary>
		private DateAttribute dateOfEntryNEWBES =
			new DateAttribute(Cache.DBMinDate, Cache.DBMaxDate, InformationDomainEnum.Default ) ;

		protected BoolAttribute timeTaughtThroughIrishMedium =
			new BoolAttribute(InformationDomainEnum.StudentCulturalDetails);

		/// <summary>
		/// Name of the Country of Birth
		/// </summary>
		private StringAttribute countryofBirthName =
			new StringAttribute(0, 100, InformationDomainEnum.StudentCulturalDetails);

		/// <summary>
		/// Country of birth.
		/// </summary>
		Nationality countryOfBirth=new Nationality( InformationDomainEnum.StudentCulturalDetails);

		/// <summary>
		/// Created for person 0 here and recreated with the current personID whenever Clear runs,
		/// so any traveller edits are discarded by a reload.
		/// </summary>
		private TravellerDetails travellerDetails = new TravellerDetails(0);
		/// <summary>
		/// Handles newcomer details changes.
		/// </summary>
		private StudentNewcomers newcomerDetailsCollection = new StudentNewcomers();
		private StudentProficiencyInEnglishColl profInEnglishDetailsCollection = new StudentProficiencyInEnglishColl();

		#endregion data members

		#region Constructors
		/// <summary>
		/// The loop works because CulturalMemberships hands back the live collection fields, so
		/// setting the concurrency type on each array element sets it on all seven fields.
		/// </summary>
		public StudentCulturalDetails()
		{
            // set mode of all membership collections to 'single concurrency' such that, if the user
            // inadvertently adds a new membership whilst not requested, an error will be raised
            foreach ( StudentMembershipCollection stdMembColl in this.CulturalMemberships )
                stdMembColl.MemberConcurrencyType = MembershipConcurrencyType.Non ;	
		}

		/// <summary>
		/// Loads memberships from the first table of the DataSet without base groups, so each
		/// membership is built from its row alone.
		/// </summary>
		public StudentCulturalDetails( DataSet data ) : this()
		{
			// load groups given full data set
		    Initialise( data, null ) ;
		}
		public StudentCulturalDetails( DataTable dataTable ) : this()
		{
			// load groups given full data set
		    LoadGroups( dataTable ) ;
		}
		/// <summary>
		/// Memberships are loaded first and the on-roll ranges are then rebuilt from the school
		/// history table; HistoryLoaded stays false whatever that table holds.
		/// </summary>
		public StudentCulturalDetails( DataTable dataTable, DataTable tableSchoolHistory ) : this()
		{
			historyLoaded = false;
			// load groups given full data set
			LoadGroups( dataTable ) ;
			LoadSchoolHistory(tableSchoolHistory);
		}
		/// <summary>
		/// Ranges are copied in before Initialise runs; this is safe because the Clear inside
		/// LoadGroups resets the memberships, person ID and traveller details but leaves
		/// OnRollRanges alone.
		/// </summary>
		public StudentCulturalDetails( DataSet data, BaseGroups baseGroups, 
			StudentOnRollRanges srcRanges ) : this()
		{
			srcRanges.CopyTo( OnRollRanges ) ;
		    Initialise( data, baseGroups ) ;
		}
		private void Initialise( DataSet data, BaseGroups baseGroups )
		{
			// A null baseGroups selects the overload that builds memberships from rows alone; the
			// other overload iterates baseGroups directly and would throw on null.
			if( baseGroups != null )
				LoadGroups( data.Tables[TABLE_MEMBERSHIP], baseGroups ) ;
			else
				LoadGroups( data.Tables[TABLE_MEMBERSHIP] ) ;
		}
		/// <summary>
		/// Fills the memberships from a table whose rows carry group_type_code and base_group_id,
		/// attaching to each membership the matching entry from memBaseGroups, or null when no
		/// entry matches.
		/// </summary>
		private void LoadGroups( DataTable data, BaseGroups memBaseGroups )
		{
 			BaseGroup baseGroupForMembership = new BaseGroup() ;

			// start off without data
			Clear() ;						 
			foreach( DataRow row in data.Rows )
			{
				// The cast needs group_type_code to be a string in every row; a DBNull value would
				// make the cast throw and stop the load partway.
				if( String.Compare( (string)row["group_type_code"], 
				    ETHNIC, true ) == 0 )
				{
					// Ethnic groups
					baseGroupForMembership = BaseGroupForThisMembership( 
						row["base_group_id"].ToString(), memBaseGroups ) ;
					ethnicities.Add( new StudentMembership(
						InformationDomainEnum.StudentCulturalDetails, row, baseGroupForMembership ) ) ;
				}
				else if( String.Compare((string)row["group_type_code"], 
					ETHNICDS, true) == 0 )
				{
					// Ethnic data source
					baseGroupForMembership = BaseGroupForThisMembership( 
						row["base_group_id"].ToString(), memBaseGroups ) ;
					ethnicSources.Add( new StudentMembership(
						InformationDomainEnum.StudentCulturalDetails, row, baseGroupForMembership ) ) ;
				}
				else if( String.Compare((string)row["group_type_code"], 
					LANGUAGESOURCE, true) == 0 )
				{
					// Language Source
					baseGroupForMembership =  BaseGroupForThisMembership( 
						row["base_group_id"].ToString(), memBaseGroups ) ;
					languageSources.Add( new StudentMembership(
						InformationDomainEnum.StudentCulturalDetails, row, baseGroupForMembership ) ) ;
				}
				else if( String.Compare((string)row["group_type_code"], 
					HOMELANGUAGE, true) == 0 )
				{
					// Home language
					baseGroupForMembership =  BaseGroupForThisMembership( 
						row["base_group_id"].ToString(), memBaseGroups ) ;
					languages.Add( new StudentMembership(
						InformationDomainEnum.StudentCulturalDetails, row, baseGroupForMembership)) ;
				}
				else if( String.Compare((string)row["group_type_code"], 
					RELIGION, true) == 0 )
				{
					// Religion
					baseGroupForMembership =  BaseGroupForThisMembership( 
						row["base_group_id"].ToString(), memBaseGroups ) ;
					religions.Add( new StudentMembership(
						InformationDomainEnum.StudentCulturalDetails, row, baseGroupForMembership ) ) ;
				}
                else if (String.Compare((string)row["group_type_code"],
                    MOTHERTONGUE, true) == 0)
                {
                    // Mother tongue
                    baseGroupForMembership = BaseGroupForThisMembership(
                        row["base_group_id"].ToString(), memBaseGroups);
                    // Mother tongue and English as an additional language are added with
                    // AddNonConcurrent here, while the other five types use Add.
                    motherTongues.AddNonConcurrent(new StudentMembership(
                        InformationDomainEnum.StudentCulturalDetails, row, baseGroupForMembership));
                }
				else if (String.Compare((string)row["group_type_code"], 
					ADDLANGUAGE, true) == 0)
				{
					// English as an additional language
					baseGroupForMembership =  BaseGroupForThisMembership( 
						row["base_group_id"].ToString(), memBaseGroups ) ;
                    engAsAddLanguages.AddNonConcurrent(new StudentMembership(
                        InformationDomainEnum.StudentCulturalDetails, row, baseGroupForMembership));
				}
			}

			// Clearing flags after the load means Changed and ToXml treat the rows just read as
			// the baseline, not as edits to be written back.
			ClearChangedFlags();
		    // Anti-memberships are built only after every row is in place, so each collection
		    // works from its full loaded history.
		    setAntiMembers() ;
		}
		/// <summary>
		/// Same routing as the overload above but without base groups; it does not clear change
		/// flags, so callers that need a clean baseline must call ClearChangedFlags themselves.
		/// </summary>
		private void LoadGroups( DataTable data )
		{
			// start off without data
			Clear() ;						 
			foreach( DataRow row in data.Rows )
			{
				if( String.Compare( (string)row["group_type_code"], ETHNIC, true ) == 0 )
				{
					// Ethnic groups
					ethnicities.Add( new StudentMembership(
						InformationDomainEnum.StudentCulturalDetails, row ) ) ;
				}
				else if( String.Compare((string)row["group_type_code"], 
					ETHNICDS, true) == 0 )
				{
					// Ethnic data source
					ethnicSources.Add( new StudentMembership(
						InformationDomainEnum.StudentCulturalDetails, row ) ) ;
				}
				else if( String.Compare((string)row["group_type_code"], 
					LANGUAGESOURCE, true) == 0 )
				{
					// Language Source
					languageSources.Add( new StudentMembership(
						InformationDomainEnum.StudentCulturalDetails, row ) ) ;
				}
				else if( String.Compare((string)row["group_type_code"], 
					HOMELANGUAGE, true) == 0 )
				{
					// Home language
					languages.Add( new StudentMembership(
						InformationDomainEnum.StudentCulturalDetails, row)) ;
				}
				else if( String.Compare((string)row["group_type_code"], 
					RELIGION, true) == 0 )
				{
					// Religion
					religions.Add( new StudentMembership(
						InformationDomainEnum.StudentCulturalDetails, row ) ) ;
				}
                else if (String.Compare((string)row["group_type_code"],
                    MOTHERTONGUE, true) == 0)
                {
                    // Mother tongue
                    motherTongues.Add(new StudentMembership(
                        InformationDomainEnum.StudentCulturalDetails, row));
                }
                else if (String.Compare((string)row["group_type_code"],
                    ADDLANGUAGE, true) == 0) 
				{
					// English as an additional language
					engAsAddLanguages.Add( new StudentMembership(
						InformationDomainEnum.StudentCulturalDetails, row ) ) ;
				}
			}

		    setAntiMembers() ;
		}
		private void LoadSchoolHistory( DataTable schoolHistory )
		{
			// Replaces the range object outright, so anything holding the previous OnRollRanges
			// reference no longer sees changes made here.
			onRollRanges = new StudentOnRollRanges(schoolHistory);  
		}
		/// <summary>
		/// Builds a new array on each call but reuses the same seven collections; the array order
		/// sets the order in which ToXml writes collections and Changed checks them.
		/// </summary>
		public StudentMembershipCollection[] CulturalMemberships
		{
			get
			{
				return new StudentMembershipCollection[] { 
					ethnicities, ethnicSources, languages, religions, 
					motherTongues, engAsAddLanguages, languageSources } ;
			}
		}
		#endregion Constructors
		#region Validation and Audit Functions

		public DateRangeValidation Valid()
		{
			// Uses the database minimum date as the cut-off, the earliest bound used anywhere in
			// this class.
			return Valid(Cache.DBMinDate);
		}

		// pass start date for edit to only validate from date
		public DateRangeValidation Valid(DateTime dtIgnoreBefore)
		{
			// don't check for date validity here, since model is saved as audited 
			// student records for repeating student...

			StudentMembershipCollection[] memberships = 
				new StudentMembershipCollection[]{ ethnicities, ethnicSources, religions,
				languages, motherTongues, engAsAddLanguages, languageSources } ;

			// Collections are checked in the order ethnicities, ethnic sources, religions,
			// languages, mother tongues, EAL and language sources, and the first failing
			// membership ends the whole check.
			foreach( StudentMembershipCollection membColl in memberships )
			{
				foreach( StudentMembership membership in membColl )
				{
					// check against individual collections, which have to be in keeping with 
					// school records
					DateRangeValidation validation = membership.Valid(OnRollRanges, dtIgnoreBefore) ;
					// For example, if the second religion membership fails, no later religion or
					// language membership is examined and that one result is returned.
					if( validation.Result != StudentHistoryMembershipErrorsEnum.NoError )
					{
						// return offending membership in Validation class, so it
						// can be displayed in debug dumps by calling code...
						validation.Tag = membership ; 
						return validation ;
					}
				}
			}
			// Reached only when every membership in every collection passed, including when all
			// collections are empty.
			return new DateRangeValidation() ;
		}
		#endregion
		#region Properties
		/// <summary>
		/// Changing this does not refresh the single-value attributes; call
		/// InitialiseCulturalDetails again to reload them for the new date.
		/// </summary>
		public DateTime EffectiveDate
		{
			get{ return effectiveDate; }
			set{ effectiveDate = value; }
		}
		public bool HistoryLoaded
		{
			get{ return historyLoaded; }
			set{ historyLoaded = value; }
		}
		public StudentOnRollRanges OnRollRanges
		{
			get{ return onRollRanges; }
			// Replaces the reference, so later validation uses the new ranges while CopyTo and the
			// DOA/DOL updates act on them.
			set{ onRollRanges = value; }
		}
		public int PersonID
		{
			get{ return personID; }
			set{ personID = value; }
		}
		public StudentMembershipCollection Ethnicities
		{
			get{ return ethnicities; }
		}
		public StudentMembershipCollection EthnicSources
		{
			get{ return ethnicSources; }
		}
		public StudentMembershipCollection LanguageSources
		{
			get{ return languageSources; }
		}
		public StudentMembershipCollection Languages
		{
			get{ return languages; }
		}
		public StudentMembershipCollection Religions
		{
			get{ return religions; }
		}
		public StudentMembershipCollection MotherTongues
		{
			get{ return motherTongues; }
		}
		public StudentMembershipCollection EngAsAddLanguages
		{
			get{ return engAsAddLanguages; }
		}
		public StudentNationalitys StudentNationalitys
		{
			get{ return studentNationalitys; }
			set{ studentNationalitys = value; }
		}
		public ValidationErrors ValidationErrors
		{
			get{ return validationErrors; }
			set{ validationErrors = value; }
		}
		public EntityAttribute EthnicityAttribute
		{
			get{ return ethnicity; }
		}
		public EntityAttribute EthnicDatasourceAttribute
		{
			get{ return ethnicDatasource; }
		}
		public EntityAttribute LanguageSourceAttribute
		{
			get{ return languageSource; }
		}
		public EntityAttribute ReligionAttribute
		{
			get{ return religion; }
		}
		public EntityAttribute HomeLanguageAttribute
		{
			get{ return homeLanguage; }
		}
		public EntityAttribute DFESEalAttribute
		{
			get{ return dfesEal; }
		}
		public EntityAttribute DFESMotherTongueAttribute
		{
			get{ return dfesMotherTongue; }
		}

		public  EntityAttribute AsylumStatusAttribute
		{
			get{ return asylumStatus; }
		}
		public  EntityAttribute NationalIdentityAttribute
		{
			get{ return nationalIdentity; }
		}
		public  EntityAttribute SpeakWelshAttribute
		{
			get{ return speakWelsh; }
		}
		public EntityAttribute WalesHomeWelshAttribute
		{
			get{ return walesHomeWelsh; }
		}
		public EntityAttribute WalesParentsWelshAttribute
		{
			get{ return walesParentsWelsh; }
		}
		public EntityAttribute WalesSiblingsWelshAttribute
		{
			get{ return walesSiblingsWelsh; }
		}
		public EntityAttribute WalesWelshDataSourceAttibute
		{
			get{ return walesWelshDataSource; }
		}
		public EntityAttribute WalesTaughtWelshAttribute
		{
			get{ return walesTaughtWelsh; }
		}
		public BoolAttribute WalesWelshMediumAttribute
		{
			get{ return walesWelshMedium; }
		}
		public BoolAttribute PrevEducatedNEWBESAttribute
		{
			get{ return prevEducatedNEWBES; }
		}

		public DateAttribute DateOfEntryNEWBESAttribute
		{
			get{ return dateOfEntryNEWBES; }
		}

		public BoolAttribute TimeTaughtThroughIrishMediumAttribute
		{
			get{ return timeTaughtThroughIrishMedium;}
		}
		public InformationDomainEnum CulturalDetailsDomain
		{
			get{ return InformationDomainEnum.StudentCulturalDetails; }
		}

		/// <summary>
		/// The typed getters use 'as', so they return null when the attribute holds nothing or
		/// holds a value of another type.
		/// </summary>
		public Ethnicity Ethnicity
		{
			get{ return ethnicity.Value as Ethnicity; }
			set{ ethnicity.Value=value; }
		}
		public EthnicDataSource EthnicDatasource
		{
			get{ return ethnicDatasource.Value as EthnicDataSource; }
			set{ ethnicDatasource.Value=value; }
		}
		public LanguageSource Languagesource
		{
			get{ return languageSource.Value as LanguageSource; }
			set{ languageSource.Value=value; }
		}
		public Religion Religion
		{
			get{ return religion.Value as Religion;}
			set{ religion.Value=value;}
		}
		public Language HomeLanguage
		{
			get{ return homeLanguage.Value as Language; }
			set{ homeLanguage.Value=value; }
		}
		public DFESEal DFESEal
		{
			get{ return dfesEal.Value as DFESEal; }
			set{ dfesEal.Value=value; }
		}

		public DFESMotherTongue DFESMotherTongue
		{
			get{ return dfesMotherTongue.Value as DFESMotherTongue; }
			set{ dfesMotherTongue.Value=value; }
		}
		public AsylumStatus AsylumStatus
		{
			get { return asylumStatus.Value as AsylumStatus; }
			set { asylumStatus.Value = value; }
		}
		public ITravelDetails TravellerDetails
		{
            get { return travellerDetails; }
            // The setter casts to the concrete TravellerDetails, so any other ITravelDetails
            // implementation throws InvalidCastException here.
            set { travellerDetails = ( TravellerDetails ) value; }
		}
        /// <summary>
        /// Country of birth specified as a Nationality object.
        /// </summary>
        public Nationality CountryOfBirth
        {
            get { return countryOfBirth; }
            set { countryOfBirth = value; }
        }
        /// <summary>
        /// Country of birth specified as a charactor string.
        /// </summary>
        public StringAttribute CountryOfBirthNameAttribute
		{
			get { return countryofBirthName; }
			set { countryofBirthName = value; }
		}
		public NationalIdentity NationalIdentity
		{
			get { return nationalIdentity.Value as NationalIdentity; }
			set { nationalIdentity.Value= value; }
		}
				
		public SpeakWelsh SpeakWelsh
		{
			get { return speakWelsh.Value as SpeakWelsh; }
			set { speakWelsh.Value = value; }
		}

		public WalesHomeWelsh WalesHomeWelsh
		{
			get { return walesHomeWelsh.Value as WalesHomeWelsh; }
			set { walesHomeWelsh.Value = value; }
		}

		public WalesParentsWelsh WalesParentsWelsh
		{
			get { return walesParentsWelsh.Value as WalesParentsWelsh; }
			set { walesParentsWelsh.Value = value; }
		}

		public WalesSiblingsWelsh WalesSiblingsWelsh
		{
			get { return walesSiblingsWelsh.Value as WalesSiblingsWelsh; }
			set { walesSiblingsWelsh.Value = value; }
		}
		
		public WalesWelshDataSource WalesWelshDataSource
		{
			get { return walesWelshDataSource.Value as WalesWelshDataSource; }
			set { walesWelshDataSource.Value = value; }
		}
			
		public WalesTaughtWelsh WalesTaughtWelsh
		{
			get { return walesTaughtWelsh.Value as WalesTaughtWelsh; }
			set { walesTaughtWelsh.Value = value; }
		}
			
		public bool WalesWelshMedium
		{
			get { return walesWelshMedium.Value ; }
			set { walesWelshMedium.Value = value; }
		}

		public bool PrevEducatedNEWBES
		{
			get { return prevEducatedNEWBES.Value ; }
			set { prevEducatedNEWBES.Value = value; }
		}

		public DateTime DateOfEntryNEWBES
		{
			get { return dateOfEntryNEWBES.Value ; }
			set { dateOfEntryNEWBES.Value = value; }
		}
		public bool TimeTaughtThroughIrishMedium
		{
			get{ return timeTaughtThroughIrishMedium.Value; }
			set{ timeTaughtThroughIrishMedium.Value=value;}
		}

		/// <summary>
		/// Looks up the membership in force at effectiveDate and resolves its BaseGroupID in the
		/// group cache; with no such membership the lookup is made with ID 0.
		/// </summary>
		public AbstractGroup CurrentEthnicity
		{
			get 
			{
				int id = 0 ;
				if( ethnicities[ effectiveDate ] != null )
				{
					id = ethnicities[ effectiveDate ].BaseGroupID ;
				}
				// 'as' gives null if the cached item is not an AbstractGroup, and the null then
				// flows through InitialiseCulturalDetails into the attribute.
				return 	GroupCache.Ethnicities.ItemByID( id ) as AbstractGroup ;
			}
		}

		public AbstractGroup CurrentEthnicDataSrc
		{
			get 
			{
				int id = 0 ;
				if( ethnicSources[ effectiveDate ] != null )
				{
					id = ethnicSources[ effectiveDate ].BaseGroupID ;
				}
				return GroupCache.EthnicDataSources.ItemByID( id ) as AbstractGroup ;
			}
		}

		public AbstractGroup CurrentLanguageSource
		{
			get 
			{
				int id = 0 ;
				if( languageSources[ effectiveDate ]  != null )
				{
					id = languageSources[ effectiveDate ].BaseGroupID ;
				}
				return 	GroupCache.LanguageSources.ItemByID( id ) as AbstractGroup ;
			}
		}

		public AbstractGroup CurrentLanguage
		{
			get 
			{
				int id = 0 ;
				if( languages[ effectiveDate ]  != null )
				{
					id = languages[ effectiveDate ].BaseGroupID ;
				}
				return 	GroupCache.Languages.ItemByID( id ) as AbstractGroup ;
			}
		}

		public AbstractGroup CurrentReligion
		{
			get 
			{
				int id = 0 ;
				if( religions[ effectiveDate ]  != null )
				{
					id = religions[ effectiveDate ].BaseGroupID ;
				}
				return 	GroupCache.Religions.ItemByID( id ) as AbstractGroup ;
			}
		}

		public AbstractGroup CurrentMotherTongue
		{
			get 
			{
				int id = 0 ;
				if( motherTongues[ effectiveDate ]  != null )
				{
					id = motherTongues[ effectiveDate ].BaseGroupID ;
				}
				// Mother tongue resolves against the DFESMotherTongues cache, not the Languages
				// cache used for home language.
				return 	GroupCache.DFESMotherTongues.ItemByID( id ) as AbstractGroup ;
			}	
		}


		public AbstractGroup CurrentEngAsAdditionalLanguage
		{
			get 
			{
				int id = 0 ;
				if( engAsAddLanguages[ effectiveDate ]  != null )
				{
					id = engAsAddLanguages[ effectiveDate ].BaseGroupID ;
				}
				// English as an additional language resolves against the DFESEals cache.
				return 	GroupCache.DFESEals.ItemByID( id ) as AbstractGroup ;
			}
		}
		#endregion Properties
		#region Methods
		/// <summary>
		/// Sets a new start date on the on-roll range whose end is existingDol; the call does
		/// nothing only when newDoa is the minimum date and existingDol is the maximum date
		/// together.
		/// </summary>
		public void UpdateDoa(DateTime newDoa, DateTime existingDol)
		{
			if (newDoa != Cache.DBMinDate || existingDol != Cache.DBMaxDate)
			{
				// With existingDol at the maximum date this finds the open-ended range; when no
				// range ends on that date, an open-ended range starting at newDoa is added
				// instead.
				StudentOnRollRange range = OnRollRanges.FindFromDol(existingDol);
				if (range == null)
				{
					range = new StudentOnRollRange(newDoa, Cache.DBMaxDate);
					OnRollRanges.Add(range);
				}
				range.StartDateAttribute.Value = newDoa;
				// Recalculated after every change so the overall earliest DOA and latest DOL stay
				// in step with the edited range.
				OnRollRanges.CalculateMinMaxDOADOL();
			}
		}

		/// <summary>
		/// Mirror of UpdateDoa: finds the range by its start date and moves its end, adding a range
		/// from the minimum date when none starts on existingDoa.
		/// </summary>
		public void UpdateDol(DateTime newDol, DateTime existingDoa)
		{
			if (existingDoa != Cache.DBMinDate || newDol != Cache.DBMaxDate)
			{
				StudentOnRollRange range = OnRollRanges.FindFromDoa(existingDoa);
				if (range == null)
				{
					range = new StudentOnRollRange(Cache.DBMinDate, newDol);
					OnRollRanges.Add(range);
				}
				range.EndDateAttribute.Value = newDol;
				OnRollRanges.CalculateMinMaxDOADOL();
			}
		}

		public void InitialiseCulturalDetails()
		{
			// Enables Building Bridges page to find Biemis countries using the 
			// DFESID which is set as defaultValue
			// ( This is alos used by the SYMETRO plugin for Biemis, this page
			// uses this functionality )			
			this.religion.TypeOfBindingUsedWhenReading = EntityAttribute.enumEntityAttributeBinding.DefaultValue;
			// The same DefaultValue binding is applied to every coded attribute, so each is read
			// the same way as religion.
			this.ethnicity.TypeOfBindingUsedWhenReading = EntityAttribute.enumEntityAttributeBinding.DefaultValue;
			this.homeLanguage.TypeOfBindingUsedWhenReading = EntityAttribute.enumEntityAttributeBinding.DefaultValue;
			this.ethnicDatasource.TypeOfBindingUsedWhenReading = EntityAttribute.enumEntityAttributeBinding.DefaultValue;
			this.languageSource.TypeOfBindingUsedWhenReading = EntityAttribute.enumEntityAttributeBinding.DefaultValue;
			this.dfesEal.TypeOfBindingUsedWhenReading = EntityAttribute.enumEntityAttributeBinding.DefaultValue;
			this.dfesMotherTongue.TypeOfBindingUsedWhenReading = EntityAttribute.enumEntityAttributeBinding.DefaultValue;
			this.asylumStatus.TypeOfBindingUsedWhenReading = EntityAttribute.enumEntityAttributeBinding.DefaultValue;
			this.nationalIdentity.TypeOfBindingUsedWhenReading = EntityAttribute.enumEntityAttributeBinding.DefaultValue;
			this.speakWelsh.TypeOfBindingUsedWhenReading = EntityAttribute.enumEntityAttributeBinding.DefaultValue;
			// Add All attribute validation delegate for Wales details
			if (SystemConfigurationCache.LocaleCode.ToUpper() == "WALES")
			{
				// Cross-field checks on Welsh answers are attached only when the locale code,
				// upper-cased, equals WALES; in any other locale these three attributes keep
				// whatever delegate they already had.
				walesHomeWelsh.ValidationDelegate = new Valid(this.validateWalesHomeWelsh);
				walesParentsWelsh.ValidationDelegate = new Valid(this.validateWalesParentsWelsh);
				walesSiblingsWelsh.ValidationDelegate = new Valid(this.validateWalesSiblingsWelsh);
			}
			
			// load up the uccessfully loaded memberships
			ethnicity.Value = (IIDCodeDescriptionEntity) CurrentEthnicity;
			ethnicity.ClearChangeFlag();
			
			ethnicDatasource.Value = (IIDCodeDescriptionEntity) CurrentEthnicDataSrc;
			ethnicDatasource.ClearChangeFlag();
			
			languageSource.Value = (IIDCodeDescriptionEntity) CurrentLanguageSource;
			languageSource.ClearChangeFlag();
			
			homeLanguage.Value = (IIDCodeDescriptionEntity) CurrentLanguage;
			homeLanguage.ClearChangeFlag();
			
			religion.Value = (IIDCodeDescriptionEntity) CurrentReligion;
			religion.ClearChangeFlag();
			
			dfesMotherTongue.Value = (IIDCodeDescriptionEntity) CurrentMotherTongue;
			dfesMotherTongue.ClearChangeFlag();
			
			dfesEal.Value = (IIDCodeDescriptionEntity) CurrentEngAsAdditionalLanguage;
			dfesEal.ClearChangeFlag();
        }

		public void Populate(DataRow basicRow)
		{
			// Each call binds one named column of the basic row into its attribute; the row must
			// carry these column names.
			SqlBinding.BindAttribute(basicRow, "AsylumStatus", asylumStatus);
			SqlBinding.BindAttribute(basicRow, "NationalIdentity", nationalIdentity);
			SqlBinding.BindAttribute(basicRow, "SpeakWelsh", speakWelsh);
			SqlBinding.BindAttribute(basicRow, "TimeTaughtThroughIrishMedium", timeTaughtThroughIrishMedium);
			SqlBinding.BindAttribute(basicRow, "country_of_birth_name", countryofBirthName);
		}

		public void PopulateWelshDetails(DataRow row)
		{
			// Welsh and NEWBES values come from a separate row whose column names are in snake
			// case, unlike the names GetWalesXMLColumnNames returns for writing.
			SqlBinding.BindAttribute(row, "home_welsh_id", walesHomeWelsh);
			SqlBinding.BindAttribute(row, "parents_welsh_id", walesParentsWelsh);
			SqlBinding.BindAttribute(row, "siblings_welsh_id", walesSiblingsWelsh);
			SqlBinding.BindAttribute(row, "welsh_data_source_id", walesWelshDataSource);
			SqlBinding.BindAttribute(row, "taught_welsh_id", walesTaughtWelsh);
			SqlBinding.BindAttribute(row, "welsh_medium", walesWelshMedium);
			SqlBinding.BindAttribute(row, "prev_educated_newbes", prevEducatedNEWBES);
			SqlBinding.BindAttribute(row, "date_entry_newbes", dateOfEntryNEWBES);
		}

		public void PopulateProficiencyInEnglishCollection(DataTable table)
		{
			// Replaces the whole collection, so earlier entries and their change flags are
			// dropped; an empty table leaves an empty collection.
			profInEnglishDetailsCollection = new StudentProficiencyInEnglishColl();
			foreach (DataRow row in table.Rows)
			{
				StudentProficiencyInEnglish proficiency = new StudentProficiencyInEnglish(row);
				profInEnglishDetailsCollection.Add(proficiency);
			}
		}

        /// <summary>
        /// Passes when either answer is missing; otherwise, when SpeakWelsh has code 3 or 4, home
        /// Welsh must have code 2, or a failure description is set and an error recorded.
        /// </summary>
        private bool validateWalesHomeWelsh()
        {
            // Check Speak (SLASCode) is set then home welsh (SLASCode) needs validation.
            // NOTE. EPSMAT Speak has "3" and "4" and Home has "2"
            if (speakWelsh.IsNull)
            {
                return true;
            }
            if (walesHomeWelsh.IsNull)
            {
                return true;
            }

            if ((this.SpeakWelsh.Code == "3") || (this.SpeakWelsh.Code == "4"))
            {
                if (this.WalesHomeWelsh.Code != "2")
                {
                    this.WalesHomeWelshAttribute.ValidationFailureDescription = "Speaking Welsh at home should be not applicable, as student cannot speak Welsh";
                    this.ValidationErrors.Add(new ValidationError(Cache.UserInterfaceLabel("Speaking Welsh at home should be not applicable, as student cannot speak Welsh"), "", null));
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Same rule as the home check, except that with SpeakWelsh code 3 or 4 the parents answer
        /// must have code 4.
        /// </summary>
        private bool validateWalesParentsWelsh()
        {
            // Check Speak (SLASCode) is set then parents welsh (SLASCode) needs validation.
            // NOTE. EPSMAT Speak has "3" and "4" and Home has "4"
            if (speakWelsh.IsNull)
            {
                return true;
            }
            if (walesParentsWelsh.IsNull)
            {
                return true;
            }

            if ((this.SpeakWelsh.Code == "3") || (this.SpeakWelsh.Code == "4"))
            {
                if (this.WalesParentsWelsh.Code != "4")
                {
                    this.WalesParentsWelshAttribute.ValidationFailureDescription = "Speaking Welsh with Parents should be not applicable, as student cannot speak Welsh";
                    this.ValidationErrors.Add(new ValidationError(Cache.UserInterfaceLabel("Speaking Welsh with Parents should be not applicable, as student cannot speak Welsh"), "", null));
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Same rule again, with SpeakWelsh code 3 or 4 requiring siblings code 3; each of these
        /// three checks adds at most one error.
        /// </summary>
        private bool validateWalesSiblingsWelsh()
        {
            // Check Speak (SLASCode) is set then siblings welsh (SLASCode) needs validation.
            // NOTE. EPSMAT Speak has "3" and "4" and Siblings has "3"
            if (speakWelsh.IsNull)
            {
                return true;
            }
            if (walesSiblingsWelsh.IsNull)
            {
                return true;
            }

            if ((this.SpeakWelsh.Code == "3") || (this.SpeakWelsh.Code == "4"))
            {
                if (this.WalesSiblingsWelsh.Code != "3")
                {
                    this.WalesSiblingsWelshAttribute.ValidationFailureDescription = "Speaking Welsh with Siblings should be not applicable, as student cannot speak Welsh";
                    this.ValidationErrors.Add(new ValidationError(Cache.UserInterfaceLabel("Speaking Welsh with Siblings should be not applicable, as student cannot speak Welsh"), "", null));
                    return false;
                }
            }
            return true;
        }
        
        /// <summary>
        /// Fails only when previous NEWBES education is true and no entry date is set; a date with
        /// the flag false passes.
        /// </summary>
        private bool validateNEWBES()
		{
			// validate Date of Entry NEWBES, cannot be null if prevEducatedNEWBES is Yes
			if (this.PrevEducatedNEWBES && dateOfEntryNEWBES.IsNull)
			{
				this.validationErrors.Add(new ValidationError(Cache.UserInterfaceLabel("The Date of Entry NEWBES should have a value if the student has been previously educated in a NEWBES"), "", null));
				return false;
			}
			return true;
		}

		/// <summary>
		/// Generates the WALES DataBase XML parameter for the PersonCulturalDetailsBulk command
		///  procedure call.
		/// </summary>
		/// <param name="xmlParameter"></param>
		public void GenerateWalesDataInXML(DatabaseXMLParameter xmlParameter)
		{
			// The order of these eight values must match GetWalesXMLColumnNames position for
			// position; welsh medium is sent as the string T or F, while the other values are
			// passed as attribute objects.
			xmlParameter.AppendData(new object[]{
												 this.walesHomeWelsh, 
												 this.walesParentsWelsh,
												 this.walesSiblingsWelsh, 
												 this.walesWelshDataSource, 
												 this.walesTaughtWelsh, 
												 (this.WalesWelshMedium?"T":"F"), 
												 prevEducatedNEWBES, 
												 dateOfEntryNEWBES} );
		}
		/// <summary>
		/// Gets The column names associated with the SQL XML Parameter generated by GenerateWalesDataInXML
		/// </summary>
		/// <returns></returns>
		public static string[] GetWalesXMLColumnNames()
		{
			// Eight names, one for each value appended by GenerateWalesDataInXML; adding a column
			// means changing both lists in the same order.
			return new string[]{"homeWelsh",
								"parentsWelsh", 
								"siblingsWelsh", 
								"welshDataSource", 
								"taughtWelsh", 
								"welshMedium", 
								"prevEducatedNEWBES", 
								"dateEntryNEWBES"
								};
		}

		// new methods to simplify wizard process
		public void SetEthnicty( IIDCodeDescriptionEntity baseGroup, DateTimeAttribute startDate,
			DateTimeAttribute endDate )
		{
			// Each Set method wraps the group and dates in a new membership and adds it with
			// AddNonConcurrent to its collection; none of them touches the single-value
			// attributes.
			ethnicities.AddNonConcurrent( new StudentMembership( baseGroup, startDate, endDate ) ) ;
		}
		public void SetEthnicSource( IIDCodeDescriptionEntity baseGroup, DateTimeAttribute startDate,
			DateTimeAttribute endDate )
		{
			ethnicSources.AddNonConcurrent( new StudentMembership( baseGroup, startDate, endDate ) ) ;
		}
		public void SetLanguageSource( IIDCodeDescriptionEntity baseGroup, DateTimeAttribute startDate,
			DateTimeAttribute endDate )
		{
			languageSources.AddNonConcurrent( new StudentMembership( baseGroup, startDate, endDate ) ) ;
		}
		public void SetLanguage( IIDCodeDescriptionEntity baseGroup, DateTimeAttribute startDate,
			DateTimeAttribute endDate )
		{
			languages.AddNonConcurrent( new StudentMembership( baseGroup, startDate, endDate ) ) ;
		}
		public void SetReligion( IIDCodeDescriptionEntity baseGroup, DateTimeAttribute startDate,
			DateTimeAttribute endDate )
		{
			// religion's do not have to be contiguous, since there can be no history
			religions.AddNonConcurrent( new StudentMembership( baseGroup, startDate, endDate ) ) ;
		}
		public void SetMotherTongue( IIDCodeDescriptionEntity baseGroup, DateTimeAttribute startDate,
			DateTimeAttribute endDate )
		{
			motherTongues.AddNonConcurrent( new StudentMembership( baseGroup, startDate, endDate ) ) ;
		}
		public void SetEngAsAditionalLanguage( IIDCodeDescriptionEntity baseGroup, DateTimeAttribute startDate,
			DateTimeAttribute endDate )
		{
			engAsAddLanguages.AddNonConcurrent( new StudentMembership( baseGroup, startDate, endDate ) ) ;
		}
		/// <summary>
		/// Resets the person ID to 0 before recreating the traveller details, so they are rebuilt
		/// for person 0; on-roll ranges, the attributes and the nationalities are left as they are.
		/// </summary>
		public void Clear()
		{
			personID = 0;
			Ethnicities.Clear() ;
			EthnicSources.Clear() ;
			LanguageSources.Clear() ;
			Languages.Clear() ;
			Religions.Clear() ;
			MotherTongues.Clear() ;
			EngAsAddLanguages.Clear(); 
			// clear traveller details too for user interaction
			travellerDetails = new TravellerDetails(personID);

		}
		/// <summary>
		/// use list of base groups to find the basegroup that this membership referes to. 
		/// </summary>
		public BaseGroup BaseGroupForThisMembership( string baseGroupId, BaseGroups memBaseGroups )
		{
			// Returns the first base group whose ID value, as text, equals baseGroupId, for
			// example "42" against an ID of 42, or null when none matches.
			BaseGroup retVal = null;

			// loop and compare the PKs
			foreach( BaseGroup bg in memBaseGroups )
			{
				if( bg.BaseGroupIdAttribute.Value.ToString() == baseGroupId )
				{
					retVal = bg;
					break;
				}
			}

			return retVal;
		}
		/// <summary>
		/// Copies the seven memberships, the on-roll ranges, HistoryLoaded and EffectiveDate into
		/// dest; the attributes, nationalities, traveller details and person ID are not copied.
		/// </summary>
		public void CopyTo( StudentCulturalDetails dest )
		{
			// copy memberships directly across to destination
			ethnicities.CopyTo( dest.ethnicities ) ;
			ethnicSources.CopyTo( dest.ethnicSources ) ;
			languageSources.CopyTo( dest.languageSources ) ;
			languages.CopyTo( dest.languages ) ;
			religions.CopyTo( dest.religions ) ;
			motherTongues.CopyTo( dest.motherTongues ) ;
			engAsAddLanguages.CopyTo( dest.engAsAddLanguages ) ;
			OnRollRanges.CopyTo( dest.OnRollRanges ) ;
			dest.historyLoaded = historyLoaded ;
			dest.EffectiveDate = EffectiveDate ;
			// don't clear change flags when changed, so that buildup
			// will continue as desired, audit where necessary etc.
			if ( !Changed() ) 
			{
				// Clears dest's flags only when this object has no changes, so pending edits
				// carried across are still seen as changes and saved.
				dest.ClearChangedFlags();
			}
		}

        /// <summary>
        /// Returns a StudentMembershipCollection containing copies of all current (as at EffectiveDate)
        /// memberships
        /// </summary>
        /// <returns>Returns a StudentMembershipCollection containing copies of all current (as at EffectiveDate)
        /// memberships
        /// </returns>
        public StudentMembershipCollection GetAllCurrent()
		{
			// The collection initializer calls Add once for each type in turn, so the result holds
			// seven entries taken at effectiveDate.
			return new StudentMembershipCollection() { 
				ethnicities.GetEffectiveMembership( effectiveDate ),
				ethnicSources.GetEffectiveMembership( effectiveDate ),
				languageSources.GetEffectiveMembership( effectiveDate ),
				languages.GetEffectiveMembership( effectiveDate ),
				religions.GetEffectiveMembership( effectiveDate ),
				motherTongues.GetEffectiveMembership( effectiveDate ),
				engAsAddLanguages.GetEffectiveMembership( effectiveDate )
			} ;
		}

        public void ReApplyCurrent( StudentMembershipCollection currents )
		{
		}

		/// <summary>
		/// Given student membership type, returns required membership
		/// </summary>
		/// <param name="membershipType"></param>
		/// <returns></returns>
		public StudentMembershipCollection MembershipFromType( StudentHistoryMembershipTypeEnum membershipType )
		{
			// Stays null for any enum value not handled below, so callers receive null rather than
			// an exception.
			StudentMembershipCollection membership = null ;

			// get student history data
			switch( membershipType )
			{
				case StudentHistoryMembershipTypeEnum.Ethnic:
					membership = ethnicities ;
					break ;
				case StudentHistoryMembershipTypeEnum.EthnicDS:
					membership = ethnicSources ;
					break ;
				case StudentHistoryMembershipTypeEnum.LanguageSource:
					membership = languageSources ;
					break ;
				case StudentHistoryMembershipTypeEnum.HomeLanguage:
					membership = languages ;
					break ;
				case StudentHistoryMembershipTypeEnum.Religion:
					membership = religions ;
					break ;
				case StudentHistoryMembershipTypeEnum.MotherTongue:
					membership = motherTongues ;
					break ;
				case StudentHistoryMembershipTypeEnum.EngAsAddLang:
					membership = engAsAddLanguages ;
					break ;
			}
			return membership ;
		}
		
		public bool Changed()
		{
			StudentMembershipCollection[] memberships = CulturalMemberships;
			bool changed=false;
			
			// The attributes are checked first; once any part reports a change the loop breaks and
			// the || chain skips the remaining checks.
			changed = AbstractAttribute.Changed( this ) ;
			foreach( StudentMembershipCollection m in memberships ) 
			{
				// The first collection found changed ends the loop, so later collections are not
				// asked.
				changed |= m.Changed();
				if (changed) 
				{
					break;
				}
			}
			// Nationalities, traveller, newcomer and proficiency details also count, so a change
			// in any one of them makes the whole record changed.
			changed = changed || studentNationalitys.Changed();
			changed = changed || travellerDetails.Changed();
			changed = changed || newcomerDetailsCollection.Changed();
			changed = changed || profInEnglishDetailsCollection.Changed();
			return changed;
		}
		public string ToXml()
		{
			// Builds a standalone document with a data root holding only the changed collections;
			// with no changes the result is just the empty data element.
			SYMETROXmlDocument doc=new SYMETROXmlDocument() ;
			XmlElement elem=doc.CreateElement( "data" );
			doc.AppendChild( elem );
			foreach( StudentMembershipCollection m in CulturalMemberships )
			{
				if (m.Changed())
				{
					// Each collection is stamped with personID before it is written, so PersonID
					// must be set before serialising.
					m.UpdatePersonId(personID);
					m.ToXML( doc, elem);
				}
			}
			
			return doc.OuterXml;
		}
		/// <summary>
		/// Writes into the caller's document and returns the OuterXml of that whole document, not
		/// just the part written here.
		/// </summary>
		public string ToXml( SYMETROXmlDocument doc, XmlElement elem )
		{
			foreach( StudentMembershipCollection m in CulturalMemberships )
			{
				if (m.Changed()) 
				{
					m.UpdatePersonId(personID);
					m.ToXML( doc, elem);
				}
			}			
			return doc.OuterXml;
		}
        /// <summary>
        /// Creates Anti-Members in all student membership collections
        /// </summary>
        private void setAntiMembers()
        {
            // Called at the end of each LoadGroups overload, for all seven collections.
            foreach ( StudentMembershipCollection m in CulturalMemberships )
                m.CreateAntiMemberships() ;
        }

        /// <summary>
        /// Resets every part that Changed inspects, so Changed returns false straight afterwards.
        /// </summary>
        public void ClearChangedFlags()
        {
            AbstractAttribute.ClearChangeFlags(this);
            foreach (StudentMembershipCollection m in CulturalMemberships)
                m.ClearChangedFlags();
		    studentNationalitys.ClearChangeFlag();
			travellerDetails.ClearChangedFlags();
			newcomerDetailsCollection.ClearChangeFlag();
			profInEnglishDetailsCollection.ClearChangeFlag();
        }

		/// <summary>
		/// Validate the basic and welsh details
		/// 
		/// NOTE Calling code must validate the StudentMemberships collections
		/// to ensure no future dated records
		/// </summary>
		/// <param name="errors"></param>
		/// <returns></returns>
		public bool Valid( ValidationErrors errors )
		{
			// Only the internal list is cleared; the caller's errors list is appended to, not
			// reset.
			validationErrors.Clear();
			
			// Because of &&, validateNEWBES runs only when attribute validation passes; the
			// traveller check below runs either way.
			if (  AbstractAttribute.Valid(this, validationErrors )
				  && validateNEWBES()
				)
			{
			}

			travellerDetails.Valid( validationErrors ) ;

			foreach(ValidationError error in validationErrors)
			{
				errors.Add( error );
			}
			// For example, a missing NEWBES entry date adds one error to errors and makes this
			// return false.
			return validationErrors.Count == 0;
		}

		/// <summary>
		/// A date at or before the database minimum leaves that bound as it was, so callers can
		/// pass the minimum date to keep the default limit.
		/// </summary>
		public void SetDateofEntryNEWBESMinMaxValues(DateTime dateofBirth, DateTime dateofAdmission)
		{
			//Set the Min date based on the date of birth
			if (dateofBirth > Cache.DBMinDate)
			{ 
				dateOfEntryNEWBES.MinValue = dateofBirth; 
			}
			//Set the Max date based on admission date
			if (dateofAdmission > Cache.DBMinDate)
			{ 
				dateOfEntryNEWBES.MaxValue = dateofAdmission; 
			}
			}

		/// <summary>
		/// Add a nationality to this record
		/// </summary>
		/// <param name="nationality">The nationality</param>
		public void AddNationality(INationality nationality)
		{
			// The cast requires a StudentNationality, so any other INationality implementation
			// throws InvalidCastException; UpdateStudentNationality and RemoveStudentNationality
			// cast the same way.
			this.StudentNationalitys.Add((StudentNationality)nationality);
		}

		/// <summary>
		/// Create a new nationality associated with this record
		/// </summary>
		/// <returns>The new nationality</returns>
		public INationality CreateNewNationality()
		{
			// The new nationality takes the current PersonID, so set PersonID first or the
			// nationality carries 0.
			return new StudentNationality(this.PersonID);
		}
	
		
		/// <summary>
		/// Update the student membership
		/// </summary>
		/// <param name="existingNationality">The existing nationality as retrieved via "NationalityListAttribute.Value[index]</param>
		/// <param name="newNationality">The new nationality</param>
		public void UpdateStudentNationality(INationality existingNationality, INationality newNationality)
		{
			this.StudentNationalitys.UpdateStudentNationality((StudentNationality)existingNationality, (StudentNationality)newNationality);
		}

		/// <summary>
		/// Remove a nationality to this record
		/// </summary>
		/// <param name="nationality">The nationality</param>
		public void RemoveStudentNationality(INationality nationality)
		{
			this.StudentNationalitys.Remove((StudentNationality)nationality);
		}
		
		/// <summary>
		/// Accessor for getting the attribute entity associated with the list
		/// </summary>
		public ListAttribute NationalityListAttribute
		{
			get
			{
				// Returns the same nationalities object that AddNationality and
				// RemoveStudentNationality change, viewed as a ListAttribute.
				return this.StudentNationalitys;
			}
		}


		/// <summary>
		/// Accessor for accing if valid
		/// </summary>
		/// <returns></returns>
		public bool NationalityValid()
		{
			return this.StudentNationalitys.Valid();
		}
		
		/// <summary>
		/// Accessor for getting the attribute entity associated with the list
		/// </summary>
		public ValidationErrors NationalityValidationErrors
		{
			get
			{
				return this.StudentNationalitys.ValidationErrors;
			}
		}
		public virtual void SetReadOnly()
		{
			// Collects the attributes of this object and marks all of them read-only in one call.
			AttributesCollection attributes = new 
				AttributesCollection(this) ;
			
			attributes.SetAllReadOnly( true );

		}
		public StudentNewcomers NewcomerDetailsCollection
		{
			get { return newcomerDetailsCollection; }
			set { newcomerDetailsCollection = value; }
		}
		public StudentProficiencyInEnglishColl ProficiencyInEnglishDetailsCollection
		{
			get{ return profInEnglishDetailsCollection; }
			set{ profInEnglishDetailsCollection = value; }
		}

		#endregion
	}
}
