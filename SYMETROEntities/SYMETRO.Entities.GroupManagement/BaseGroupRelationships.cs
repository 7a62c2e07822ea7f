using System;
using System.Collections;
using System.Data;

namespace SYMETRO.Entities.GroupManagement
{
	/// <summary>
	/// A link between two groups over a span of dates (relation type "RY": registration group to year group).
	/// </summary>
	public class BaseGroupRelationship
	{
		public BaseGroupRelationship(BaseGroup parent, BaseGroup child, string relationType, DateTime startDate, DateTime endDate)
		{
			Parent = parent;
			Child = child;
			RelationType = relationType;
			StartDate = startDate;
			EndDate = endDate;
		}

		public BaseGroup Parent { get; private set; }

		public BaseGroup Child { get; private set; }

		public string RelationType { get; private set; }

		public DateTime StartDate { get; private set; }

		public DateTime EndDate { get; private set; }
	}

	/// <summary>
	/// The links between groups.
	/// </summary>
	public class BaseGroupRelationships : CollectionBase
	{
		/// <summary>
		/// A row of parent_group_id, child_group_id, relation_type, start_date and end_date per link;
		/// links to groups not among those given are left out, null dates taken as the database's range.
		/// </summary>
		public BaseGroupRelationships(DataTable table, BaseGroups groups)
		{
			foreach (DataRow row in table.Rows)
			{
				BaseGroup parent = groups.GroupById(Convert.ToInt32(row["parent_group_id"]));
				BaseGroup child = groups.GroupById(Convert.ToInt32(row["child_group_id"]));
				if (parent != null && child != null)
					Add(new BaseGroupRelationship(parent, child, Convert.ToString(row["relation_type"]),
						row["start_date"] == DBNull.Value ? Cache.DBMinDate : Convert.ToDateTime(row["start_date"]),
						row["end_date"] == DBNull.Value ? Cache.DBMaxDate : Convert.ToDateTime(row["end_date"])));
			}
		}

		public void Add(BaseGroupRelationship relationship)
		{
			List.Add(relationship);
		}
	}
}
