using SYMETRO.Entities;

namespace EntityDataSetMapper
{
	/// <summary>
	/// An entity that names its own attributes, for the code that goes over an entity's attributes.
	/// </summary>
	public interface IGetAttributes
	{
		AbstractAttribute[] Attributes();
	}
}
