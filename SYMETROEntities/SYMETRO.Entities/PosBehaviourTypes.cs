using System.Data;

namespace SYMETRO.Entities
{
	/// <summary>
	/// A positive behaviour type lookup value.
	/// </summary>
	public class PosBehaviourType : ExtendedDataLookup
	{
		public PosBehaviourType(DataRow row) : base(row)
		{
		}
	}

	/// <summary>
	/// The positive behaviour types, one per table row in table order.
	/// </summary>
	public class PosBehaviourTypes : ExtendedDataLookups
	{
		public PosBehaviourTypes(DataTable table)
		{
			foreach (DataRow row in table.Rows)
				Add(new PosBehaviourType(row));
		}
	}
}
