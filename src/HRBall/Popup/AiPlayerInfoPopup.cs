using HRBall.DataModel;
using Valvador.UI;

namespace HRBall.Popup
{
	/// <summary>
	/// An AI team's growth league player (PlayerDetailInfo) of a season: the big card of his origin, as the
	/// server's growth player names it.
	/// </summary>
	public class AiPlayerInfoPopup : PlayerBigCardPopup
	{
		public PopupState Open(PlayerDetailInfo playerDetailInfo, int seasonNo, bool isAi, long aiTeamId)
		{
			return Open(CommonData.FindPlayerOrigin(playerDetailInfo.growthPlayer.playerStats.playerOriginId));
		}
	}
}
