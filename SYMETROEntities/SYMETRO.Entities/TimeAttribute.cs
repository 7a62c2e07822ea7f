using System;

namespace SYMETRO.Entities
{
	/// <summary>
	/// A time of day within a range; an unset value reads as TimeSpan.Zero.
	/// </summary>
	[Serializable]
	public class TimeAttribute : AbstractAttribute
	{
		public TimeAttribute(InformationDomainEnum informationDomain) : this(TimeSpan.Zero, new TimeSpan(24, 0, 0), informationDomain)
		{
		}

		public TimeAttribute(TimeSpan minValue, TimeSpan maxValue, InformationDomainEnum informationDomain) : base(informationDomain)
		{
			MinValue = minValue;
			MaxValue = maxValue;
		}

		public TimeSpan MinValue { get; set; }

		public TimeSpan MaxValue { get; set; }

		public TimeSpan Value
		{
			get { return GetValue<TimeSpan>(); }
			set { SetObjectValue(value); }
		}

		protected override object DefaultValue
		{
			get { return TimeSpan.Zero; }
		}

		/// <summary>A time column may come as a time, a date and time, or text.</summary>
		public override void SetDatabaseValue(object databaseValue)
		{
			if (databaseValue is TimeSpan)
				Value = (TimeSpan)databaseValue;
			else if (databaseValue is DateTime)
				Value = ((DateTime)databaseValue).TimeOfDay;
			else
				Value = TimeSpan.Parse(Convert.ToString(databaseValue), System.Globalization.CultureInfo.InvariantCulture);
		}

		protected override string CheckLimits()
		{
			if (!IsNull && (Value < MinValue || Value > MaxValue))
				return "{0} must be between " + MinValue + " and " + MaxValue;
			return null;
		}
	}
}
