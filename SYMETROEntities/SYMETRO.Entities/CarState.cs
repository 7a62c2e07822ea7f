namespace SYMETRO.Entities
{
	#region enumerations

	/// <summary>
	/// Indicates whether an entity Exists Unchanged, is New or has been Updated or Deleted
	/// </summary>
	public enum CarState 
	{ 
		Unknown,
		Unchanged, 
		New, 
		Updated,
		Deleted,
		/// <summary>
		/// Attached adds a sixth state to the usual Unknown, Unchanged, New, Updated and Deleted
		/// set.
		/// </summary>
		Attached
	}

	#endregion enumerations
}
