using System;

namespace SYMETRO.Entities
{
	/// <summary>
	/// Marks a class or attribute field as part of the data dictionary, with its description;
	/// [DataDictionary] and [DataDictionaryAttribute] both name it.
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	public class DataDictionaryAttribute : Attribute
	{
		public DataDictionaryAttribute(string description)
		{
			Description = description;
		}

		public string Description { get; private set; }
	}
}
