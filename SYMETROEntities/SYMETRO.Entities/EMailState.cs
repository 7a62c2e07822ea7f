namespace SYMETRO.Entities
{
	#region enumerations

	/// <summary>
	/// Indicates whether an entity Exists Unchanged, is New or has been Updated or Deleted
	/// </summary>
	public enum EMailState
	{
		/// <summary>
		/// Unknown is the default value of an EMailState that was never set.
		/// </summary>
		Unknown,
		Unchanged,
		New,
		Updated,
		Deleted
	}
	#endregion
}
