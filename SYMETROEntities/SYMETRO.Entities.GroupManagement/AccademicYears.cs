using System.Data;

namespace SYMETRO.Entities.GroupManagement
{
	/// <summary>
	/// The academic years, as calendar event instances (event_start, event_end ...).
	/// </summary>
	public class AccademicYears : ExclusionEvents
	{
		public AccademicYears(DataTable table) : base(table)
		{
		}
	}
}
