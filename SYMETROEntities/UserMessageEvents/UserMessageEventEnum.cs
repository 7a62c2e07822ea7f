namespace UserMessageEvents
{
	/// <summary>
	/// The kinds of message the status bar shows.
	/// </summary>
	public enum UserMessageEventEnum
	{
		BLANK,
		Information,
		Error,
		ERROR,
		Critical
	}
}
