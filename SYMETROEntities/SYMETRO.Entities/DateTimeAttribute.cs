using System;

namespace SYMETRO.Entities
{
	/// <summary>
	/// A date and time within a range; an unset value reads as DateTime.MinValue.
	/// </summary>
	[Serializable]
	public class DateTimeAttribute : AbstractAttribute
	{
		public DateTimeAttribute(InformationDomainEnum informationDomain) : this(DateTime.MinValue, DateTime.MaxValue, informationDomain)
		{
		}

		public DateTimeAttribute(DateTime minValue, DateTime maxValue, InformationDomainEnum informationDomain) : base(informationDomain)
		{
			MinValue = minValue;
			MaxValue = maxValue;
		}

		public DateTime MinValue { get; set; }

		public DateTime MaxValue { get; set; }

		/// <summary>
		/// The least length of the value as text, as a text attribute has; a date, when given, is
		/// always longer, so this bounds nothing (a residence's end date sets it to 1).
		/// </summary>
		public int MinLength { get; set; }

		public DateTime Value
		{
			get { return GetValue<DateTime>(); }
			set { SetObjectValue(value); }
		}

		/// <summary>The value held when the change flag was last cleared, DateTime.MinValue when null.</summary>
		public DateTime PreviousValue
		{
			get { return PreviousObjectValue == null ? default(DateTime) : (DateTime)PreviousObjectValue; }
		}

		protected override object DefaultValue
		{
			get { return DateTime.Today; }
		}

		public override void SetDatabaseValue(object databaseValue)
		{
			Value = Convert.ToDateTime(databaseValue, System.Globalization.CultureInfo.InvariantCulture);
		}

		protected override string CheckLimits()
		{
			if (!IsNull && (Value < MinValue || Value > MaxValue))
				return "{0} must be between " + MinValue.ToString("d") + " and " + MaxValue.ToString("d");
			return null;
		}
	}
}
