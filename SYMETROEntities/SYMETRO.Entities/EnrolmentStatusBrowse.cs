/*
 * Holds two lookup-backed selections for browsing, a gender and an enrolment status. Each is an
 * EntityAttribute whose choices come from a LookupCache getter.
 */
using System.Windows.Forms;

namespace SYMETRO.Entities 
{
	public class EnrolmentStatusBrowse 
	{
		#region Declarations
		private EntityAttribute gender = new EntityAttribute(InformationDomainEnum.NotDefined, new AbstractCollectionReference(LookupCache.GetGenders));
		private EntityAttribute enrolmentStatus= new EntityAttribute(InformationDomainEnum.NotDefined, new AbstractCollectionReference(LookupCache.GetDFESEnrolmentStatuses));
		#endregion

		#region Constructors
		public EnrolmentStatusBrowse() { }
		#endregion

		#region Properties
		public EntityAttribute GenderAttribute { get { return gender; } }
		public EntityAttribute EnrolmentStatusAttribute { get { return enrolmentStatus; } } 

		#endregion

		#region Access
		public Gender Gender
		{
			// Reads through 'as', so a value of some other type comes back as null rather than
			// throwing.
			get { return gender.Value as Gender; }
			set { gender.Value = value; }
		}
		public DFESEnrolmentStatus EnrolmentStatus
		{
			get { return enrolmentStatus.Value as DFESEnrolmentStatus; }
			set { enrolmentStatus.Value = value; }
		}
		#endregion
	}
}
