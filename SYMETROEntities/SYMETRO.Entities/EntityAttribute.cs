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
		/// <summary>
		/// How a database value finds its entity in the collection: Code and DomainCode by the code,
		/// Description by the description, every other form by the ID (the key the rows carry), or
		/// by the code when the value is not a number (an address's validated flag is stored as its code).
		/// </summary>
		public enum enumEntityAttributeBinding
		{
			ID,
			Code,
			Description,
			DomainCode,
			BIND_TO_ID,
			USE_ID_ATTRIBUTE,
			NumericID,
			dataKey,
			Basic,
			Current,
			NoRecordClipPrevious,
			DefaultValue,
			EntityObjectBinding,
			efjEntityTempLink
		}

		public EntityAttribute(InformationDomainEnum informationDomain) : this(informationDomain, null)
		{
		}

		public EntityAttribute(InformationDomainEnum informationDomain, AbstractCollectionReference validValuesDelegate) : base(informationDomain)
		{
			ValidValuesDelegate = validValuesDelegate;
			TypeOfBindingUsedWhenReading = enumEntityAttributeBinding.ID;
		}

		/// <summary>An attribute that must hold a value when required is true.</summary>
		public EntityAttribute(InformationDomainEnum informationDomain, AbstractCollectionReference validValuesDelegate, bool required) : this(informationDomain, validValuesDelegate)
		{
			Required = required;
		}

		/// <summary>Gives the collection of the valid values.</summary>
		public AbstractCollectionReference ValidValuesDelegate { get; set; }

		public enumEntityAttributeBinding TypeOfBindingUsedWhenReading { get; set; }

		public IIDCodeDescriptionEntity Value
		{
			get { return (IIDCodeDescriptionEntity)ObjectValue; }
			set { SetObjectValue(value); }
		}

		/// <summary>The entity held when the change flag was last cleared.</summary>
		public IIDCodeDescriptionEntity PreviousValue
		{
			get { return (IIDCodeDescriptionEntity)PreviousObjectValue; }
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
				case enumEntityAttributeBinding.DomainCode:
					return values.ItemByCode(Convert.ToString(databaseValue));
				case enumEntityAttributeBinding.Description:
					return values.ItemByDescription(Convert.ToString(databaseValue));
				default:
					int id;
					return int.TryParse(Convert.ToString(databaseValue), out id) ? values.ItemByID(id) : values.ItemByCode(Convert.ToString(databaseValue));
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
