using System;
using System.Collections;
using System.Data;

namespace SYMETRO.Entities.GroupManagement
{
	/// <summary>
	/// A list of group sets; Sort orders them by type, then start.
	/// </summary>
	public class GroupSets : ArrayList
	{
		public GroupSets()
		{
		}

		/// <summary>One set per row; the caller links the groups and the sets.</summary>
		public GroupSets(DataTable table, BaseGroups groups, BaseGroupTypes types)
		{
			foreach (DataRow row in table.Rows)
				Add(new GroupSet(row));
		}

		/// <summary>The set with the ID, or null.</summary>
		public GroupSet ById(int id)
		{
			foreach (GroupSet set in this)
			{
				if (set.ID == id)
					return set;
			}
			return null;
		}
	}
}
