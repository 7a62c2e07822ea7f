using System.Data;

namespace SYMETRO.Entities.Agencies
{
	/// <summary>
	/// An agency (such as a medical practice) a pupil is linked to.
	/// </summary>
	public class AgencyLinkedStudent
	{
		private readonly IntegerAttribute agencyId = new IntegerAttribute(InformationDomainEnum.CareServices);
		private readonly StringAttribute agencyName = new StringAttribute(InformationDomainEnum.CareServices);

		public AgencyLinkedStudent(DataRow row)
		{
			SqlBinding.BindAttribute(row, "agency_id", agencyId);
			SqlBinding.BindAttribute(row, "agency_name", agencyName);
		}

		public void SetReadOnly()
		{
			agencyId.ReadOnly = true;
			agencyName.ReadOnly = true;
		}
	}
}
