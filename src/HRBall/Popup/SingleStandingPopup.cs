using System.Collections;
using HRBall.DataModel;
using HRBall.View;
using Valvador.UI;

namespace HRBall.Popup
{
	/// <summary>
	/// The single league's standings for a stat type: SingleLeagueRankingPopup on the current single league's
	/// schedule, on the batter tab (isMain) or the pitcher tab, ordered by that stat.
	/// </summary>
	public static class SingleStandingPopup
	{
		/// <summary>Opens the standings and waits until they are closed.</summary>
		public static IEnumerator Open(PlayerStatType playerStatType, StandingData data, bool isMain)
		{
			SingleLeagueRankingPopup popup = UIManager.Instance.Popup<SingleLeagueRankingPopup>();
			PopupState state = popup.Open(data, (UIManager.Instance.CurrentView as SingleLeagueView).GetSchedule(), isMain ? SingleLeagueRankingPopup.Tabs.Batter : SingleLeagueRankingPopup.Tabs.Pitcher);
			popup.SortStandingData(playerStatType, isMain ? PositionGroup.BATTER : PositionGroup.PITCHER);
			yield return state.WaitForCompletion();
		}
	}
}
