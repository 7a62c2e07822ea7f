using System.Data;
using SYMETRO.Entities.GroupManagement;

namespace SYMETRO.Entities.Groups
{
	/// <summary>A boarding status (a group).</summary>
	public class Boarder : AbstractGroup
	{
		public Boarder(BaseGroupType groupType, DataRow row) : base(groupType, row) { }
	}

	/// <summary>A mode of attendance (a group): all days "X", mornings "A", afternoons "P".</summary>
	public class AttendanceMode : AbstractGroup
	{
		public AttendanceMode(BaseGroupType groupType, DataRow row) : base(groupType, row) { }
	}

	/// <summary>Education at another site (a group): code "T" when the pupil is educated elsewhere.</summary>
	public class EducatedInAnotherSite : AbstractGroup
	{
		public EducatedInAnotherSite(BaseGroupType groupType, DataRow row) : base(groupType, row) { }
	}

	/// <summary>The education-at-another-site groups, found by code.</summary>
	public class EducatedInAnotherSites : GroupCollection
	{
		public EducatedInAnotherSites() { }

		public EducatedInAnotherSites(DataTable table) : base(table, row => new EducatedInAnotherSite(null, row)) { }

		/// <summary>The group with the code, or null.</summary>
		public EducatedInAnotherSite Item(string code)
		{
			return ItemByCode(code) as EducatedInAnotherSite;
		}
	}
}
