/*
 * Holds a student's additional record. Simple values such as transport, recoupment, lookups and
 * dates live in attribute wrapper objects, alongside collections for in-care memberships, free
 * meals, free milk, free transport, child protection, disabilities, young carers, linked agents
 * and agencies, learner supports, pupil premiums and employments. Populate(DataTableCollection)
 * fills everything from result tables at fixed indices, then calls ClearChangeFlags, which records
 * the current collection sizes. Changed compares later flags and sizes against that record. Valid
 * combines attribute, collection and duplicate-agent checks, and the Get...XML methods turn the
 * memberships into XML parameters for saving.
 */
using System;
using System.Collections;
using System.Data;
using SYMETRO.Entities.GroupManagement;
using SYMETRO.Entities.PastoralEntities;

//---------------------------------------------------------------------	
// Purpose: Class to encapsulate Student Additional details table in database
//
// Date: 28th-Feb-2003
//---------------------------------------------------------------------

namespace SYMETRO.Entities
{
	/// <summary>
	/// Every attribute and collection below is built with an InformationDomainEnum value, which
	/// tags it with the information domain it belongs to.
	/// </summary>
	public class StudentAdditionalInformation
	{
		/// <summary>
		/// Starts empty. Populate(DataTableCollection) assigns it from a Person built with
		/// personID, and copyTo hands the same StudentSummary object to the target.
		/// </summary>
		private StudentSummary studentSummary = new StudentSummary();
		/// <summary>
		/// Defaults to the day the object was created. Nothing in this class derives it from loaded
		/// data; only the setter and copyTo change it.
		/// </summary>
		private DateTime effectiveDate = DateTime.Today;
		/// <summary>
		/// This public list is the one the parameterless Valid() clears and fills, so errors from
		/// an earlier call are lost on each such call.
		/// </summary>
		public ValidationErrors ValidationErrors = new ValidationErrors();

		public StudentSummary StudentSummary
		{
			get{return studentSummary;}
			set{studentSummary=value;}
		}
	
		public DateTime EffectiveDate
		{
			get{ return effectiveDate;}
			set{ effectiveDate = value;}
		}
		/// <summary>
		/// Only stored and copied here; no code in this class sets it to true.
		/// </summary>
		private bool historyLoaded = false;
		public bool HistoryLoaded
		{
			get{ return historyLoaded;}
			set{ historyLoaded = value;}
		}

		public StudentOnRollRanges OnRollRanges
		{
			get{ return onRollRanges;}
			set{ onRollRanges = value;}
		}

		/// <summary>
		/// Populate and its helpers read personID to build the Person attached to each membership
		/// and to build the protection, disability and young-carer collections, so set it before
		/// calling Populate.
		/// </summary>
		public int PersonID
		{
			get{ return personID;}
			set{ personID = value;}
		}

		/// <summary>
		/// The setter swaps the reference but leaves inCareCount alone. If the new collection has a
		/// different size, Changed reports true until ClearChangeFlags runs.
		/// </summary>
		public StudentMembershipCollection InCareDetails
		{
			get{ return inCareDetails;}
			set{ inCareDetails = value;}
		}

		public StudentMembershipCollection FreeMealDetails
		{
			get{ return freeMealDetails;}
			set{ freeMealDetails = value;}
		}

		public StudentMembershipCollection FreeSchoolMilkDetails
		{
			get{ return freeSchoolMilkDetails;}
			set{ freeSchoolMilkDetails = value;}
		}

		public ChildProtectionRecords ChildProtectionRecords
		{
			get{ return childProtectionRecords;}
			set{ childProtectionRecords = value;}
		}

		public StudentYoungCarers StudentYoungCarers
		{
			get{ return m_StudentYoungCarers;}
			set{ m_StudentYoungCarers = value;}
		}

		public StudentDisabilities StudentDisabilities
		{
			get{ return m_StudentDisabilities;}
			set{ m_StudentDisabilities = value;}
		}

		/// <summary>
		/// Populate never fills this single entry; the loaded agents go into LinkedAgents, which
		/// isValidAgent checks.
		/// </summary>
		public AgentLinkedStudent LinkedAgent
		{
			get{ return linkedAgent;}
			set{ linkedAgent = value;}
		}

		public AgentLinkedStudents LinkedAgents
		{
			get{ return linkedAgents;}
			set{ linkedAgents = value;}
		}

		public StudentMembershipCollection FreeSchoolTransport
		{
			get{ return freeSchoolTransport;}
			set{ freeSchoolTransport = value;}
		}

		public StudentLearnerSupports LearnerSupports
		{
			get{ return learnerSupports;}
			set{ learnerSupports = value;}
		}

		public StudentServiceChildernConcerns ServiceChildernConcerns
		{
			get{ return serviceChildernConcerns;}
			set{ serviceChildernConcerns = value;}
		}

		public PupilPremiums PupilPremiums
		{
			get{ return pupilPremiums;}
			set{ pupilPremiums = value;}
		}

		public StudentEmployments Employments
		{
			get{ return employments;}
			set{ employments = value;}
		}

		/// <summary>
		/// Every collection starts empty, so the properties return usable objects before any load.
		/// </summary>
		private StudentOnRollRanges onRollRanges = new StudentOnRollRanges();
		private StudentMembershipCollection inCareDetails = new StudentMembershipCollection();
		private StudentMembershipCollection freeMealDetails = new StudentMembershipCollection();
		private StudentMembershipCollection freeSchoolMilkDetails= new StudentMembershipCollection();
		/// <summary>
		/// These three are built with person ID 0. Populate replaces them with new instances built
		/// from personID and the loaded tables.
		/// </summary>
		private ChildProtectionRecords childProtectionRecords = new ChildProtectionRecords(0);
		private StudentDisabilities m_StudentDisabilities = new StudentDisabilities(0, InformationDomainEnum.HealthCare);
		private StudentYoungCarers m_StudentYoungCarers = new StudentYoungCarers(0, InformationDomainEnum.Welfare);
		private AgentLinkedStudent linkedAgent = new AgentLinkedStudent();
		private AgentLinkedStudents linkedAgents = new AgentLinkedStudents(InformationDomainEnum.CareServices);
		private StudentMembershipCollection freeSchoolTransport= new StudentMembershipCollection();
		private StudentLearnerSupports learnerSupports = new StudentLearnerSupports();
		private StudentServiceChildernConcerns serviceChildernConcerns = new StudentServiceChildernConcerns();
		private PupilPremiums pupilPremiums = new PupilPremiums();
		private StudentEmployments employments = new StudentEmployments();

		/// <summary>
		/// Has a getter but no setter, so Populate fills the existing instance in place.
		/// </summary>
		protected AgencyLinkedStudents linkedAgencies = new AgencyLinkedStudents(InformationDomainEnum.CareServices);
		                

		/// <summary>
		/// Both attributes take their choices from StudentCache.GetConnexionsAssents, which is why
		/// the Yssa property is typed ConnexionsAssent.
		/// </summary>
		protected EntityAttribute connexionsAssent = new EntityAttribute(InformationDomainEnum.CareServices, new AbstractCollectionReference(StudentCache.GetConnexionsAssents));
		protected EntityAttribute yssa= new EntityAttribute(InformationDomainEnum.CareServices, new AbstractCollectionReference(StudentCache.GetConnexionsAssents));

		protected EntityAttribute serviceChildrenEducationIndicator = new EntityAttribute(InformationDomainEnum.CareServices, new AbstractCollectionReference(StudentCache.GetServiceChildrenEducationIndicators));
		protected EntityAttribute sourceofServiceChildren = new EntityAttribute(InformationDomainEnum.CareServices, new AbstractCollectionReference(StudentCache.GetSourceofServiceChildrens));
		protected EntityAttribute recoupment = new EntityAttribute(InformationDomainEnum.CareServices, new AbstractCollectionReference(GroupCache.GetRecoupments));	
		/// <summary>
		/// An EntityCollectionAttribute holds a whole collection as its value.
		/// createEntityValidationLinks limits travel modes and meals to at most one entry each.
		/// </summary>
		protected EntityCollectionAttribute travelModes = new EntityCollectionAttribute(InformationDomainEnum.CareServices, new AbstractCollectionReference(GroupCache.GetTravels));	
		protected EntityAttribute route = new EntityAttribute(InformationDomainEnum.CareServices, new AbstractCollectionReference(GroupCache.GetRoutes));	

		protected BoolAttribute leaTransport = new BoolAttribute(InformationDomainEnum.CareServices);
		protected BoolAttribute jSAIncomeSupport = new BoolAttribute(InformationDomainEnum.CareServices);
		
		protected EntityCollectionAttribute meals = new EntityCollectionAttribute(InformationDomainEnum.CareServices, new AbstractCollectionReference(GroupCache.GetMeals));

		protected IntegerAttribute recoupmentId = new IntegerAttribute(InformationDomainEnum.CareServices);
		/// <summary>
		/// Built with the bounds 0 to 10 and 0 to 40. Populate binds them from the RecoupmentCode
		/// and RecoupmentDescription columns.
		/// </summary>
		protected StringAttribute recoupmentLeaCode = new StringAttribute(0,10,InformationDomainEnum.CareServices);
		protected StringAttribute recoupmentLeaDescription = new StringAttribute(0,40,InformationDomainEnum.CareServices);

		protected BoolAttribute uniformAllowance = new BoolAttribute(InformationDomainEnum.CareServices);
		protected EntityAttribute healthAndPhysicalActivitiesPref1 = new EntityAttribute(InformationDomainEnum.CareServices,
			new AbstractCollectionReference(LookupCache.GetHealthAndPhysicalActivities));
		protected EntityAttribute healthAndPhysicalActivitiesPref2 = new EntityAttribute(InformationDomainEnum.CareServices,
			new AbstractCollectionReference(LookupCache.GetHealthAndPhysicalActivities));

		/// <summary>
		/// Death and birth dates are bounded from Cache.DBMinDate to the date this object was
		/// created. Leaving is bounded up to the day before Cache.DBMaxDate. Admission gets no
		/// range here.
		/// </summary>
		protected DateAttribute dateOfDeath = new DateAttribute(Cache.DBMinDate, DateTime.Today, InformationDomainEnum.Client);
		protected DateAttribute dateOfBirth = new DateAttribute(Cache.DBMinDate, DateTime.Today, InformationDomainEnum.Client);
		protected DateAttribute dateOfLeaving = new DateAttribute(Cache.DBMinDate, Cache.DBMaxDate.AddDays(-1), InformationDomainEnum.Perspective);
		protected DateAttribute dateOfAdmission = new DateAttribute(InformationDomainEnum.Admissions);
		
		/// <summary>
		/// These are positions in the DataTableCollection passed to Populate, so they must match
		/// the order of the result tables that were loaded. Only the first row of table 0 is read.
		/// </summary>
		const int TABLE_MEMBERSHIP=0;	//This table is used exclusively for Stud_Membership
		const int TABLE_STUD_MEALS=4;
		const int TABLE_STUD_TRAVELS=5;
		const int TABLE_STUD_LOCALAUTHORITY=10;
		const int TABLE_RECORD_IN_CARE_DETAILS = 21;
		const int TABLE_FREE_MEALS = 22;
		const int TABLE_FREE_MILK = 23;
		const int TABLE_CHILD_PROTECTION = 28;
		const int TABLE_PEP_PLANS=29;
		const int TABLE_PEP_CONTRIBUTORS=30;
		const int TABLE_PEP_DOCUMENTS=31;
		const int TABLE_STUD_LINKEDAGENCIES = 35;
		const int TABLE_LINKED_AGENT = 36;
		const int TABLE_FREE_TRANSPORT = 39;
		const int TABLE_DISABILITIES = 45;
		const int TABLE_YOUNG_CARER = 46;
		const int TABLE_LEARNER_SUPPORT = 47;
		const int TABLE_PUPIL_PREMIUM = 48;
		const int TABLE_FULL_TIME_EMPLOYMENT = 50;
		const int TABLE_SERVICE_CHILDREN_CONCERN = 56;

		/// <summary>
		/// Copies the values and references held by <paramref>copyThis</paramref>
		/// into this record.
		/// </summary>
		public virtual void Assign(StudentAdditionalInformation copyThis)
		{
			// Copies from the argument into this instance, the reverse of copyTo's direction. A
			// null argument throws NullReferenceException.
			copyThis.copyTo(this);
		}

		/// <summary>
		/// Members backed by plain fields, such as InCareDetails, OnRollRanges, FreeMealDetails and
		/// ChildProtectionRecords, hand over the same object, so both records then share those
		/// collections. Wrapped values go through their Value setters. Members not listed, such as
		/// StudentYoungCarers, LinkedAgents, linkedAgencies, RecoupmentLeaCode, UniformAllowance
		/// and the health preferences, keep the target's own values, as do the saved counts.
		/// </summary>
		private void copyTo(StudentAdditionalInformation target)
		{

			target.ConnexionsAssent = this.ConnexionsAssent;
			target.Yssa = this.Yssa;
			target.ServiceChildrenEducationIndicator = this.ServiceChildrenEducationIndicator;
			target.SourceofServiceChildren = this.SourceofServiceChildren;
			target.DateOfAdmission = this.DateOfAdmission;
			target.DateOfBirth = this.DateOfBirth;
			target.DateOfDeath = this.DateOfDeath;
			target.DateOfLeaving = this.DateOfLeaving;
			target.EffectiveDate = this.EffectiveDate;		
			target.HistoryLoaded = this.HistoryLoaded;
			target.InCareDetails = this.inCareDetails;
			target.LEATransport = this.LEATransport;
			target.JSAIncomeSupport = this.JSAIncomeSupport;
			target.Meals = this.Meals;
			target.OnRollRanges = this.OnRollRanges;
			target.PersonID = this.PersonID;
			target.Recoupment = this.Recoupment;
			target.RecoupmentId = this.RecoupmentId;
			target.RecoupmentLeaDescription = this.RecoupmentLeaDescription; 
			target.Route = this.Route;
			target.TravelModes = this.TravelModes;
			target.FreeMealDetails = this.FreeMealDetails;
			target.FreeSchoolMilkDetails = this.FreeSchoolMilkDetails;
			target.ChildProtectionRecords = this.ChildProtectionRecords;
			target.StudentDisabilities = this.StudentDisabilities;
			target.freeSchoolTransport = this.FreeSchoolTransport;
			target.learnerSupports = this.LearnerSupports;
			target.pupilPremiums = this.pupilPremiums;
			target.employments = this.employments;
			target.StudentSummary = this.StudentSummary;
			target.serviceChildernConcerns = this.ServiceChildernConcerns;
		}

		/// <summary>
		/// Default constructor creates the meal and travel collections,
		/// initialises the attributes and sets up the validation links;
		/// </summary>
		public StudentAdditionalInformation() 
		{
			// Meals and TravelModes get empty collections first, so their getters return objects
			// and the validation delegates have something to count. PupilPremiums is then
			// populated from a DataTable with no columns or rows.
			Meals = new Meals();
			TravelModes = new Travels();
			initialiseAttributes(); 
			createEntityValidationLinks();
			PupilPremiums.Populate(new DataTable());
		}

	
		
		/// <summary>
		/// Constructor initialises the attributes and then immediately
		/// Populates this entity using the <paramref>tabs</paramref> parameter;
		/// </summary>
		public StudentAdditionalInformation(DataTableCollection tabs) : this()
		{
			// this() has already run, so Populate fills fresh empty collections. personID is still
			// 0 at this point, so members built here carry Person(0) unless PersonID is set and
			// Populate is called again.
			Populate(tabs);
		}

		private void initialiseAttributes() 
		{
			// Route is read by its numeric ID when Populate(DataRow) binds the Route column.
			route.TypeOfBindingUsedWhenReading=EntityAttribute.enumEntityAttributeBinding.NumericID;
		}

        /// <summary>
        /// Create Entity Validation
        /// </summary>
        private void createEntityValidationLinks()
        {
            // These delegates attach mealValid and modeOfTravelValid to the two collection
            // attributes, so that validating those attributes runs the one-entry checks.
            meals.ValidationDelegate = new Valid(mealValid);
            travelModes.ValidationDelegate = new Valid(modeOfTravelValid);

        }

        #region Populate methods
        /// <summary>
        /// This method populates the simple attributes from a datarow.
        /// The compound entities and collections are built after
        /// calling this function.
        /// </summary>
        private void Populate(DataRow basicRow) 
		{
				
			// Each call binds one named column of the row into one attribute wrapper. The dates
			// and the collections are not bound here.
			SqlBinding.BindAttribute(basicRow,"Route",RouteAttribute);
			SqlBinding.BindAttribute(basicRow,"LEATransport",LEATransportAttribute);
			SqlBinding.BindAttribute(basicRow,"JSAIncomeSupport",JSAIncomeSupportAttribute);
			SqlBinding.BindAttribute(basicRow,"RecoupmentId",RecoupmentIdAttribute);
			SqlBinding.BindAttribute(basicRow,"RecoupmentCode",RecoupmentLEACodeAttribute);
			SqlBinding.BindAttribute(basicRow,"RecoupmentDescription",RecoupmentLEADescriptionAttribute);
			SqlBinding.BindAttribute(basicRow,"Connexions_Assent_Id",connexionsAssent);
			SqlBinding.BindAttribute(basicRow,"yssa_id",yssa);
			SqlBinding.BindAttribute(basicRow,"Service_Children_Education_Id",serviceChildrenEducationIndicator);
			SqlBinding.BindAttribute(basicRow,"Source_Of_Service_Children_Id",sourceofServiceChildren);
			SqlBinding.BindAttribute(basicRow,"UniformAllowance",UniformAllowanceAttribute);
			SqlBinding.BindAttribute(basicRow,"hlt_phy_pref1",HealthAndPhysicalActivitiesPref1Attribute);
			SqlBinding.BindAttribute(basicRow,"hlt_phy_pref2",HealthAndPhysicalActivitiesPref2Attribute);
		}

		/// <summary>
		/// Populates the simple attributes and all the collections
		/// from the tables returned by the database, then clears the change flags.
		/// </summary>
		public void Populate(DataTableCollection tabs)
		{
			// Rows[0] on an empty table throws IndexOutOfRangeException, so table 0 must hold at
			// least one row.
			Populate(tabs[TABLE_MEMBERSHIP].Rows[0]);
			// Meals and TravelModes are replaced with new collections built from their tables, not
			// appended to.
			Meals = new Meals(tabs[TABLE_STUD_MEALS]);
			TravelModes = new Travels(tabs[TABLE_STUD_TRAVELS]);
			// This call receives the whole collection because it needs the in-care table plus the
			// three PEP tables.
			PopulateInCareDetails(tabs);
			// The free meal, milk, transport, in-care and linked-agent loaders Add to the existing
			// collections without clearing them, so a second Populate on the same object appends
			// the rows again. Child protection, disabilities and young carers are rebuilt instead.
			PopulateFreeMeals(tabs[TABLE_FREE_MEALS]);
			PopulateFreeSchoolMilk(tabs[TABLE_FREE_MILK]);
			PopulateChildProtection(tabs[TABLE_CHILD_PROTECTION]);
			PopulateLinkedAgent(tabs[TABLE_LINKED_AGENT]);
			PopulateFreeSchoolTransport(tabs[TABLE_FREE_TRANSPORT]);
			linkedAgencies.Populate(tabs[TABLE_STUD_LINKEDAGENCIES]);
			populateStudentDisabilities(tabs[TABLE_DISABILITIES]);
			populateStudentYoungCarers(tabs[TABLE_YOUNG_CARER]);
			learnerSupports.Populate(tabs[TABLE_LEARNER_SUPPORT]);
			serviceChildernConcerns.Populate(tabs[TABLE_SERVICE_CHILDREN_CONCERN]);
			pupilPremiums.Populate(tabs[TABLE_PUPIL_PREMIUM]);
			employments.Populate(tabs[TABLE_FULL_TIME_EMPLOYMENT]);
			// The summary is refreshed from a new Person built with personID, after every
			// collection has been filled.
			studentSummary.Assign(new Person(personID));
			// Runs last so freshly loaded data reads as unchanged, and the saved counts equal the
			// loaded sizes.
			ClearChangeFlags();
		}


		/// <summary>
		///  Method to Populate MemberShip Collections.
		///  Predominatly PEP's and associated MemberShips are created
		/// </summary>
		private void PopulateInCareDetails(DataTableCollection dt)
		{
			// PopulatePEP receives the three PEP tables keyed 0 for plans, 1 for contributors and
			// 2 for documents.
			Hashtable lookUpTables = new Hashtable(3);
			lookUpTables.Add(0,dt[TABLE_PEP_PLANS]);
			lookUpTables.Add(1,dt[TABLE_PEP_CONTRIBUTORS]);
			lookUpTables.Add(2,dt[TABLE_PEP_DOCUMENTS]);

			foreach (DataRow row in dt[TABLE_RECORD_IN_CARE_DETAILS].Rows)
			{
				// Each in-care row supplies both the BaseGroup and the membership that refers to
				// it.
				BaseGroup bg = new BaseGroup(InformationDomainEnum.Welfare,row);
				InCareMembership m = new InCareMembership(InformationDomainEnum.Welfare,row,bg);
				//Person Populate
				m.Member.Assign(new Person(personID));
				m.PopulatePEP(lookUpTables);
				inCareDetails.Add(m);
			}
			// Saves the loaded size so Changed can detect memberships added or removed afterwards.
			inCareCount = inCareDetails.Count;
		}

		/// <summary>
		/// Each row becomes a StudentFreeMeal, the type GetFreeMealDetailsXML checks for before
		/// writing the country and notes.
		/// </summary>
		private void PopulateFreeMeals(DataTable table)
		{
			foreach (DataRow row in table.Rows)
			{
				// Each free meal gets its own Person built with the current personID.
				StudentFreeMeal sfm = new StudentFreeMeal(row);
				//Person Populate
				sfm.Member.Assign(new Person(personID));
				freeMealDetails.Add(sfm);
			}
			// Count - use list count to kow the number of items in list since this count should increase
			freeMealCount = FreeMealDetails.Count; 
		}
		
		/// <summary>
		/// Milk rows use the Entitlements domain. Free transport rows use the StudentMembership
		/// constructor that takes no domain.
		/// </summary>
		private void PopulateFreeSchoolMilk(DataTable table)
		{
			foreach (DataRow row in table.Rows)
			{
				StudentMembership fsm = new StudentMembership(InformationDomainEnum.Entitlements,row);
				//Person Populate
				fsm.Member.Assign(new Person(personID));
				freeSchoolMilkDetails.Add(fsm);
			}
			// Count -  use list count to kow the number of items in list since this count should increase
			freeMilkCount = FreeSchoolMilkDetails.Count; 
		}
		 
		/// <summary>
		/// Replaces the collection with one built from personID and the table.
		/// </summary>
		private void PopulateChildProtection(DataTable table)
		{
			childProtectionRecords = new ChildProtectionRecords(personID, table);
		}

		private void populateStudentDisabilities(DataTable disabilityTable)
		{
			m_StudentDisabilities = new StudentDisabilities(personID, disabilityTable, InformationDomainEnum.HealthCare);
		}

		private void populateStudentYoungCarers(DataTable youngCarerTable)
		{
			m_StudentYoungCarers = new StudentYoungCarers(personID, youngCarerTable, InformationDomainEnum.Welfare);
		}

		/// <summary>
		/// Rows are appended to LinkedAgents, the list isValidAgent checks for duplicates.
		/// </summary>
		private void PopulateLinkedAgent(DataTable table)
		{
			foreach (DataRow row in table.Rows)
			{
				AgentLinkedStudent agentLinkedStudent = new AgentLinkedStudent(row);
				LinkedAgents.Add(agentLinkedStudent);
			}
		}
		
		private void PopulateFreeSchoolTransport(DataTable table)
		{
			foreach (DataRow row in table.Rows)
			{
				// Each transport row becomes a plain StudentMembership with its own Person built
				// from personID.
				StudentMembership fst = new StudentMembership(row);
				//Person Populate
				fst.Member.Assign(new Person(personID));
				freeSchoolTransport.Add(fst);
			}
			// Count - use list count to kow the number of items in list since this count should increase
			freeSchoolTransportCount = FreeSchoolTransport.Count; 
		}

		#endregion

		#region Public ( Encapsulating ) EntityAttributes
		/// <summary>
		/// These getters expose the wrapper objects themselves. Populate binds into them, and they
		/// carry the change, null and read-only state that the value properties below cannot.
		/// </summary>
		public EntityAttribute RecoupmentAttribute
		{
			get
			{ 
				return recoupment;
			}
		}

		public EntityCollectionAttribute TravelModesAttribute
		{
			get  
			{ 
				return travelModes;
			}
		}
		public EntityCollectionAttribute MealsAttribute
		{
			get  
			{ 
				return meals;
			}
		}

		public EntityAttribute ConnexionsAssentAttribute
		{
			get  
			{ 
				return connexionsAssent;
			}
		}
		public EntityAttribute YssaAttribute
		{
			get  
			{ 
				return yssa;
			}
		}
		public EntityAttribute ServiceChildrenEducationIndicatorsAttribute
		{
			get  
			{ 
				return serviceChildrenEducationIndicator;
			}
		}

		public EntityAttribute SourceofServiceChildrenAttribute
		{
			get  
			{ 
				return sourceofServiceChildren;
			}
		}
	

		public BoolAttribute LEATransportAttribute
		{
			get
			{ 
				return leaTransport;
			}
		}
		public BoolAttribute JSAIncomeSupportAttribute
		{
			get
			{ 
				return jSAIncomeSupport;
			}
		}

		public EntityAttribute RouteAttribute
		{
			get  
			{ 
				return route;
			}
		}

		public IntegerAttribute RecoupmentIdAttribute
		{
			get { return recoupmentId;}
		}
		public StringAttribute RecoupmentLEACodeAttribute
		{
			get { return recoupmentLeaCode;}
		}
		public StringAttribute RecoupmentLEADescriptionAttribute
		{
			get { return recoupmentLeaDescription;}
		}
		/// <summary>
		/// Read-only reference; SetReadOnly walks it by index.
		/// </summary>
		public AgencyLinkedStudents LinkedAgencies
		{
			get{ return linkedAgencies;}
		}
	
		public BoolAttribute UniformAllowanceAttribute
		{
			get{ return uniformAllowance;}
		}
		
		public EntityAttribute HealthAndPhysicalActivitiesPref1Attribute
		{
			get{ return healthAndPhysicalActivitiesPref1;}
		}
		public EntityAttribute HealthAndPhysicalActivitiesPref2Attribute
		{
			get{ return healthAndPhysicalActivitiesPref2;}
		}
 
		#endregion

		#region Public Attribute Value Accessors

		/// <summary>
		/// Uses as, so the getter returns null whenever the stored value is not a Meals.
		/// </summary>
		public Meals Meals
		{
			get  
			{  
				return meals.Value as Meals;
			}
			set
			{ 
				meals.Value=value;
			}
		}

		/// <summary>
		/// Unwraps the IntegerAttribute; the recoupment code and description below do the same with
		/// StringAttribute.
		/// </summary>
		public int RecoupmentId
		{
			get { return recoupmentId.Value;}
			set { recoupmentId.Value = value;}
		}
		public string RecoupmentLeaCode
		{
			get { return recoupmentLeaCode.Value;}
			set { recoupmentLeaCode.Value = value;}
		}
		public string RecoupmentLeaDescription
		{
			get { return recoupmentLeaDescription.Value;}
			set { recoupmentLeaDescription.Value = value;}
		}
		
		/// <summary>
		/// Connexions assent and Yssa both store a ConnexionsAssent, taken from the same lookup.
		/// </summary>
		public ConnexionsAssent ConnexionsAssent
		{
			get  
			{ 
				return connexionsAssent.Value as ConnexionsAssent;
			}
			set
			{ 
				connexionsAssent.Value=value;
			}
		}
		
		public ConnexionsAssent Yssa
		{
			get  
			{ 
				return yssa.Value as ConnexionsAssent;
			}
			set
			{ 
				yssa.Value=value;
			}
		}

		

		public ServiceChildrenEducationIndicator ServiceChildrenEducationIndicator
		{
			get  
			{ 
				return serviceChildrenEducationIndicator.Value as ServiceChildrenEducationIndicator;
			}
			set
			{ 
				serviceChildrenEducationIndicator.Value=value;
			}
		}

		public SourceofServiceChildren SourceofServiceChildren
		{
			get  
			{ 
				return sourceofServiceChildren.Value as SourceofServiceChildren;
			}
			set
			{ 
				sourceofServiceChildren.Value=value;
			}
		}


		/// <summary>
		/// Returns null if the stored entity is not a Recoupment.
		/// </summary>
		public Recoupment Recoupment
		{
			get  
			{ 
				return recoupment.Value as Recoupment;
			}
			set
			{ 
				recoupment.Value=value;
			}
		}


		/// <summary>
		/// Same pattern as Meals: TravelModes is null if the stored collection is not a Travels.
		/// </summary>
		public Travels TravelModes
		{
			get  
			{   
				return travelModes.Value as Travels;  
			}
			set
			{    
				travelModes.Value=value;  
			}
		}

		public Route Route
		{
			get  
			{    
				return route.Value as Route;  
			}
			set
			{   
				route.Value=value;  
			}
		}


		/// <summary>
		/// The bool wrappers pass values straight through to their attribute objects.
		/// </summary>
		public bool LEATransport
		{
			get
			{	
				return leaTransport.Value;
			}
			set
			{
				leaTransport.Value=value;
			}
		}

		public bool JSAIncomeSupport
		{
			get
			{	
				return jSAIncomeSupport.Value;
			}
			set
			{
				jSAIncomeSupport.Value=value;
			}
		}

		public bool UniformAllowance
		{
			get
			{
				return uniformAllowance.Value;
			}
			set
			{
				uniformAllowance.Value=value;
			}
		}
		
		/// <summary>
		/// The setter casts to IIDCodeDescriptionEntity before storing. The getter returns null
		/// when the stored entity is not a HealthAndPhysicalActivities.
		/// </summary>
		public HealthAndPhysicalActivities HealthAndPhysicalActivitiesPref1
		{
			get{ return healthAndPhysicalActivitiesPref1.Value as HealthAndPhysicalActivities;}
			set{ healthAndPhysicalActivitiesPref1.Value=(IIDCodeDescriptionEntity)value;}
		}
		public HealthAndPhysicalActivities HealthAndPhysicalActivitiesPref2
		{
			get{ return healthAndPhysicalActivitiesPref2.Value as HealthAndPhysicalActivities;}
			set{ healthAndPhysicalActivitiesPref2.Value=(IIDCodeDescriptionEntity)value;}
		}
		#endregion

		#region DOB,DOD, DOL, DOA - Public ( Encapsulating ) Attributes
		public DateAttribute DateOfDeathAttribute
		{
			get  { return dateOfDeath;    }
		}
		
		public DateTime DateOfDeath 
		{
			get  {	return dateOfDeath.Value;}
			set  {	dateOfDeath.Value=value;}
		}

		/// <summary>
		/// Unlike the other date wrappers, this one has a setter, which replaces the whole
		/// attribute object including its range.
		/// </summary>
		public DateAttribute DateOfBirthAttribute
		{
			get  { return dateOfBirth;    }
			set { dateOfBirth = value; }
		}

		public DateTime DateOfBirth 
		{
			get  {	return dateOfBirth.Value;}
			set  {	dateOfBirth.Value=value;}
		}
		public DateAttribute DateOfLeavingAttribute
		{
			get { return dateOfLeaving;}
		}
		public DateTime DateOfLeaving
		{
			get { return dateOfLeaving.Value;}
			set { dateOfLeaving.Value=value;}
		}

		public DateAttribute DateOfAdmissionAttribute
		{
			get { return dateOfAdmission;}
		}
		/// <summary>
		/// Admission date has no range set in this class.
		/// </summary>
		public DateTime DateOfAdmission
		{
			get { return dateOfAdmission.Value;}
			set { dateOfAdmission.Value=value;}
		}
		#endregion
		//----------------------------------
		// Onroll, MemberShip and Person Registration Validation Functions
		
		#region Validation
		
		/// <summary>
		/// Validates Students additional information
		/// </summary>
		public virtual bool Valid(ValidationErrors validationErrors)
		{  
			// Call attribute valid function
			bool valid = AbstractAttribute.Valid(this,validationErrors);

			// The &= operator on bool evaluates its right side every time, so each check runs and
			// adds its own errors even after an earlier one has failed.
			valid &= childProtectionRecords.Valid(validationErrors);

			valid &= m_StudentDisabilities.Valid(validationErrors);

			valid &= isValidAgent(validationErrors);

			// The result is true whenever the error list is empty, even if a check returned false.
			// It is also true when every check passed, even if the caller's list already held
			// errors from elsewhere.
			valid &= m_StudentYoungCarers.Valid(validationErrors);
			// Return true if there are no validation errors
			return (validationErrors.Count == 0 || valid);
		}

        /// <summary>
        /// Validates Students additional information
        /// </summary>
        public bool Valid()
        {
            // Clears first so the result reflects only this run.
            ValidationErrors.Clear();
            return Valid(ValidationErrors);
        }

		/// <summary>
		/// Checks if student additional information has changed.
		/// </summary>
		/// <returns>Changed</returns>
		public virtual bool Changed()
		{
			// Item flags catch edits, and the count comparisons catch additions and removals. For
			// example, with 2 free meals loaded, adding one gives Count 3 against freeMealCount 2,
			// so the result is true.
			return	AbstractAttribute.Changed(this) || 
				inCareDetails.Changed() || freeMealDetails.Changed() || freeSchoolMilkDetails.Changed()
				||(inCareDetails.Count != inCareCount)
				||(freeMealDetails.Count!=freeMealCount
				||(freeSchoolMilkDetails.Count!=freeMilkCount))||(freeSchoolTransport.Count != freeSchoolTransportCount)||
				childProtectionRecords.Changed() || m_StudentDisabilities.Changed() || m_StudentYoungCarers.Changed()
				|| linkedAgent.Changed() || linkedAgencies.Changed() || freeSchoolTransport.Changed() || learnerSupports.Changed()
				|| pupilPremiums.Changed() || employments.Changed() || serviceChildernConcerns.Changed();
		}
	

		/// <summary>
		/// Undo any changed made. This does not work after an update.
		/// </summary>
		public virtual void UndoChanges()
		{
			// Only the simple attributes are rolled back; the collections are left as they are.
			AbstractAttribute.UndoChanges(this);
		}

		/// <summary>
		/// Clear all the attribute isChanged flags 
		/// </summary>
		public virtual void ClearChangeFlags()
		{
			// The simple attributes, the tracked collections and the saved counts are reset.
			AbstractAttribute.ClearChangeFlags(this);
			freeMealDetails.ClearChangedFlags();
			freeSchoolMilkDetails.ClearChangedFlags();
			freeSchoolTransport.ClearChangedFlags();
			// Saves the current sizes, so right after this call every count comparison in Changed
			// is equal.
			inCareCount = inCareDetails.Count;
			freeMealCount = freeMealDetails.Count;
			freeMilkCount = freeSchoolMilkDetails.Count;
			freeSchoolTransportCount = freeSchoolTransport.Count;

			inCareDetails.ClearChangedFlags();
			childProtectionRecords.ClearChangedFlags();
			m_StudentDisabilities.ClearChangedFlags();
			m_StudentYoungCarers.ClearChangedFlags();
			learnerSupports.ClearChangeFlags();
			pupilPremiums.ClearChangeFlags();
			employments.ClearChangeFlags();
			serviceChildernConcerns.ClearChangeFlags();
		}

		/// <summary>
		/// Stops user changing readonly fields.
		/// </summary>
		public void SetReadOnly()
		{
			// AttributesCollection covers only this object's own attributes, so the nested
			// memberships, agencies, agents and other collections are locked one by one below.
			AttributesCollection attr = new AttributesCollection(this);
			attr.SetAllReadOnly(true);
			foreach (StudentMembership freeTransport in FreeSchoolTransport)
				freeTransport.Attributes.SetAllReadOnly(true);
			foreach (StudentMembership freeMeal in FreeMealDetails)
				freeMeal.Attributes.SetAllReadOnly(true);
			// Walks agencies and agents by index through Item(i), bounded by each Value.Count.
			for (int i = 0; i < linkedAgencies.Value.Count; i++)
				linkedAgencies.Item(i).SetReadOnly();
			for (int i = 0; i < linkedAgents.Value.Count; i++)
				linkedAgents.Item(i).SetReadOnly();
			LearnerSupports.SetReadOnly(true);
			ServiceChildernConcerns.SetReadOnly(true);
			PupilPremiums.ReadOnly = true;
			employments.SetReadOnly(true);
		}
		#endregion

		#region Private helper methods
		/// <summary>
		/// Determines if student has been associated with more than one mean.
		/// </summary>
		private bool mealValid()
		{
			// The description is cleared before the check, so a message from an earlier failure
			// does not linger after a pass. Zero or one meal passes; two or more fail.
			meals.ValidationFailureDescription = "";
			if (meals.Value.Count <= 1)
				return true;
			meals.ValidationFailureDescription = "Only one meal type can be selected";
			return false;
		}
		/// <summary>
		/// Determines if student has been associated with more than one travel type.
		/// </summary>
		private bool modeOfTravelValid()
		{
			// Same rule as mealValid: zero or one travel mode passes, and two or more fail with
			// the message below.
			travelModes.ValidationFailureDescription = "";
			if (travelModes.Value.Count <= 1)
				return true;
			travelModes.ValidationFailureDescription = "Only one mode of travel can be selected";
			return false;
		}

		/// <summary>
		/// checks Agent validity
		/// </summary>
		/// <param name="validationErrors">ValidationErrors</param>
		/// <returns>
		/// True if valid
		/// </returns>
		public bool isValidAgent(ValidationErrors validationErrors)
		{
			// Compares each linked agent with every later one in the list. Items that are not
			// AgentLinkedStudent are skipped. When a later entry is not expired and HasSameAgent
			// returns true for it, one error is added against that later entry. The search then
			// stops, so at most one error is ever reported.
			bool valid = true;

			if (valid) 
			{
				// valid is part of both loop conditions, so after the first error neither loop
				// goes on. For example, with agents A, B and C, where C is the same agent as A and
				// not expired, one error is raised against C.
				for (int outer = 0; valid && outer < LinkedAgents.Value.Count; outer++)
				{
					if (LinkedAgents.Value[outer] as AgentLinkedStudent != null)
					{
						AgentLinkedStudent first = LinkedAgents.Value[outer] as AgentLinkedStudent;
						// check achtives against all other objects
						for (int inner = outer + 1; valid && inner < LinkedAgents.Value.Count; inner++)
						{
							AgentLinkedStudent second = LinkedAgents.Value[inner] as AgentLinkedStudent;
							if (second != null)
							{
                                // Only the later entry's status is checked, so an expired earlier
                                // entry still counts as a match.
                                if (second.Status != AgencyStatus.Expired && first.HasSameAgent(second))
								{
									valid = false;
									//No error has been thrown previously
									validationErrors.Add(new ValidationError("Same Agent with overlapping data is found more than once", "Students", second));
									// Leaves the inner loop; the outer loop then stops because
									// valid is now false.
									break;
								}
							}
						}
					}
				}
			}
			return valid;
		}
			
		#endregion
		/// <summary>
		/// Get the Documents associated with the attribute.
		/// </summary>
		/// <returns>The list of documents.</returns> 
		public Documents GetDocuments()
		{
			// Flattens the documents of every PEP in every in-care membership into a new list. The
			// memberships themselves are left unchanged.
			Documents allDocuments = new Documents();
			foreach (InCareMembership inCare in InCareDetails)
				foreach (PersonalEducationPlan pep in inCare.PersonalEducationPlans)
					foreach (Document doc in pep.Documents)
						allDocuments.Add(doc);
			return allDocuments;
		}

		/// <summary>
		/// Get xml to update information about the pep plan.
		/// </summary>
		public Hashtable GetPEPSaveXML()
		{
            // Returns three XML strings keyed pepXML, pepContributorsXML and pepDocumentsXML. As a
            // side effect, it sets PersonId on every PEP and points each document's main linked
            // entity at this person.
            Hashtable result = new Hashtable(3);
				// Record all contributor changes			
				DatabaseXMLParameter contributorParam = new DatabaseXMLParameter();
				// Record all documents changes.
				PersonalEducationPlans plans = new PersonalEducationPlans(personID);
				Documents documents = new Documents();

				foreach (InCareMembership m in InCareDetails)
				{
					foreach (PersonalEducationPlan pep in m.PersonalEducationPlans)
					{
						// Apply Person Id to PEP for adding
						pep.PersonId = personID;
						//Record the contributors for this pep.
						pep.GetContributorsXML(contributorParam);

 
							// Get documents and apply person Id for adding contributors to documents 
							foreach (Document doc in pep.Documents)
							{
								// A document whose LinkedEntities is null still goes into the
								// output, just without the main entity.
								DocumentLinkedEntity dle = new DocumentLinkedEntity(personID,"PERSON");
								if(doc.LinkedEntities!= null)
                                {
									doc.LinkedEntities.MainEntity=dle;
								}
								documents.Add(doc);
							}
						//record the PEP for update.
						plans.Add(pep);
					}
				}

				// The plans list is built from personID and holds every PEP found in the loop.
				result.Add("pepXML",plans.ToXmlParameter(false));
				result.Add("pepContributorsXML", contributorParam.XMLContent(PersonalEducationPlan.GetFieldContributorNames()));
				result.Add("pepDocumentsXML",documents.GetSaveXMLContent());         
	
			return result;
		}

		/// <summary>
		/// Get xml to update information about the inCareDetails.
		/// </summary>
		public string GetInCareDetailsXML()
		{
			// Dates earlier than Cache.DBMinDate are marked null on the live membership attributes
			// before being written. Later dates are written as they stand, unlike in the
			// transport, meal and milk methods.
			DatabaseXMLParameter xmlInCarePara = new DatabaseXMLParameter();
			foreach(InCareMembership ci in InCareDetails)
			{
				if(ci.EndDateAttribute.Value<Cache.DBMinDate)
				{
					ci.EndDateAttribute.IsNull = true;
				}
				if(ci.StartDateAttribute.Value<Cache.DBMinDate)
				{
					ci.StartDateAttribute.IsNull = true;
				}
				xmlInCarePara.AppendData(ci.BaseGroupIDAttribute,ci.BaseGroupTypeIDAttribute,ci.StartDateAttribute,ci.EndDateAttribute,ci.MemBaseGroup.Description,ci.MemBaseGroup.GroupCode,ci.Member.PersonIDAttribute,ci.LivingArrangementAttribute);
			}
            // The eight column names must follow the same order as the eight values passed to
            // AppendData.
            return xmlInCarePara.XMLContent(new string[] { "Base_Group_id", "Base_Group_Type_id", "start_date", "end_date", "Description", "code", "PersonID", "Living_Arrangement_ID" });
		}
        #region Getting update XML

        /// <summary>
        /// Get xml to update information about the FreeSchoolTransport.
        /// </summary>
        public string GetFreeSchoolTransportXML()
        {
            // Start or end dates outside Cache.DBMinDate up to, but not including, Cache.DBMaxDate
            // are marked null on the memberships themselves, so after this call those attributes
            // read as null.
            DatabaseXMLParameter xmlTransportPara = new DatabaseXMLParameter();
            foreach (StudentMembership ci in FreeSchoolTransport)
            {
                if (ci.EndDateAttribute.Value < Cache.DBMinDate || ci.EndDateAttribute.Value >= Cache.DBMaxDate)
                {
                    ci.EndDateAttribute.IsNull = true;
                }
                if (ci.StartDateAttribute.Value < Cache.DBMinDate || ci.StartDateAttribute.Value >= Cache.DBMaxDate)
                {
                    ci.StartDateAttribute.IsNull = true;
                }
                xmlTransportPara.AppendData(ci.BaseGroupIDAttribute, ci.Member.PersonIDAttribute,
                    ci.StartDateAttribute, ci.EndDateAttribute);
            }
            // Four names matching the four values appended per membership.
            return xmlTransportPara.XMLContent(new string[] {"BaseGroupId", "PersonId",
																"StartDate","EndDate"});
        }

        /// <summary>
        /// Get xml to update information about the FreeMealDetails.
        /// </summary>
        public string GetFreeMealDetailsXML()
        {
            // Uses the same date rule as the transport method. Entries that are not
            // StudentFreeMeal pass null for country and notes, so every row still has six values
            // matching the six column names.
            DatabaseXMLParameter xmlMealPara = new DatabaseXMLParameter();
            foreach (StudentMembership ci in FreeMealDetails)
            {
                if (ci.EndDateAttribute.Value < Cache.DBMinDate || ci.EndDateAttribute.Value >= Cache.DBMaxDate)
                {
                    ci.EndDateAttribute.IsNull = true;
                }
                if (ci.StartDateAttribute.Value < Cache.DBMinDate || ci.StartDateAttribute.Value >= Cache.DBMaxDate)
                {
                    ci.StartDateAttribute.IsNull = true;
                }
                if (ci is StudentFreeMeal)
                    xmlMealPara.AppendData(ci.BaseGroupIDAttribute, ci.Member.PersonIDAttribute,
                        ci.StartDateAttribute, ci.EndDateAttribute,
                        (ci as StudentFreeMeal).CountryAttribute, (ci as StudentFreeMeal).NotesAttribute);
                else
                    xmlMealPara.AppendData(ci.BaseGroupIDAttribute, ci.Member.PersonIDAttribute,
                        ci.StartDateAttribute, ci.EndDateAttribute, null, null);
            }
            return xmlMealPara.XMLContent(new string[] {"BaseGroupId", "PersonId",
																"StartDate","EndDate","CountryId","Notes"});
        }

        /// <summary>
        /// Get xml to update information about the FreeSchoolMilkDetails
        /// </summary>
        public string GetFreeMilkDetailsXML()
        {
            // Uses the same date rule and four-column layout as the transport method.
            DatabaseXMLParameter xmlMilkPara = new DatabaseXMLParameter();
            foreach (StudentMembership ci in FreeSchoolMilkDetails)
            {
                if (ci.EndDateAttribute.Value < Cache.DBMinDate || ci.EndDateAttribute.Value >= Cache.DBMaxDate)
                {
                    ci.EndDateAttribute.IsNull = true;
                }
                if (ci.StartDateAttribute.Value < Cache.DBMinDate || ci.StartDateAttribute.Value >= Cache.DBMaxDate)
                {
                    ci.StartDateAttribute.IsNull = true;
                }
                xmlMilkPara.AppendData(ci.BaseGroupIDAttribute, ci.Member.PersonIDAttribute,
                    ci.StartDateAttribute, ci.EndDateAttribute);
            }
            return xmlMilkPara.XMLContent(new string[] {"BaseGroupId", "PersonId",
																"StartDate","EndDate"});
        }
        #endregion
        #region Private Fields
        private int personID = 0;
		/// <summary>
		/// These hold the collection sizes saved at load or at the last ClearChangeFlags, and
		/// Changed compares against them.
		/// </summary>
		private int inCareCount = 0;
		private int freeMealCount = 0;
		private int freeMilkCount = 0;
		private int freeSchoolTransportCount = 0;
		#endregion
    }
}
