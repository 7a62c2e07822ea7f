using System;
using System.Data;
using SYMETRO.Entities.GroupManagement;

namespace SYMETRO.Entities
{
	/// <summary>
	/// A group as a lookup value (a house, a year group, an ethnicity ...): its base group ID, type,
	/// code, description and active state.
	/// </summary>
	public abstract class AbstractGroup : IIDCodeDescriptionEntity
	{
		private readonly IntegerAttribute baseGroupID = new IntegerAttribute(InformationDomainEnum.Default);
		private readonly IntegerAttribute baseGroupTypeID = new IntegerAttribute(InformationDomainEnum.Default);
		private readonly StringAttribute code = new StringAttribute(InformationDomainEnum.Default);
		private readonly StringAttribute description = new StringAttribute(InformationDomainEnum.Default);
		private readonly StringAttribute active = new StringAttribute(InformationDomainEnum.Default);

		protected AbstractGroup()
		{
		}

		/// <summary>
		/// A row of base_group_id, code, description, active_state and, unless the type is given,
		/// base_group_type_id.
		/// </summary>
		protected AbstractGroup(BaseGroupType groupType, DataRow row)
		{
			SqlBinding.BindAttribute(row, "base_group_id", baseGroupID);
			SqlBinding.BindAttribute(row, "code", code);
			SqlBinding.BindAttribute(row, "description", description);
			SqlBinding.BindAttribute(row, "active_state", active);
			if (groupType != null)
				baseGroupTypeID.Value = groupType.ID;
			else
				SqlBinding.BindAttribute(row, "base_group_type_id", baseGroupTypeID);
		}

		public int ID
		{
			get { return BaseGroupID; }
		}

		public int BaseGroupID
		{
			get { return baseGroupID.Value; }
		}

		public int BaseGroupTypeID
		{
			get { return baseGroupTypeID.Value; }
		}

		public StringAttribute CodeAttribute
		{
			get { return code; }
		}

		public string Code
		{
			get { return code.Value; }
		}

		public string Description
		{
			get { return description.Value; }
			set { description.Value = value; }
		}

		/// <summary>The code of the group's active state, "A" when in use.</summary>
		public string Active
		{
			get { return active.Value; }
		}
	}
}
