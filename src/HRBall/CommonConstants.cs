namespace HRBall
{
	/// <summary>
	/// Constants shared by the screens.
	/// </summary>
	public static class CommonConstants
	{
		public const int SECONDS_OF_MINUTE = 60;
		public const int SECONDS_OF_HOUR = 60 * SECONDS_OF_MINUTE;
	}
}
