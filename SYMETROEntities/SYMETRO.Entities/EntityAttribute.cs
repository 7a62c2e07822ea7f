using System;

namespace SYMETRO.Entities
{
	/// <summary>
	/// A value taken from a collection of entities (a lookup), reached through an
	/// AbstractCollectionReference; the database holds the entity's ID or code.
	/// </summary>
	[Serializable]
	public class EntityAttribute : AbstractAttribute
	{
		/// <summary>How a database value finds its entity in the collection.</summary>
		public enum enumEntityAttributeBinding
		{
			ID,
			Code,
			Description
		}

		public EntityAttribute(InformationDomainEnum informationDomain) : this(informationDomain, null)
		{
		}

		public EntityAttribute(InformationDomainEnum informationDomain, AbstractCollectionReference validValuesDelegate) : base(informationDomain)
		{
			ValidValuesDelegate = validValuesDelegate;
			TypeOfBindingUsedWhenReading = enumEntityAttributeBinding.ID;
		}

		/// <summary>Gives the collection of the valid values.</summary>
		public AbstractCollectionReference ValidValuesDelegate { get; set; }

		public enumEntityAttributeBinding TypeOfBindingUsedWhenReading { get; set; }

		public IIDCodeDescriptionEntity Value
		{
			get { return (IIDCodeDescriptionEntity)ObjectValue; }
			set { SetObjectValue(value); }
		}

		/// <summary>The valid values, or null when the attribute has none.</summary>
		public AbstractCollection ValidValues
		{
			get { return ValidValuesDelegate == null ? null : ValidValuesDelegate(); }
		}

		protected override object DefaultValue
		{
			get { return null; }
		}

		/// <summary>The entity of the collection that the database value names; null when none does.</summary>
		public IIDCodeDescriptionEntity Find(object databaseValue)
		{
			if (databaseValue is IIDCodeDescriptionEntity)
				return (IIDCodeDescriptionEntity)databaseValue;
			AbstractCollection values = ValidValues;
			if (values == null)
				return null;
			switch (TypeOfBindingUsedWhenReading)
			{
				case enumEntityAttributeBinding.Code:
					return values.ItemByCode(Convert.ToString(databaseValue));
				case enumEntityAttributeBinding.Description:
					return values.ItemByDescription(Convert.ToString(databaseValue));
				default:
					return values.ItemByID(Convert.ToInt32(databaseValue));
			}
		}

		public override void SetDatabaseValue(object databaseValue)
		{
			Value = Find(databaseValue);
		}

		public override string ToString()
		{
			return Value == null ? string.Empty : Value.Description;
		}
	}
}
