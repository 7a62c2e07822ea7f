namespace SYMETRO.Entities
{
	/// <summary>
	/// An entity known by an ID, a code and a description, as lookup values are.
	/// </summary>
	public interface IIDCodeDescriptionEntity
	{
		int ID { get; }

		string Code { get; }

		string Description { get; set; }
	}
}
