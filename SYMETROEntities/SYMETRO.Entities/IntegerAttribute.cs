/*
 * Holds an int checked against a minimum and a maximum. Each shorter constructor fills a missing
 * bound with int.MinValue or int.MaxValue and the domain with NotSet, so the default range accepts
 * every int.
 */
using System;

namespace SYMETRO.Entities
{
	/// <summary>
	/// A whole number within a range; an unset value reads as 0.
	/// </summary>
	[Serializable]
	public class IntegerAttribute : AbstractAttribute
	{
		public IntegerAttribute() : this(InformationDomainEnum.NotSet)
		{
		}

		public IntegerAttribute(InformationDomainEnum informationDomain) : this(int.MinValue, int.MaxValue, informationDomain)
		{
		}

		public IntegerAttribute(int minValue, InformationDomainEnum informationDomain) : this(minValue, int.MaxValue, informationDomain)
		{
		}

		public IntegerAttribute(int minValue, int maxValue) : this(minValue, maxValue, InformationDomainEnum.NotSet)
		{
		}

		public IntegerAttribute(int minValue, int maxValue, InformationDomainEnum informationDomain) : base(informationDomain)
		{
			MinValue = minValue;
			MaxValue = maxValue;
		}

		public int MinValue { get; set; }

		public int MaxValue { get; set; }

		public int Value
		{
			get { return GetValue<int>(); }
			set { SetObjectValue(value); }
		}

		protected override object DefaultValue
		{
			get { return 0; }
		}

		public override void SetDatabaseValue(object databaseValue)
		{
			// A fractional database value is rounded to the nearest even integer by
			// Convert.ToInt32, so 2.5 becomes 2.
			Value = Convert.ToInt32(databaseValue);
		}

		protected override string CheckLimits()
		{
			// A null value skips the check. With bounds 1 and 5, a value of 0 gives "{0} must be
			// between 1 and 5", and the {0} is left unfilled here.
			if (!IsNull && (Value < MinValue || Value > MaxValue))
				return "{0} must be between " + MinValue + " and " + MaxValue;
			return null;
		}
	}
}
