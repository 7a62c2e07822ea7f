namespace SYMETRO.Entities
{
	/// <summary>
	/// An entity known by an ID, with a description to show.
	/// </summary>
	public interface IIDEntity
	{
		int ID { get; set; }

		string Description { get; }
	}
}
