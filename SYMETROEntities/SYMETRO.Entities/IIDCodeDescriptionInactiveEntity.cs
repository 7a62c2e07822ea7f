namespace SYMETRO.Entities
{
	/// <summary>
	/// A lookup value that may be retired: inactive values stay readable but are no longer offered.
	/// </summary>
	public interface IIDCodeDescriptionInactiveEntity : IIDCodeDescriptionEntity
	{
		bool Active { get; }
	}
}
