namespace SYMETRO.Entities
{
	/// <summary>
	/// Codes of the Department for Education's data standard.
	/// </summary>
	public static class DfeCodes
	{
		/// <summary>The enrolment status codes: single registration, and main or subsidiary dual registration.</summary>
		public static class DfeEnrolmentStatus
		{
			public const string OnRoll = "C";
			public const string Main = "M";
			public const string Subsidiary = "S";
		}
	}
}
