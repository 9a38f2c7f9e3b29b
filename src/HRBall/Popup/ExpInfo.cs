using HRBall.DataModel;

namespace HRBall.Popup
{
	/// <summary>
	/// One player's row of the after-game experience list: the player, whether he is the MVP and
	/// his experience gains from the server.
	/// </summary>
	public class ExpInfo
	{
		public IngamePlayer player;
		public bool bMVP;
		public PlayerExpDataAfterGame data;
	}
}
