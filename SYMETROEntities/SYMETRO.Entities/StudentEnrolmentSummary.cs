/*
 * Extends StudentSummary with the student's DfES enrolment status and a provider status string,
 * both read from the same row as the base summary fields. The row constructor loads through base
 * Populate, and the doPopulate and setInformationDomain overrides each run the base version before
 * adding this class's part.
 */
using System.Data;

namespace SYMETRO.Entities
{
	/// <summary>
	/// Summary description for StudentEnrolmentSummary.
	/// </summary>
	public class StudentEnrolmentSummary: StudentSummary
	{
		public EntityAttribute EnrolStatusAttribute
		{
			get
			{
				return enrolStatus;
			}
		}
		public DFESEnrolmentStatus	EnrolStatus
		{
			get
			{
				return enrolStatus.Value as DFESEnrolmentStatus;
			}	
			set
			{
				enrolStatus.Value =  value;
			}
		}
		/// <summary>
		/// This starts with domain NotSet, and setInformationDomain below assigns the real
		/// StudentEnrolmentStatus domain.
		/// </summary>
		private EntityAttribute enrolStatus = new EntityAttribute(InformationDomainEnum.NotSet,new AbstractCollectionReference(LookupCache.GetDFESEnrolmentStatuses));
		public readonly StringAttribute ProviderStatusAttribute = new StringAttribute(InformationDomainEnum.StudentEnrolmentStatus);
		
		
		public StudentEnrolmentSummary():base()
		{
		}

		/// <summary>
		/// Chains to the parameterless constructor, then loads the row.
		/// </summary>
		public StudentEnrolmentSummary(DataRow dataRow):this()
		{
			base.Populate(dataRow);
		}

		protected override void doPopulate(DataRow basicRow)
		{
			base.doPopulate (basicRow);
			// Binds after the base columns, reading the row's enrolStatus and providerStatus
			// columns.
			SqlBinding.BindAttribute(basicRow, "enrolStatus", this.enrolStatus);
			SqlBinding.BindAttribute(basicRow, "providerStatus",this.ProviderStatusAttribute);
		}		


		protected override void setInformationDomain()
		{
			base.setInformationDomain ();
			this.enrolStatus.InformationDomain = InformationDomainEnum.StudentEnrolmentStatus;

		}
	}
}
