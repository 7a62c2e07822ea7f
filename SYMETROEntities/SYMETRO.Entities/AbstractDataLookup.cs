using System;
using System.Data;

namespace SYMETRO.Entities
{
	/// <summary>
	/// A value of a lookup list (address types, locations, ...): an ID, a code, a description and
	/// an active flag, which the derived class binds from its row.
	/// </summary>
	[Serializable]
	public abstract class AbstractDataLookup : IIDCodeDescriptionInactiveEntity
	{
		protected IntegerAttribute id = new IntegerAttribute(InformationDomainEnum.NotSet);
		protected StringAttribute code = new StringAttribute(InformationDomainEnum.NotSet);
		protected StringAttribute description = new StringAttribute(InformationDomainEnum.NotSet);
		protected BoolAttribute active = new BoolAttribute(InformationDomainEnum.NotSet);

		protected AbstractDataLookup()
		{
		}

		/// <summary>A value read from a lookup row: lookup_value_id, code, description and active.</summary>
		protected AbstractDataLookup(DataRow row)
		{
			SqlBinding.BindAttribute(row, "lookup_value_id", id);
			SqlBinding.BindAttribute(row, "code", code);
			SqlBinding.BindAttribute(row, "description", description);
			SqlBinding.BindAttribute(row, "active", active);
		}

		public IntegerAttribute IDAttribute
		{
			get { return id; }
		}

		public StringAttribute CodeAttribute
		{
			get { return code; }
		}

		public StringAttribute DescriptionAttribute
		{
			get { return description; }
		}

		public BoolAttribute ActiveAttribute
		{
			get { return active; }
		}

		public int ID
		{
			get { return id.Value; }
		}

		public string Code
		{
			get { return code.Value; }
		}

		public string Description
		{
			get { return description.Value; }
			set { description.Value = value; }
		}

		public bool Active
		{
			get { return active.Value; }
		}

		/// <summary>The description, as lists and names show the value.</summary>
		public override string ToString()
		{
			return Description;
		}
	}
}
