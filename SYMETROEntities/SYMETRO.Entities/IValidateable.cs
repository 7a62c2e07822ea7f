namespace SYMETRO.Entities
{
	/// <summary>
	/// An entity that checks its own values before it is saved.
	/// </summary>
	public interface IValidateable
	{
		bool Valid();
	}
}
