using System;
using System.Data;
using SYMETRO.Entities.PastoralEntities;

namespace SYMETRO.Entities
{
	/// <summary>
	/// An agent (a worker of an agency) linked to a pupil for a period.
	/// </summary>
	public class AgentLinkedStudent
	{
		private readonly IntegerAttribute agentId = new IntegerAttribute(InformationDomainEnum.CareServices);
		private readonly DateAttribute startDate = new DateAttribute(Cache.DBMinDate, Cache.DBMaxDate, InformationDomainEnum.CareServices);
		private readonly DateAttribute endDate = new DateAttribute(Cache.DBMinDate, Cache.DBMaxDate, InformationDomainEnum.CareServices);

		public AgentLinkedStudent()
		{
		}

		public AgentLinkedStudent(DataRow row)
		{
			SqlBinding.BindAttribute(row, "agent_id", agentId);
			SqlBinding.BindAttribute(row, "start_date", startDate);
			SqlBinding.BindAttribute(row, "end_date", endDate);
		}

		/// <summary>Expired once the link's end date has passed.</summary>
		public AgencyStatus Status
		{
			get { return !endDate.IsNull && endDate.Value < DateTime.Today ? AgencyStatus.Expired : AgencyStatus.Current; }
		}

		/// <summary>True when both links are to the same agent.</summary>
		public bool HasSameAgent(AgentLinkedStudent other)
		{
			return agentId.Value == other.agentId.Value;
		}

		public bool Changed()
		{
			return AbstractAttribute.Changed(this);
		}

		public void SetReadOnly()
		{
			agentId.ReadOnly = true;
			startDate.ReadOnly = true;
			endDate.ReadOnly = true;
		}
	}

	/// <summary>
	/// The agents linked to a pupil.
	/// </summary>
	public class AgentLinkedStudents : ListAttribute
	{
		public AgentLinkedStudents(InformationDomainEnum informationDomain) : base(informationDomain)
		{
		}

		protected override System.Collections.IList createEmptyList()
		{
			return new System.Collections.ArrayList();
		}

		public void Add(AgentLinkedStudent agentLinkedStudent)
		{
			Value.Add(agentLinkedStudent);
		}

		public new AgentLinkedStudent Item(int index)
		{
			return (AgentLinkedStudent)Value[index];
		}
	}
}
