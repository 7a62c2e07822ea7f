namespace SYMETRO.Entities.PastoralEntities
{
	/// <summary>
	/// Whether an agent's link to a pupil still runs or has ended.
	/// </summary>
	public enum AgencyStatus
	{
		Current,
		Expired
	}
}
