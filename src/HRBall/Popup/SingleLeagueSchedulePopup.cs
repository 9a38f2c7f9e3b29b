/*
 * Lists the finished regular-season games of a single league run in a scroll panel, under a header
 * with the schedule's rank, win rate and record. Open stores the schedule and a team lookup keyed
 * by id, rebuilds renderList and renders the header and the list. The scroll panel's callbacks,
 * set in OnAwakeLayer, wire each row's team-info buttons and draw each row from the game it holds.
 * Each row looks up both teams in gameTeamDic, so every team id in a listed game must be a key
 * there.
 */
namespace HRBall.Popup {
	using UnityEngine;
	using Valvador.NGUI;
	using Valvador.UI;
	using Valvador.Data;
	using HRBall.DataModel;
	using System.Collections.Generic;

	public class SingleLeagueSchedulePopup : NGUIPopup {

		SingleLeagueSchedule schedule;
		Dictionary<long, GameTeam> gameTeamDic;

		/// <summary>
		/// Holds only the games passed to the scroll panel. It is rebuilt on every Open, so games
		/// from an earlier schedule are not kept.
		/// </summary>
		List<SingleLeagueGame> renderList = new List<SingleLeagueGame>();

		protected override void OnAwakeLayer(){
			base.OnAwakeLayer();

			// These callbacks are set when the layer wakes, so the panel has them before any Open
			// assigns data.
			Find<DataScrollPanel>("Schedule/Scroll/Data").OnCreateItem = OnCreateScheduleItem;
			Find<DataScrollPanel>("Schedule/Scroll/Data").RenderItem = RenderSchedule;
		}

		/// <summary>
		///ポップアップを表示する
		/// </summary>
		public PopupState Open (SingleLeagueSchedule schedule, Dictionary<long, GameTeam> dic) {
			ShowLayer();
			this.schedule = schedule;
			this.gameTeamDic = dic;
			ReplaceSchedule();
			RenderSchedule();
			return state;
		}

		void ReplaceSchedule() {
			// The list is cleared before the null check, so a null schedule leaves it empty and
			// not stale.
			renderList.Clear();
			if (schedule == null) return;
			for (int i = 0; i < schedule.regularGames.Count; i++) {
				// Post-season games and games not yet ended are left out, so only completed
				// regular-season games are listed.
				if (!schedule.regularGames[i].isPostSeason && schedule.regularGames[i].isEndedGame) renderList.Add(schedule.regularGames[i]);
			}
		}

		void OnCreateScheduleItem(GameObject go) {
			var dataHolder = go.GetComponent<DataHolder>();
			// The handlers read the holder's data at tap time, so a recycled row opens the team of
			// the game it holds at that moment.
			EventDelegate.Set(go.Find<UIButton>("Enable/HomeInfoBtn").onClick, () => {
				OnClickTeamInfo(dataHolder, HomeAway.HOME);
			} );
			EventDelegate.Set(go.Find<UIButton>("Enable/AwayInfoBtn").onClick, () => {
				OnClickTeamInfo(dataHolder, HomeAway.AWAY);
			} );
		}

		void OnClickTeamInfo(DataHolder dataHolder, HomeAway homeAway) {
			var singleLeagueGame = dataHolder.Data as SingleLeagueGame;
			LeagueTeamInfoPopup.OpenSingleLeagueTeam((homeAway == HomeAway.HOME) ? singleLeagueGame.homeId : singleLeagueGame.awayId);
		}

		void RenderSchedule(GameObject go, object value) {
			var singleLeagueGame = value as SingleLeagueGame;
            go.Find("Enable").SetActive(true);
			// The title shows the game's round number in the localized singleLeague_play_text03
			// format.
			go.Find<UILabel>("Enable/Title").Text(Localization.Get("singleLeague_play_text03"), singleLeagueGame.round);

			SpriteStyles.LargeTeamLogo(go.Find<UISprite>("Enable/AwayLogo"), gameTeamDic[singleLeagueGame.awayId].team.preferedTeam.Value);
			SpriteStyles.LargeTeamLogo(go.Find<UISprite>("Enable/HomeLogo"), gameTeamDic[singleLeagueGame.homeId].team.preferedTeam.Value);
			// The score reads away first, then home, matching the logo layout.
			go.Find<UILabel>("Enable/Score").Text("{0} - {1}", singleLeagueGame.awayScore, singleLeagueGame.homeScore);

			go.Find<UILabel>("Enable/AwayTeamName").text = gameTeamDic[singleLeagueGame.awayId].team.name;
			go.Find<UILabel>("Enable/HomeTeamName").text = gameTeamDic[singleLeagueGame.homeId].team.name;
			go.Find("Enable/Result").SetActive(false);
			go.Find("Enable/Draw").SetActive(false);
			// A higher away score marks away as the win and home as the loss. The winning
			// pitcher's name is on the winner's side and the losing pitcher's name on the loser's
			// side.
			if(singleLeagueGame.awayScore > singleLeagueGame.homeScore) {
				go.Find<UISprite>("Enable/Result/AwayResult").spriteName = "txt_win";
				go.Find<UISprite>("Enable/Result/HomeResult").spriteName = "txt_lose";
                go.Find("Enable/Result").SetActive(true);
                go.Find<UILabel>("Enable/AwayPitcherName").Text("[FF4080]{0}[ffffff]({1})", singleLeagueGame.winPitcherPlayerName, Localization.Get("rankMatch_rankPopup_pitcher03"));
                go.Find<UILabel>("Enable/HomePitcherName").Text("[7B7B7B]({0})[FF4080]{1}", Localization.Get("rankMatch_rankPopup_pitcher04"), singleLeagueGame.lossPitcherPlayerName);
			} else if(singleLeagueGame.awayScore < singleLeagueGame.homeScore) {
				go.Find<UISprite>("Enable/Result/AwayResult").spriteName = "txt_lose";
				go.Find<UISprite>("Enable/Result/HomeResult").spriteName = "txt_win";
                go.Find("Enable/Result").SetActive(true);
                go.Find<UILabel>("Enable/AwayPitcherName").Text("[FF4080]{0}[7B7B7B]({1})", singleLeagueGame.lossPitcherPlayerName, Localization.Get("rankMatch_rankPopup_pitcher04"));
                go.Find<UILabel>("Enable/HomePitcherName").Text("[ffffff]({0})[FF4080]{1}", Localization.Get("rankMatch_rankPopup_pitcher03"), singleLeagueGame.winPitcherPlayerName);
			} else {
				go.Find<UILabel>("Enable/AwayPitcherName").text = string.Empty;
				go.Find<UILabel>("Enable/HomePitcherName").text = string.Empty;
				go.Find("Enable/Result").SetActive(false);
				go.Find("Enable/Draw").SetActive(true);
			}

			go.Find<UISprite>("Enable/Result/AwayResult").MakePixelPerfect();
			go.Find<UISprite>("Enable/Result/HomeResult").MakePixelPerfect();
			// All four markers are hidden first, then one pair is turned on, so a recycled row
			// keeps no markers from the game it showed before.
			go.Find("Enable/AwayMine").SetActive(false);
			go.Find("Enable/HomeMine").SetActive(false);
			go.Find("Enable/AwayInfoBtn").SetActive(false);
			go.Find("Enable/HomeInfoBtn").SetActive(false);
			// If the user is the away team, away is marked as theirs and only the home team's info
			// button is shown. Any other case treats the user as home, so the info button always
			// belongs to the other team.
			if (singleLeagueGame.awayId == CommonData.user.id) {
				go.Find("Enable/AwayMine").SetActive(true);
				go.Find("Enable/HomeInfoBtn").SetActive(true);
			}
			else {
				go.Find("Enable/HomeMine").SetActive(true);
				go.Find("Enable/AwayInfoBtn").SetActive(true);
			}
		}

		void RenderSchedule() {
			// The win rate leaves ties out and guards against zero decided games, for example 5
			// wins and 3 losses give 0.625, shown as ".625".
			Find<UILabel>("Frame/Rank").Text("{0}\n({1})"
				, string.Format("{0} [30C8FF]位 ({1:.##0})[-]"
						, schedule.rank
						, ((schedule.win + schedule.lose) == 0 ? 0f : (float)schedule.win / (float)(schedule.win + schedule.lose)))
				, string.Format(Localization.Get("singleLeague_teamInfo_text11"), schedule.win, schedule.lose, schedule.tie));

			// With no finished games the list data is not assigned and the Empty indicator is
			// shown.
			if (renderList.Count != 0) {
				Find<DataHolder>("Schedule/Scroll/Data").Data = renderList;
				Find("Schedule/Empty").SetActive(false);
			}
			else {
				Find("Schedule/Empty").SetActive(true);
			}
		}
	}
}
