/*
 * Extends a student membership with a living-arrangement lookup and a set of personal education
 * plans. The Hashtable data constructor fills the member from the row, builds the plans from the
 * member's person id, then binds the living_arrangement column. The BaseGroup data constructor
 * skips the plans step. Change detection and flag clearing cover the base membership plus these
 * two additions.
 */
using System;
using System.Data;
using System.Collections;

namespace SYMETRO.Entities
{
	/// <summary>
	/// Summary description for LookedAfterChildMembership.
	/// </summary>
	public class InCareMembership : StudentMembership
	{
		protected EntityAttribute livingArrangement = new EntityAttribute(InformationDomainEnum.Lac,
			new AbstractCollectionReference(StudentCache.GetSourceofLivingArrangements));
		/// <summary>
		/// Replaced by PopulatePEP; constructors that do not call it keep this initial instance.
		/// </summary>
		private PersonalEducationPlans personalEducationPlans = new PersonalEducationPlans(0);

		#region Constructors
		
		public InCareMembership() {}
		
		public InCareMembership(InformationDomainEnum informationDomain) : base(informationDomain) {}
		
		public InCareMembership(IIDCodeDescriptionEntity baseGroup, DateTimeAttribute aStartDate, DateTimeAttribute aEndDate)
			: base(baseGroup, aStartDate, aEndDate) {}
		
		public InCareMembership(InformationDomainEnum informationDomain, IIDCodeDescriptionEntity baseGroup,
			DateTimeAttribute aStartDate, DateTimeAttribute aEndDate) : base(informationDomain, baseGroup, aStartDate, aEndDate) {}
		#endregion

		public void PopulatePEP(Hashtable PEPTables)
		{
			// Reads Member.PersonID, so Member must be populated first; the data constructor calls
			// Member.Populate before this.
			personalEducationPlans = new PersonalEducationPlans(this.Member.PersonID, PEPTables, this);
		}

		public void PopulateLivingArrangement(DataRow basicRow)
		{
			SqlBinding.BindAttribute(basicRow, "living_arrangement", livingArrangement);
		}

		#region Constructors.Data

		public InCareMembership(DataRow row, Hashtable PEPTables)
			: this(InformationDomainEnum.Default, row, PEPTables) {}
		
		public InCareMembership(InformationDomainEnum informationDomain, DataRow row, Hashtable PEPTables)
			: base(informationDomain, row)
		{
			// Must precede PopulatePEP, which needs the member's person id.
			Member.Populate(row);
			PopulatePEP(PEPTables);
			PopulateLivingArrangement(row);
		}
		
		public InCareMembership(DataRow row, Entities.GroupManagement.BaseGroup baseGroup)
			: this(InformationDomainEnum.Default, row, baseGroup) {}

		public InCareMembership(InformationDomainEnum informationDomain, DataRow row, Entities.GroupManagement.BaseGroup baseGroup)
			: base(informationDomain, row, baseGroup)
		{
			Member.Populate(row);
			PopulateLivingArrangement(row);
		}

		#endregion
		#region References
		public EntityAttribute LivingArrangementAttribute
		 {
			get {return livingArrangement;}
		}
		public SourceofLivingArrangement LivingArrangement
		{
			get {return livingArrangement.Value as SourceofLivingArrangement;}
			set {livingArrangement.Value = value;}
		}
		public PersonalEducationPlans PersonalEducationPlans
		{
			get { return personalEducationPlans; }
			set { personalEducationPlans = value; }
		}
		#endregion
		#region Flags
		
		public override bool Changed()
		{
			// Short-circuits: once the base reports a change, the plans and the living arrangement
			// are not asked.
			return base.Changed() || personalEducationPlans.Changed() || livingArrangement.Changed();
		}

		public override void ClearChangeFlag()
		{
			// Each of the three parts clears its own flags, so after this call Changed returns
			// false until something is edited again.
			base.ClearChangeFlag();
			personalEducationPlans.ClearChangedFlags();
			livingArrangement.ClearChangeFlag();
		}
		#endregion
	}
}
