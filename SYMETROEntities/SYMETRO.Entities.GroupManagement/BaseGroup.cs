/*
 * Builds a group from a database row by binding each column to one of its typed attributes, all
 * created in the same information domain. The active-state column is optional and turned into an
 * ActiveState object rather than bound. The parameterless constructor leaves every attribute
 * unbound. Type and group-set links are not read from the row; other code sets them.
 */
using System;
using System.Data;

namespace SYMETRO.Entities.GroupManagement
{
	/// <summary>
	/// A group pupils belong to for spells of time, with its type and the group sets it is in.
	/// </summary>
	public class BaseGroup
	{
		private readonly IntegerAttribute baseGroupId;
		private readonly StringAttribute groupCode;
		private readonly StringAttribute description;
		private readonly StringAttribute shortName;
		private readonly IntegerAttribute groupTypeID;
		private readonly EntityAttribute activeState;
		/// <summary>
		/// Starts empty, and nothing in this class adds to it.
		/// </summary>
		private readonly GroupSets parentGroupSets = new GroupSets();

		public BaseGroup() : this(InformationDomainEnum.Default)
		{
		}

		/// <summary>
		/// Every public constructor chains here, so all six attributes exist and share one
		/// information domain before any binding runs.
		/// </summary>
		private BaseGroup(InformationDomainEnum informationDomain)
		{
			baseGroupId = new IntegerAttribute(informationDomain);
			groupCode = new StringAttribute(informationDomain);
			description = new StringAttribute(informationDomain);
			shortName = new StringAttribute(informationDomain);
			groupTypeID = new IntegerAttribute(informationDomain);
			activeState = new EntityAttribute(informationDomain);
		}

		/// <summary>
		/// A row of base_group_id, code, description, short_name, base_group_type_id and
		/// active_state (the state's code).
		/// </summary>
		public BaseGroup(InformationDomainEnum informationDomain, DataRow row) : this(informationDomain)
		{
			SqlBinding.BindAttribute(row, "base_group_id", baseGroupId);
			SqlBinding.BindAttribute(row, "code", groupCode);
			SqlBinding.BindAttribute(row, "description", description);
			SqlBinding.BindAttribute(row, "short_name", shortName);
			SqlBinding.BindAttribute(row, "base_group_type_id", groupTypeID);
			// The column may be missing from the result set or null; either way activeState stays
			// unset and ActiveState returns null.
			if (row.Table.Columns.Contains("active_state") && row["active_state"] != DBNull.Value)
			{
				string state = Convert.ToString(row["active_state"]);
				// For "A" this gives ActiveState(0, "A", "Active", true), and for any other code,
				// "I" say, (0, "I", "Inactive", false). The match is exact and case-sensitive, so
				// "a" counts as inactive. The ID is always 0 here.
				activeState.Value = new ActiveState(0, state, state == "A" ? "Active" : "Inactive", state == "A");
			}
		}

		public IntegerAttribute BaseGroupIdAttribute
		{
			get { return baseGroupId; }
		}

		public StringAttribute GroupCodeAttribute
		{
			get { return groupCode; }
		}

		public StringAttribute BaseGroupDescriptionAttribute
		{
			get { return description; }
		}

		public StringAttribute BaseGroupShortNameAttribute
		{
			get { return shortName; }
		}

		public IntegerAttribute GroupTypeIDAttribute
		{
			get { return groupTypeID; }
		}

		public EntityAttribute ActiveStateAttribute
		{
			get { return activeState; }
		}

		public ActiveState ActiveState
		{
			// The as-cast gives null while activeState holds no value.
			get { return activeState.Value as ActiveState; }
		}

		public string GroupCode
		{
			get { return groupCode.Value; }
		}

		public string Description
		{
			get { return description.Value; }
		}

		/// <summary>The group's type, when loaded with the types.</summary>
		public BaseGroupType BaseGrpType { get; set; }

		/// <summary>The group sets that hold this group.</summary>
		public GroupSets ParentGroupSets
		{
			get { return parentGroupSets; }
		}
	}
}
