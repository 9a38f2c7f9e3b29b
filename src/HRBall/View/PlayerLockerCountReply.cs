namespace HRBall.View
{
	/// <summary>
	/// The server's locker limits for the inventory screen.
	/// </summary>
	public class PlayerLockerCountReply
	{
		public bool error;
		public int maxPlayerLocker;
		public int maxChangeLocker;
	}
}
