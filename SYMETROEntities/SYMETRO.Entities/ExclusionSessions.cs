using System.Data;

namespace SYMETRO.Entities
{
	/// <summary>
	/// Collection of exclusion sessions
	/// </summary>
	public class ExclusionSessions : ExtendedDataLookups
	{
		#region overloads
        public ExclusionSessions(DataTable table)
		{
			foreach (DataRow row in table.Rows)
				this.Add(new ExclusionSession(row));
		}
		#endregion overloads
	}
}
