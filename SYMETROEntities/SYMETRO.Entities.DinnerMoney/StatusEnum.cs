namespace SYMETRO.Entities.DinnerMoney
{
	/// <summary>
	/// What saving must do with a record: nothing (NotSet, None, Unchanged), insert it (New, Added) or delete it.
	/// </summary>
	public enum StatusEnum
	{
		NotSet,
		None,
		Unchanged,
		New,
		Added,
		Deleted
	}
}
