namespace SYMETRO.Entities
{
	/// <summary>
	/// Marks an entity that is a single row of its own (an e-mail address, a telephone), saved one
	/// by one within its person's list.
	/// </summary>
	public interface IBasicSingularEntity
	{
	}
}
