namespace SYMETRO.Entities
{
	/// <summary>
	/// A collection that entities known by ID, code and description are added to.
	/// </summary>
	public interface IIDCodeDescriptionEntityCollection
	{
		void Add(IIDCodeDescriptionEntity item);
	}
}
