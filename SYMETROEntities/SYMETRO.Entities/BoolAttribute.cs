using System;

namespace SYMETRO.Entities
{
	/// <summary>
	/// A yes/no value; the database holds it as "T"/"F" (or "Y"/"N", 1/0, a bit).
	/// </summary>
	[Serializable]
	public class BoolAttribute : AbstractAttribute
	{
		public BoolAttribute() : this(InformationDomainEnum.NotSet)
		{
		}

		public BoolAttribute(InformationDomainEnum informationDomain) : base(informationDomain)
		{
		}

		/// <summary>Starts with the given value, as if loaded: not changed.</summary>
		public BoolAttribute(InformationDomainEnum informationDomain, bool value) : base(informationDomain)
		{
			Value = value;
			ClearChangeFlag();
		}

		public bool Value
		{
			get { return GetValue<bool>(); }
			set { SetObjectValue(value); }
		}

		protected override object DefaultValue
		{
			get { return false; }
		}

		public override void SetDatabaseValue(object databaseValue)
		{
			Value = ToBool(databaseValue);
		}

		internal static bool ToBool(object databaseValue)
		{
			string text = databaseValue as string;
			if (text != null)
			{
				text = text.Trim().ToUpperInvariant();
				return text == "T" || text == "Y" || text == "TRUE" || text == "YES" || text == "1";
			}
			return Convert.ToBoolean(databaseValue);
		}
	}
}
