/*
 * Holds a player id and an origin id. PlayerOrigin looks up the origin through
 * CommonData.FindPlayerOrigin on first read and caches it, and looks up again while the result is
 * null.
 */
namespace HRBall.DataModel
{
	public class UnknownPlayer
	{
		public long playerId;
		public long playerOriginId;

		private PlayerOrigin playerOrigin;
		public PlayerOrigin PlayerOrigin { get { return playerOrigin ?? (playerOrigin = CommonData.FindPlayerOrigin(playerOriginId)); } }

		public UnknownPlayer (long playerId, long playerOriginId)
		{
			this.playerId = playerId;
			this.playerOriginId = playerOriginId;
		}
	}
}
