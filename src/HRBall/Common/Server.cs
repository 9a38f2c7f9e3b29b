namespace HRBall.Common
{
	/// <summary>
	/// The game server's end point the sign-in answers with.
	/// </summary>
	public static class Server
	{
		public static string endPoint;
	}
}
