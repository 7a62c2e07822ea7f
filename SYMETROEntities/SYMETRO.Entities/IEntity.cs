namespace SYMETRO.Entities
{
	/// <summary>
	/// Marks a class as an entity of the database (a record the program loads and saves).
	/// </summary>
	public interface IEntity
	{
	}
}
