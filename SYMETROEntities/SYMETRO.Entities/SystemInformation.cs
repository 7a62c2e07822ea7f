namespace SYMETRO.Entities
{
	/// <summary>
	/// The information domains of the pupil's welfare records, by area.
	/// </summary>
	public static class SystemInformation
	{
		/// <summary>Exclusions belong to the pupil's welfare information.</summary>
		public const InformationDomainEnum Exclusions = InformationDomainEnum.Welfare;
	}
}
