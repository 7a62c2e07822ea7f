namespace SYMETRO.Data
{
	/// <summary>
	/// The message kinds as the files that use SYMETRO.Data name them: the same values as
	/// UserMessageEvents.UserMessageEventEnum.
	/// </summary>
	public static class UserMessageEventEnum
	{
		public const UserMessageEvents.UserMessageEventEnum Error = UserMessageEvents.UserMessageEventEnum.Error;
	}
}
