using System;
using System.Data;

namespace SYMETRO.Entities
{
	/// <summary>A country of an address or of birth; GBR is the code the postcode rules check.</summary>
	[Serializable]
	public class Country : AbstractDataLookup
	{
		public Country(DataRow row) : base(row)
		{
		}
	}

	/// <summary>The countries, reached by position as well as by ID, code or description.</summary>
	[Serializable]
	public class CountryCollection : AbstractCollection
	{
		public Country this[int index]
		{
			get { return (Country)List[index]; }
		}
	}

	/// <summary>A person's gender.</summary>
	[Serializable]
	public class Gender : AbstractDataLookup
	{
		public Gender(DataRow row) : base(row)
		{
		}
	}

	/// <summary>A person's title (Mr, Mrs, Dr ...).</summary>
	[Serializable]
	public class Title : AbstractDataLookup
	{
		public Title(DataRow row) : base(row)
		{
		}
	}

	/// <summary>The pronouns a person goes by.</summary>
	[Serializable]
	public class Pronoun : AbstractDataLookup
	{
		public Pronoun(DataRow row) : base(row)
		{
		}
	}

	/// <summary>A blood group.</summary>
	[Serializable]
	public class BloodGroup : AbstractDataLookup
	{
		public BloodGroup(DataRow row) : base(row)
		{
		}
	}
}
