using System;

namespace SYMETRO.Entities
{
	/// <summary>
	/// A date without a time of day, within a range.
	/// </summary>
	[Serializable]
	public class DateAttribute : DateTimeAttribute
	{
		public DateAttribute(InformationDomainEnum informationDomain) : base(informationDomain)
		{
		}

		public DateAttribute(DateTime minValue, DateTime maxValue, InformationDomainEnum informationDomain) : base(minValue, maxValue, informationDomain)
		{
		}

		protected override DateTime Normalise(DateTime value)
		{
			return value.Date;
		}
	}
}
