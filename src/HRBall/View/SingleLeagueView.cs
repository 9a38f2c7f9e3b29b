using System.Collections;
using System.Collections.Generic;
using Valvador.UI;
using HRBall.DataModel;
using HRBall.Popup;

namespace HRBall.View
{
	/// <summary>
	/// Single league screen: holds the league schedule from the server and the teams of its games,
	/// by user id, for the schedule and standing popups.
	/// </summary>
	public class SingleLeagueView : UIView
	{
		private SingleLeagueSchedule schedule;
		private Dictionary<long, GameTeam> gameTeamDic = new Dictionary<long, GameTeam>();

		public void Show()
		{
			SoundManager.Instance.PlayBgm(BgmKey);
			ShowLayer();
			UIManager.Instance.WaitForResponse<SingleLeagueSchedule>(HttpApi.Call("GetSingleLeagueSchedule"), SetSchedule);
		}

		/// <summary>
		/// Keeps the schedule and indexes its teams by user id.
		/// </summary>
		public void SetSchedule(SingleLeagueSchedule schedule)
		{
			this.schedule = schedule;
			CommonData.singleLeagueInfo = schedule;
			gameTeamDic.Clear();
			if (schedule.gameTeams != null)
				foreach (GameTeam gameTeam in schedule.gameTeams)
					gameTeamDic[gameTeam.team.userId] = gameTeam;
			Find<UILabel>("Rank").text = schedule.rank.ToString();
			Find<UILabel>("Record").text = string.Format("{0}-{1}-{2}", schedule.win, schedule.lose, schedule.tie);
			Find<UILabel>("Round").text = string.Format("{0}/{1}", schedule.currentRound, schedule.totalRound);
		}

		/// <summary>
		/// The game in progress tapped: its ready popup, with its round and both teams.
		/// </summary>
		public void OnClickPlay()
		{
			SingleLeagueGame game = schedule.regularGames.Find(g => g.gameId == schedule.progressGameId);
			SingleLeagueReadyPopup popup = UIManager.Instance.Popup<SingleLeagueReadyPopup>();
			// Open(param) keeps the game and refreshes the overview; Open(overview) shows the popup with it.
			popup.Open(new SingleLeagueReadyPopupParam {
				gameId = game.gameId, round = game.round, awayGameTeam = gameTeamDic[game.awayId], homeGameTeam = gameTeamDic[game.homeId] });
			StartCoroutine(HttpApi.Send<Valvador.Http.HttpRequest>(HttpApi.Request("GET", string.Format("/league/single/game/{0}/ready/overview", game.gameId)),
				request => popup.Open(request.Response.getData<SingleLeagueGameOverview>())));
		}

		public Dictionary<long, GameTeam> GetGameTeamDic()
		{
			return gameTeamDic;
		}

		public SingleLeagueSchedule GetSchedule()
		{
			return schedule;
		}

		public void ShowSchedulePopup()
		{
			UIManager.Instance.Popup<SingleLeagueSchedulePopup>().Open(schedule, gameTeamDic);
		}
	}
}
