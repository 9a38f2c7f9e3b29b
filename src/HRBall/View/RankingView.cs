using UnityEngine;
using Valvador.UI;
using HRBall.DataModel;
using HRBall.Popup;

namespace HRBall.View
{
	/// <summary>
	/// Ranking match screen: fetches the ranking schedule (its overview, a season's report and reward) from the server.
	/// </summary>
	public class RankingView : UIView
	{
		[SerializeField]
		private bool isCoinshop;

		private RankingOverview overview;

		/// <summary>
		/// Whether the ranking coin shop opens from this screen (set on the prefab).
		/// </summary>
		public bool IsCoinshop
		{
			get { return isCoinshop; }
		}

		/// <summary>
		/// isFromIngame is true when the screen is reached from the end of a ranking match.
		/// </summary>
		public void Show(bool isFromIngame)
		{
			SoundManager.Instance.PlayBgm(BgmKey);
			ShowLayer();
			UIManager.Instance.WaitForResponse<RankingSchedule>(HttpApi.Call("GetRankingSchedule"), SetSchedule);
		}

		/// <summary>
		/// The schedule's overview; a season's report (status REPORT) and then its reward, where the schedule holds
		/// them, in their popups over this screen (the reward popup's coin-shop button reads it).
		/// </summary>
		private void SetSchedule(RankingSchedule schedule)
		{
			SetOverview(schedule.overView);
			if (schedule.status == RankingStatus.REPORT && schedule.report != null)
				UIManager.Instance.Popup<RankingReportResultPopup>().Open(schedule.report).OnClose = p => ShowReward(schedule);
			else
				ShowReward(schedule);
		}

		private void ShowReward(RankingSchedule schedule)
		{
			if (schedule.reward != null)
				UIManager.Instance.Popup<RankingResultRewardPopup>().Open(schedule);
		}

		/// <summary>
		/// Shows the overview: the team's rank, stars and record, and the games left today.
		/// </summary>
		private void SetOverview(RankingOverview overview)
		{
			this.overview = overview;
			Find<UILabel>("Rank").text = overview.rankingTeam.rank.ToString();
			Find<UILabel>("Star").text = overview.rankingTeam.star.ToString();
			Find<UILabel>("Record").text = string.Format("{0}-{1}-{2}", overview.rankingTeam.win, overview.rankingTeam.draw, overview.rankingTeam.lose);
			Find<UILabel>("RemainGame").text = overview.remainGameCount.ToString();
		}

		/// <summary>
		/// The play button: the next ranking game's overview (a reply key this screen chose), in its ready popup.
		/// </summary>
		public void OnClickPlay()
		{
			UIManager.Instance.WaitForResponse<RankingGameOverview>(HttpApi.Call("GetRankingGameOverview"), o => UIManager.Instance.Popup<RankingReadyPopup>().Open(o));
		}
	}
}
