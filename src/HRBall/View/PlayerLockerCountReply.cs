namespace HRBall.View
{
	/// <summary>
	/// The server's locker limits for the inventory screen, and how many players the locker holds.
	/// </summary>
	public class PlayerLockerCountReply
	{
		public bool error;
		public int maxPlayerLocker;
		public int maxChangeLocker;
		public int playerLockerCount;
	}
}
