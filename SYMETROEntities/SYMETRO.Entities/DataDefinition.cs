namespace SYMETRO.Entities
{
	/// <summary>
	/// Fixed quantities of the data model.
	/// </summary>
	public static class DataDefinition
	{
		/// <summary>The minutes in a day: an end date covers its day up to the last of them.</summary>
		public const int MINUTES_INDAY = 1440;
	}
}
