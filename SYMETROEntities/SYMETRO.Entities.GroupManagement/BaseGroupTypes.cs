using System;
using System.Data;

namespace SYMETRO.Entities.GroupManagement
{
	/// <summary>
	/// The kinds of group, found by ID or code.
	/// </summary>
	public class BaseGroupTypes : AbstractCollection
	{
		public BaseGroupTypes()
		{
		}

		public BaseGroupTypes(DataTable table)
		{
			foreach (DataRow row in table.Rows)
				Add(new BaseGroupType(row));
		}

		public void Remove(BaseGroupType type)
		{
			List.Remove(type);
		}
	}
}
