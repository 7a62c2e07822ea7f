using System;
using System.Collections;
using System.Data;

namespace SYMETRO.Entities.GroupManagement
{
	/// <summary>
	/// A list of groups.
	/// </summary>
	public class BaseGroups : CollectionBase
	{
		public BaseGroups()
		{
		}

		/// <summary>One group per row, each linked to its type (and the type to it) when the type is among those given.</summary>
		public BaseGroups(DataTable table, BaseGroupTypes types)
		{
			foreach (DataRow row in table.Rows)
			{
				BaseGroup group = new BaseGroup(InformationDomainEnum.Default, row);
				BaseGroupType type = types.ItemByID(group.GroupTypeIDAttribute.Value) as BaseGroupType;
				if (type != null)
				{
					group.BaseGrpType = type;
					type.BaseGroups.Add(group);
				}
				Add(group);
			}
		}

		public BaseGroup this[int index]
		{
			get { return (BaseGroup)List[index]; }
		}

		public void Add(BaseGroup group)
		{
			List.Add(group);
		}

		public void Remove(BaseGroup group)
		{
			List.Remove(group);
		}

		/// <summary>The group with the ID, or null.</summary>
		public BaseGroup GroupById(int id)
		{
			foreach (BaseGroup group in List)
			{
				if (group.BaseGroupIdAttribute.Value == id)
					return group;
			}
			return null;
		}
	}
}
