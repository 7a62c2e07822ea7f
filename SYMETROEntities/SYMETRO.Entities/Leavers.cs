/*
 * Gathers leaving details for one or more students. These are a date of leaving, lookup-backed
 * leaving reason, destination, grounds for removal and learning-aim withdrawal reason, a
 * destination description, a gap-year flag and an expected start date. They sit alongside a
 * StudentLeavers list. Both constructors make destination and date of leaving required, create a
 * fresh StudentLeavers and clear change flags on this object. The first then appends the given
 * leavers. Changed combines this object's own attributes with the state of each leaver in the
 * list.
 */
using System;
using System.Windows.Forms;

namespace SYMETRO.Entities
{
	/// <summary>
	/// Summary description for Leavers.
	/// </summary>
	public class Leavers : EntityAttribute
	{
		public ValidationErrors ValidationErrors = new ValidationErrors();
		/// <summary>
		/// This initial list is replaced by a new one in both constructors.
		/// </summary>
		protected StudentLeavers studLeavers = new StudentLeavers();
		/// <summary>
		/// The upper bound is one day before DBMaxDate, not DBMaxDate itself.
		/// </summary>
		protected DateAttribute dateOfLeaving = new DateAttribute(Cache.DBMinDate, Cache.DBMaxDate.AddDays(-1), InformationDomainEnum.StudentLeavingDetails);
		protected EntityAttribute leavingReason = new EntityAttribute(InformationDomainEnum.StudentLeavingReasons,
			new AbstractCollectionReference(LookupCache.GetLeavingReasons));
		protected EntityAttribute destination = new EntityAttribute(InformationDomainEnum.StudentLeavingReasons,
			new AbstractCollectionReference(LookupCache.GetStudentDestinations));
		protected EntityAttribute groundsForRemoval = new EntityAttribute(InformationDomainEnum.StudentLeavingReasons,
			new AbstractCollectionReference(LookupCache.GetStudentGroundsForRemovals));
        /// <summary>
        /// The backing field for LearningAimsWithdrawalReason, drawing its choices from the
        /// withdrawal-reason lookup.
        /// </summary>
        protected EntityAttribute reason = new EntityAttribute(InformationDomainEnum.NotDefined,
            new AbstractCollectionReference(LookupCache.GetLearningAimsWithrawalReasons));

        protected StringAttribute destinationDescription = new StringAttribute(0, 60, InformationDomainEnum.StudentLeavingDetails);
        private readonly BoolAttribute m_StudentTakingGapYearAttribute = new BoolAttribute(InformationDomainEnum.StudentLeavingDetails);
		protected DateAttribute destinationExpectedStartDate = new DateAttribute(InformationDomainEnum.NotDefined);


		/// <summary>
		/// IN ACCESS; Instaniates/Populates leavers information in status change form 
		/// </summary>
		/// <param name="studs"></param>
		public Leavers(StudentLeavers studs) : base(InformationDomainEnum.StudentLeavingDetails)
		{
			destination.Required = true;
			dateOfLeaving.Required = true;
			studLeavers = new StudentLeavers();
			// The reset comes after the Required settings and before the leavers are appended, so
			// the object starts the session with no change recorded.
			AbstractAttribute.ClearChangeFlags(this);
			// The field keeps the new list, not studs; the given leavers are added to it.
			studLeavers.AppendLeavers(studs);
		}
		
		public Leavers() : base(InformationDomainEnum.StudentLeavingDetails)
		{
			destination.Required = true;
			dateOfLeaving.Required = true;
			studLeavers = new StudentLeavers();
			AbstractAttribute.ClearChangeFlags(this);
		}

		#region Attributes
		public StudentLeavers StudLeaversAttribute {get{return studLeavers;}}
		public DateAttribute DateOfLeavingAttribute{get{return dateOfLeaving;}}
		public BoolAttribute StudentTakingGapYearAttribute{get{return m_StudentTakingGapYearAttribute;}}
		public EntityAttribute LeavingReasonAttribute{get {return leavingReason;}} 
		public EntityAttribute DestinationAttribute {get {return destination;}} 
		public EntityAttribute GroundsForRemovalAttribute {get {return groundsForRemoval;}} 
        public EntityAttribute LearningAimsWithdrawalReasonAttribute { get { return reason; } }

		public StringAttribute DestinationDescriptionAttribute {get {return destinationDescription;}}
		#endregion	
		#region Access
		public StudentLeavers StudLeavers
		{
			get {return studLeavers;}
		}
		public DateTime DateOfLeaving
		{
			get{return dateOfLeaving.Value;}
			set{dateOfLeaving.Value = value;}
		}
		public LeavingReason LeavingReason
		{
			// As with the other lookup properties, 'as' returns null when the stored value is of
			// another type.
			get {return leavingReason.Value as LeavingReason;}
			set {leavingReason.Value = value;}
		}
        public LearningAimsWithdrawalReason LearningAimsWithdrawalReason
        {
            get { return reason.Value as LearningAimsWithdrawalReason; }
            set { reason.Value = value; }
        }
		public StudentDestination Destination
		{
			get {return destination.Value as StudentDestination;}
			set {destination.Value = value;}
		}
		public StudentGroundsForRemoval GroundsForRemoval
		{
			get {return groundsForRemoval.Value as StudentGroundsForRemoval;}
			set {groundsForRemoval.Value = value;}
		}
		
		public bool StudentTakingGapYear
		{
			get {return m_StudentTakingGapYearAttribute.Value;}
			set {m_StudentTakingGapYearAttribute.Value = value;}
		}

		public string DestinationDescription
		{
			get {return destinationDescription.Value;}
			set {destinationDescription.Value = value;}
		}
		
		public DateAttribute DestinationExpectedStartDateAttribute{get{return destinationExpectedStartDate;}}
		public DateTime DestinationExpectedStartDate
		{
			get{return destinationExpectedStartDate.Value;}
			set{destinationExpectedStartDate.Value = value;}
		}
		#endregion
		
		#region Methods
		/// <summary>
		/// This object's own attributes, such as the leaving date, and the leaver entries are checked.
		/// </summary>
		public bool Changed() 
		{
			// A new AttributesCollection is built from this object on every call, since Leavers
			// holds no collection field of its own.
			bool ret = AbstractAttribute.Changed(new AttributesCollection(this));
			foreach (StudentLeaver sl in StudLeavers)
				ret = ret || sl.Changed();
			return ret;
		}
		#endregion
	}
}
