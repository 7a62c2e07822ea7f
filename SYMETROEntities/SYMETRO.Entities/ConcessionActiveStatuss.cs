/*
 * A fixed list of three status choices, Any, Active and Inactive, with ids 1 to 3, each flagged
 * active.
 */
namespace SYMETRO.Entities
{
	/// <summary>
	/// ConcessionActiveStatuss is a collection of ConcessionActiveStatus's.
	/// </summary>
	public class ConcessionActiveStatuss : AbstractCollection
	{
		public ConcessionActiveStatuss() 
		{
			this.Add(new ConcessionActiveStatus(1, "Any","<Any>", true));
			this.Add(new ConcessionActiveStatus(2, "Active", "Active", true));
			this.Add(new ConcessionActiveStatus(3, "Inactive","Inactive", true));
		}

	}
}
