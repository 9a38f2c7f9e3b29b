/*
 * Holds a single player count for locker data.
 */
namespace HRBall.View
{
	
	public class LockerCount
	{
		public int playerCount;
	}
}
