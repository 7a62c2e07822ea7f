using System;

namespace SYMETRO.Entities
{
	/// <summary>
	/// A value that is a collection of entities chosen from a lookup, reached through an
	/// AbstractCollectionReference.
	/// </summary>
	[Serializable]
	public class EntityCollectionAttribute : AbstractAttribute
	{
		public EntityCollectionAttribute(InformationDomainEnum informationDomain, AbstractCollectionReference validValuesDelegate) : base(informationDomain)
		{
			ValidValuesDelegate = validValuesDelegate;
		}

		/// <summary>Gives the collection of the valid values.</summary>
		public AbstractCollectionReference ValidValuesDelegate { get; set; }

		public AbstractCollection Value
		{
			get { return (AbstractCollection)ObjectValue; }
			set { SetObjectValue(value); }
		}

		protected override object DefaultValue
		{
			get { return null; }
		}
	}
}
