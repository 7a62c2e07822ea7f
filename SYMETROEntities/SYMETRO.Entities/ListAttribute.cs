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
		protected ListAttribute() : this(InformationDomainEnum.NotSet)
		{
		}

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

		/// <summary>The last validation failure of the list, for the derived class to record.</summary>
		protected string lastValidationError;

		private IList previousValue;

		/// <summary>A copy of the list as it was when the change flag was last cleared.</summary>
		public IList PreviousValue
		{
			get { return previousValue; }
		}

		public override void ClearChangeFlag()
		{
			base.ClearChangeFlag();
			previousValue = Value == null ? null : new ArrayList(Value);
		}
	}
}
