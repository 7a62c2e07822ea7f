using System;
using System.Data;

namespace SYMETRO.Entities.GroupManagement
{
	/// <summary>
	/// A kind of group (year groups, registration groups, houses ...) and the groups of that kind.
	/// </summary>
	public class BaseGroupType : IIDCodeDescriptionEntity
	{
		private readonly IntegerAttribute id = new IntegerAttribute(InformationDomainEnum.Default);
		private readonly StringAttribute code = new StringAttribute(InformationDomainEnum.Default);
		private readonly StringAttribute description = new StringAttribute(InformationDomainEnum.Default);
		private readonly BaseGroups baseGroups = new BaseGroups();

		/// <summary>A row of base_group_type_id, code and description.</summary>
		public BaseGroupType(DataRow row)
		{
			SqlBinding.BindAttribute(row, "base_group_type_id", id);
			SqlBinding.BindAttribute(row, "code", code);
			SqlBinding.BindAttribute(row, "description", description);
		}

		public int ID
		{
			get { return id.Value; }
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

		/// <summary>The groups of this type, as BaseGroups links them.</summary>
		public BaseGroups BaseGroups
		{
			get { return baseGroups; }
		}
	}
}
