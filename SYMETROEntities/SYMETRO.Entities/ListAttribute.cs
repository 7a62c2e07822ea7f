using System;
using System.Collections;

namespace SYMETRO.Entities
{
	/// <summary>
	/// An attribute whose value is a list. Replacing the list marks the attribute changed; changes to
	/// the items are left to the derived class.
	/// </summary>
	[Serializable]
	public abstract class ListAttribute : AbstractAttribute
	{
		protected ListAttribute(InformationDomainEnum informationDomain) : base(informationDomain)
		{
			Value = createEmptyList();
			ClearChangeFlag();
		}

		/// <summary>The empty list the attribute starts with.</summary>
		protected abstract IList createEmptyList();

		public IList Value
		{
			get { return (IList)ObjectValue; }
			set { SetObjectValue(value); }
		}

		protected override object DefaultValue
		{
			get { return createEmptyList(); }
		}

		public object Item(int index)
		{
			return Value[index];
		}
	}
}
