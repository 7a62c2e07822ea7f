namespace SYMETRO.Entities
{
	/// <summary>
	/// A lookup value made from its id, code, description and active flag.
	/// </summary>
	public abstract class AbstractLookup : AbstractDataLookup
	{
		protected AbstractLookup(int id, string code, string description, bool active)
		{
			this.id.Value = id;
			this.code.Value = code;
			this.description.Value = description;
			this.active.Value = active;
		}
	}
}
