using System.Collections;
using System.Data;

namespace SYMETRO.Entities
{
	/// <summary>
	/// The agents (doctors at their surgeries) linked to a pupil.
	/// </summary>
	public class AgentSummaryCollection : CollectionBase
	{
		/// <summary>Replaces the list by the doctors of the table's rows.</summary>
		public void Load(DataTable table)
		{
			Clear();
			foreach (DataRow row in table.Rows)
				List.Add(new DoctorSurgeryLink(row));
		}
	}
}
