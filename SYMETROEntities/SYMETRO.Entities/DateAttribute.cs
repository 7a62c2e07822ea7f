using System;

namespace SYMETRO.Entities
{
	/// <summary>
	/// A date within a range. It keeps a time of day that code sets on it; its XML gives the date alone.
	/// </summary>
	[Serializable]
	public class DateAttribute : DateTimeAttribute
	{
		/// <summary>How the date is entered and shown.</summary>
		public enum DateMode
		{
			Default,
			DD_MM_YYYY
		}

		public DateAttribute() : this(InformationDomainEnum.NotSet)
		{
		}

		public DateAttribute(InformationDomainEnum informationDomain) : base(informationDomain)
		{
		}

		public DateAttribute(DateTime minValue, DateTime maxValue) : this(minValue, maxValue, InformationDomainEnum.NotSet)
		{
		}

		public DateAttribute(DateTime minValue, DateTime maxValue, InformationDomainEnum informationDomain) : base(minValue, maxValue, informationDomain)
		{
		}

		public DateMode Mode { get; set; }

		/// <summary>The date a user most likely enters, where choosing a date starts.</summary>
		public DateTime ProbableDate { get; set; }
	}
}
