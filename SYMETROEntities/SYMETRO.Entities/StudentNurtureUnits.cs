namespace SYMETRO.Entities
{
	/// <summary>
	/// The periods a pupil spent in a nurture unit, as dated records.
	/// </summary>
	public class StudentNurtureUnits : PersonalDatedRecords
	{
		public StudentNurtureUnits() : base(0)
		{
		}
	}
}
