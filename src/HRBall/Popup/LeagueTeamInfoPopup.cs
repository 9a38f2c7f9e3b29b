/*
 * Shows a league team's info: name, team power, rank, record and a card for each field slot. The
 * static openers fetch single-league or growth-league team data and pass it to a private Open,
 * which copies the team, lineup and starting pitcher into fields. OnShow draws from those fields.
 * The first show puts a player card in each child of "Players" and routes its long press to a
 * request for that player's details. The Order button opens the lineup popup for the same league
 * type.
 */
using System.Collections;
using System.Collections.Generic;
using Valvador.Data;
using UnityEngine;
using Valvador.UI;
using HRBall.DataModel;
using HRBall.Components;
using Valvador.NGUI;

namespace HRBall.Popup
{
	public class LeagueTeamInfoPopup : NGUIPopup
	{
		[SerializeField] GameObject playerPrefab;

		public static void OpenSingleLeagueTeam (long teamId)
		{
			// The user's own team opens TeamInfoPopup instead of fetching league data.
			if (teamId == CommonData.team.userId) {
				TeamInfoPopup.Open ();
			} else {
				OpenSingleLeagueTeam (teamId, null);
			}
		}

		public static void OpenSingleLeagueTeam (long teamId, int? round)
		{
			UIManager.Instance.WaitForResponse (HttpApi.GetSingleLeagueTeamInfo (teamId), (SingleLeagueTeamResponse res) => {
				UIManager.Instance.Popup<LeagueTeamInfoPopup>().Open (res, round);
			});
		}

		public static void OpenGrowthLeagueTeam (long teamId,int? round = null)
		{
			UIManager.Instance.WaitForResponse (HttpApi.GetGrowthLeagueTeamInfo (teamId), (GrowthLeagueTeamResponse res) => {
				UIManager.Instance.Popup<LeagueTeamInfoPopup>().Open (res,round);
			});
		}

		/// <summary>The user's growth league player (of the team of userId), in the growth player's view.</summary>
		public PopupState OpenGrowthLeaguePlayer (long userId, PlayerDetailInfo playerDetailInfo, int seasonNo, bool isAi)
		{
			// Only playerDetailInfo.growthPlayer is used. The other arguments do not affect what
			// opens.
			return UIManager.Instance.Popup<GrowthLeaguePlayerInfo>().Open (playerDetailInfo.growthPlayer);
		}

		/// <summary>
		/// Set by each Open and read by OnShow and the click handlers, so Open must run before the
		/// popup is shown.
		/// </summary>
		LeagueTeam team;
		List<LineupPlayer> lineupPlayers;
		int teamPower;
		LineupOrder startPitcher;
		/// <summary>
		/// Chooses which LineupPopup opener the Order button uses.
		/// </summary>
		bool singleLeague;

		private  PopupState Open (SingleLeagueTeamResponse teamInfo,int? round)
		{
			singleLeague = true;
			team = teamInfo.singleLeagueTeam;
			lineupPlayers = teamInfo.lineupPlayers;
			teamPower = teamInfo.teamPower;
			// With a round, the starting pitcher rotates through lineup orders 11 to 15. For
			// example, round 1 gives 11, round 5 gives 15, and round 6 gives 11 again. Without a
			// round, the server's startPitcher is used.
			startPitcher = round != null ? (LineupOrder)(11 + (round.Value - 1) % 5) : teamInfo.startPitcher;
			return ShowPopup ();
		}
		
		private  PopupState Open (GrowthLeagueTeamResponse teamInfo,int? round)
		{
			singleLeague = false;
			team = teamInfo.growthLeagueTeam;
			lineupPlayers = teamInfo.lineupPlayers;
			teamPower = teamInfo.teamPower;
			startPitcher = round != null ? (LineupOrder)(11 + (round.Value - 1) % 5) : teamInfo.startPitcher;
			return ShowPopup ();
		}

		protected override void OnFirstShow ()
		{
			EventDelegate.Add (Find<UIButton> ("Order").onClick, OnClickOrder);

			var players = Find<Transform> ("Players");
			for (int i = 0; i < players.childCount; i++) {
				// Each slot gets one card instance named "Player", which OnShow later finds by
				// that name.
				UIUtils.Instantiate (playerPrefab, players.GetChild(i), "Player");
				UIUtils.Find<PlayerCardSlot>(players.GetChild(i),"Player").Card.LongPressAction = PlayerRenderer.LongPressActions.None;
				// Clears the card's existing events so the long press only reaches
				// OnLongPressCard. The card's own long-press action is switched off above.
				UIUtils.Find<DataHolder>(players.GetChild(i),"Player").OnEvent.Clear();
				UIUtils.Find<DataHolder>(players.GetChild(i),"Player").OnEvent.Add(new DataEvents() { OnLongPress = OnLongPressCard});
			}
		}

		protected override void OnShow ()
		{
			Find<UILabel> ("Team/Name").text = team.teamName;
			Find<UILabel> ("Team/TP").Text ("{0:#,##0}", teamPower);
			Find<UILabel> ("Team/Rank").text = team.rank.ToString ();
			Find<UILabel> ("Team/WinLoss").LocalizedText ("singleLeague_play_text02", team.win, team.loss, team.draw);
			
			var players = Find<Transform> ("Players");
			for (int i = 0; i < players.childCount; i++) {
				Transform element = players.GetChild (i);
				Transform player = element.Find ("Player");
				LineupPosition lineupPosition;
				long playerOriginId;
				// The slot named "P" shows the starting pitcher found by lineup order. Every other
				// slot name must parse as a LineupPosition, or Enum.Parse throws.
				if (element.name == "P") {
					lineupPosition = LineupPosition.SP;
					playerOriginId = lineupPlayers.Find (p => p.lineupOrder == startPitcher).playerOriginId;
				} else {
					lineupPosition = (LineupPosition)System.Enum.Parse (typeof(LineupPosition), element.name);
					// If no lineup player holds this position, Find returns null and reading
					// playerOriginId throws.
					playerOriginId = lineupPlayers.Find (p => p.lineupPosition == lineupPosition).playerOriginId;
				}

				var playerOrigin = CommonData.FindPlayerOrigin (playerOriginId);
				player.GetComponent<DataHolder> ().Data = playerOrigin;
				UIUtils.Find<UILabel> (player, "LineupPosition/Label").text = I18nUtils.ToLocalizedString (lineupPosition, true);
				// The position background shows whether the player fits the slot's position.
				SpriteStyles.PositionBg (UIUtils.Find<UISprite> (player, "LineupPosition"), lineupPosition.IsFit (playerOrigin));
			}
		}

		private void OnLongPressCard (DataEventSource source)
		{
			var origin = source.GetComponent<DataHolder>().Data as PlayerOrigin;
			// Maps the pressed card's origin back to the lineup entry to get the player id the
			// server request needs.
			var lineupPlayer = lineupPlayers.Find(p => p.playerOriginId == origin.playerOriginId);
			StartCoroutine(GetAiPlayer(team.teamId,lineupPlayer.playerId));
		}

		void OnClickOrder ()
		{
			if (singleLeague) {
				UIManager.Instance.Popup<LineupPopup>().OpenSingleLeagueTeam (team.teamId);
			} else {
				UIManager.Instance.Popup<LineupPopup>().OpenGrowthLeagueTeam (team.teamId);
			}
		}

		/// <summary>
		/// Requests the player's details and clears the loading flag afterwards. The response is
		/// not handled here.
		/// </summary>
		IEnumerator GetAiPlayer(long aiTeamId, long playerId)
		{
			using(var req = HttpApi.GetAiPlayerInformation(aiTeamId,playerId)) 
			{
				yield return req.Send();
				Loading = false;
			}
		}
	}
}
