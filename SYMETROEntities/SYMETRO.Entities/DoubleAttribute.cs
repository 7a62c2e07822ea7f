/*
 * Holds a double checked against a minimum, a maximum and a count of decimal places. The shorter
 * constructors chain down to the full one, widening the range to all doubles and the places to -1,
 * so an attribute built without limits never fails CheckLimits.
 */
using System;

namespace SYMETRO.Entities
{
	/// <summary>
	/// A number within a range, with at most the given decimal places; an unset value reads as 0.
	/// </summary>
	[Serializable]
	public class DoubleAttribute : AbstractAttribute
	{
		public DoubleAttribute(InformationDomainEnum informationDomain) : this(double.MinValue, double.MaxValue, informationDomain)
		{
		}

		public DoubleAttribute(double minValue, double maxValue, InformationDomainEnum informationDomain) : this(minValue, maxValue, -1, informationDomain)
		{
		}

		/// <param name="decimalPlaces">The most decimal places the value may have; -1 for any.</param>
		public DoubleAttribute(double minValue, double maxValue, int decimalPlaces, InformationDomainEnum informationDomain) : base(informationDomain)
		{
			MinValue = minValue;
			MaxValue = maxValue;
			DecimalPlaces = decimalPlaces;
		}

		public double MinValue { get; set; }

		public double MaxValue { get; set; }

		public int DecimalPlaces { get; set; }

		public double Value
		{
			get { return GetValue<double>(); }
			set { SetObjectValue(value); }
		}

		protected override object DefaultValue
		{
			get { return 0.0; }
		}

		public override void SetDatabaseValue(object databaseValue)
		{
			// The invariant culture makes a string value such as "1.5" read with a dot whatever
			// the machine's culture is.
			Value = Convert.ToDouble(databaseValue, System.Globalization.CultureInfo.InvariantCulture);
		}

		protected override string CheckLimits()
		{
			if (IsNull)
				return null;
			if (Value < MinValue || Value > MaxValue)
				return "{0} must be between " + MinValue + " and " + MaxValue;
			// Rounding to the allowed places leaves a conforming value unchanged: with 2 places,
			// 1.25 passes, while 1.257 rounds to 1.26 and fails. Math.Round accepts at most 15
			// places.
			if (DecimalPlaces >= 0 && Math.Round(Value, DecimalPlaces) != Value)
				return "{0} must have at most " + DecimalPlaces + " decimal places";
			return null;
		}
	}
}
