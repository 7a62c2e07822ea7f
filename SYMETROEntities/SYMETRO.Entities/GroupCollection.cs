using System;
using System.Data;

namespace SYMETRO.Entities
{
	/// <summary>
	/// A list of groups of one kind, one per row of a table.
	/// </summary>
	public class GroupCollection : AbstractCollection
	{
		public GroupCollection()
		{
		}

		public GroupCollection(DataTable table, Func<DataRow, AbstractGroup> create)
		{
			foreach (DataRow row in table.Rows)
				Add(create(row));
		}
	}

	/// <summary>A pupil's modes of travel, or all of them.</summary>
	public class Travels : GroupCollection
	{
		public Travels() { }

		public Travels(DataTable table) : base(table, row => new Travel(row)) { }
	}

	public class Travel : AbstractGroup
	{
		public Travel(DataRow row) : base(null, row) { }
	}

	/// <summary>A pupil's meals, or all of them.</summary>
	public class Meals : GroupCollection
	{
		public Meals() { }

		public Meals(DataTable table) : base(table, row => new Meal(row)) { }
	}

	public class Meal : AbstractGroup
	{
		public Meal(DataRow row) : base(null, row) { }
	}

	/// <summary>A pupil's dietary needs, or all of them.</summary>
	public class DietaryNeeds : GroupCollection
	{
		public DietaryNeeds() { }

		public DietaryNeeds(DataTable table) : base(table, row => new DietaryNeed(row)) { }
	}

	public class DietaryNeed : AbstractGroup
	{
		public DietaryNeed(DataRow row) : base(null, row) { }
	}

	/// <summary>A pupil's paramedical supports, or all of them.</summary>
	public class ParamedicalSupports : GroupCollection
	{
		public ParamedicalSupports() { }

		public ParamedicalSupports(DataTable table) : base(table, row => new ParamedicalSupport(row)) { }
	}

	public class ParamedicalSupport : AbstractGroup
	{
		public ParamedicalSupport(DataRow row) : base(null, row) { }
	}
}
