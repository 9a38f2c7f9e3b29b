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
			gameTeamDic.Clear();
			if (schedule.gameTeams != null)
				foreach (GameTeam gameTeam in schedule.gameTeams)
					gameTeamDic[gameTeam.team.userId] = gameTeam;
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
