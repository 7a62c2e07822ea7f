/*
 * Holds a text value that reads as empty when null, and reports a length message when the value
 * falls outside MinLength to MaxLength.
 */
using System;

namespace SYMETRO.Entities
{
	/// <summary>
	/// A text value with a minimum and maximum length; an unset value reads as the empty string.
	/// </summary>
	[Serializable]
	public class StringAttribute : AbstractAttribute
	{
		public StringAttribute() : this(InformationDomainEnum.NotSet)
		{
		}

		/// <summary>
		/// A MaxLength of int.MaxValue means there is no upper limit.
		/// </summary>
		public StringAttribute(InformationDomainEnum informationDomain) : this(0, int.MaxValue, informationDomain)
		{
		}

		/// <summary>A value derived from others, which the user does not edit.</summary>
		public StringAttribute(bool readOnly, InformationDomainEnum informationDomain) : this(informationDomain)
		{
			ReadOnly = readOnly;
		}

		public StringAttribute(int minLength, int maxLength) : this(minLength, maxLength, InformationDomainEnum.NotSet)
		{
		}

		public StringAttribute(int minLength, int maxLength, InformationDomainEnum informationDomain) : base(informationDomain)
		{
			MinLength = minLength;
			MaxLength = maxLength;
		}

		public int MinLength { get; set; }

		public int MaxLength { get; set; }

		public string Value
		{
			// A null value reads as empty, so CheckLimits treats it as length 0, and a null fails
			// any MinLength of 1 or more.
			get { return IsNull ? string.Empty : (string)ObjectValue; }
			set { SetObjectValue(value); }
		}

		protected override object DefaultValue
		{
			get { return string.Empty; }
		}

		public override void SetDatabaseValue(object databaseValue)
		{
			// Converts any database value to text; for example, the integer 42 becomes "42".
			Value = Convert.ToString(databaseValue);
		}

		protected override string CheckLimits()
		{
			// A MinLength of 1 gives the shorter "required" message; a MinLength of 3 with "ab"
			// gives "{0} must be at least 3 characters long".
			if (Value.Length < MinLength)
				return MinLength == 1 ? "{0} is required" : "{0} must be at least " + MinLength + " characters long";
			if (Value.Length > MaxLength)
				return "{0} must be at most " + MaxLength + " characters long";
			return null;
		}
	}
}
