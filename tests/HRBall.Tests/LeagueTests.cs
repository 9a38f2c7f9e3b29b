using System.Collections.Generic;
using System.Reflection;
using GameServerStandIn;
using HRBall;
using HRBall.DataModel;
using HRBall.Host;
using HRBall.Layer;
using HRBall.Popup;
using UnityEngine;
using Valvador.Data;
using Valvador.UI;
using Xunit;
using static HRBall.Tests.ProgramStart;

namespace HRBall.Tests
{
	/// <summary>
	/// The single and growth leagues' standings, rewards, team info and stage end, from the program's start,
	/// through the game-server stand-in.
	/// </summary>
	[Collection("PlayerLoop")]
	public class LeagueTests
	{
		static string Label(Component layer, string path)
		{
			return layer.transform.Find(path).GetComponent<UILabel>().text;
		}

		static object Call(object target, string method, params object[] args)
		{
			return target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(target, args);
		}

		static void Tap(UIPopup popup, string button)
		{
			EventDelegate.Execute(popup.Find<UIButton>(button).onClick);
		}

		/// <summary>The lobby with the player origins loaded (only a first sign-in's tutorial path loads them).</summary>
		static ProgramStart Start(params string[] taps)
		{
			var start = new ProgramStart();
			Assert.True(start.RunUntil(() => IntroPlayer.LobbyReached));
			DataSource.Instance.HttpGet(false, "/playerOrigins");
			Assert.True(start.RunUntil(() => CommonData.playerOrigins != null && CommonData.playerOrigins.Count > 0));
			IntroPlayer.Taps.AddRange(taps);
			return start;
		}

		[Fact]
		public void SingleLeagueShowsTheSeasonRewardsAStatsStandingsAndATeam()
		{
			using (var start = Start("--tap HRBallUIManager.MoveLinkTarget:SINGLE_LEAGUE", "--tap SingleLeagueButtons.OnClickReward")) {
				Assert.True(start.RunUntil(() => Shown<SingleLeaguePreviewRewardPopup>() != null));
				Assert.Equal("Gold x500", Label(Shown<SingleLeaguePreviewRewardPopup>(), "Page_0/Round/RewardDesc_0"));
				// The post-season's team fame is the part of the list after the regular season's six.
				Assert.Equal("20", Label(Shown<SingleLeaguePreviewRewardPopup>(), "Page_3/PostSeason/Desc/EASY/0/Label"));
				Shown<SingleLeaguePreviewRewardPopup>().Close();

				// The home-run standings (no handler of the layer starts them), then the stat's order from the server, as
				// SingleStandingPopup asks for it.
				Object.FindObjectOfType<SingleLeagueButtons>().StartCoroutine("GetSingleStandings", PlayerStatType.HR);
				Assert.True(start.RunUntil(() => Shown<SingleLeagueRankingPopup>() != null));
				var popup = Shown<SingleLeagueRankingPopup>();
				Assert.Equal(3, ((List<SingleLeagueTeamStats>)popup.Find<DataHolder>("Team/Record/Scroll/Data").Data).Count);
				Assert.True(start.RunUntil(() => popup.Find<DataHolder>("Batter/Record/Scroll/Data").Data is List<SingleLeaguePlayerStats> stats && stats[0].teamId == 1001));
				Assert.Equal(1, ((List<SingleLeaguePlayerStats>)popup.Find<DataHolder>("Batter/Record/Scroll/Data").Data)[0].rank);

				LeagueTeamInfoPopup.OpenSingleLeagueTeam(1002);
				Assert.True(start.RunUntil(() => Shown<LeagueTeamInfoPopup>() != null));
				Assert.Equal("River Dragons", Label(Shown<LeagueTeamInfoPopup>(), "Team/Name"));
				Assert.True(start.Exceptions.Count == 0, string.Join("\n", start.Exceptions));
			}
		}

		[Fact]
		public void GrowthLeagueShowsTheStandingsAStatsOrderAndATeam()
		{
			using (var start = Start("--tap HRBallUIManager.MoveLinkTarget:GROWTH_LEAGUE", "--tap GrowthLeagueSchedulePage.OnClickRoundStartBtn",
				"--tap GrowthLeagueStageStartPopup.Close", "--tap GrowthLeagueButtons.GrowthLeagueRankingPopup")) {
				Assert.True(start.RunUntil(() => Shown<GrowthLeagueRankingPopup>() != null));
				var popup = Shown<GrowthLeagueRankingPopup>();
				Assert.Equal(3, ((List<SingleLeagueTeamStats>)popup.Find<DataHolder>("Team/Record/Scroll/Data").Data).Count);
				// A stat's order: the server's list, the user's own row first.
				Tap(popup, "Batter/Page2/HR");
				Assert.True(start.RunUntil(() => CommonData.leagueRankingStandingData != null && popup.Find<DataHolder>("Batter/Record/Scroll/Data").Data is List<SingleLeaguePlayerStats> stats && stats.Count == 2 && stats[1].teamId == 1001));
				Assert.Equal(3, CommonData.leagueRankingStandingData.seasonNo);

				LeagueTeamInfoPopup.OpenGrowthLeagueTeam(1001);
				Assert.True(start.RunUntil(() => Shown<LeagueTeamInfoPopup>() != null));
				Assert.Equal("Harbor Tigers", Label(Shown<LeagueTeamInfoPopup>(), "Team/Name"));

				// The user's own top player's card held long: his growth player's view, from the server's reply.
				var card = new GameObject("Card").AddComponent<DataHolder>();
				card.Data = new SingleLeagueStatTopPlayer { teamId = CommonData.team.userId, playerId = 2 };
				Call(popup, "OnLongPressCard", card);
				Assert.True(start.RunUntil(() => Shown<GrowthLeaguePlayerInfo>() != null && Label(Shown<GrowthLeaguePlayerInfo>(), "Value") == "1,250"));
				// An AI team's: the big card of his origin.
				card.Data = new SingleLeagueStatTopPlayer { teamId = 1001, playerId = 31 };
				Call(popup, "OnLongPressCard", card);
				Assert.True(start.RunUntil(() => Shown<AiPlayerInfoPopup>() != null));
				Assert.Equal(103, ((PlayerOrigin)typeof(PlayerBigCardPopup).GetField("origin", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Shown<AiPlayerInfoPopup>())).playerOriginId);
				Assert.True(start.Exceptions.Count == 0, string.Join("\n", start.Exceptions));
			}
		}

		/// <summary>The seed's round played to its end on the server, as after the round's games.</summary>
		static void RoundPlayed()
		{
			var state = GameServer.Current.State;
			lock (state) {
				state["growthLeague"]["rsd"] = true;
				foreach (var game in state["growthLeague"]["gsm"].AsArray()) {
					var score = state["growthLeagueRound"]["scores"][game["gid"].ToString()];
					game["asc"] = score[0].DeepClone();
					game["hsc"] = score[1].DeepClone();
				}
			}
		}

		[Fact]
		public void GrowthLeagueStageEndTrainsAndGivesTheRewardPicked()
		{
			using (var start = Start()) {
				RoundPlayed();
				IntroPlayer.Taps.Add("--tap HRBallUIManager.MoveLinkTarget:GROWTH_LEAGUE");
				Assert.True(start.RunUntil(() => Shown<GrowthLeagueRoundResultPopup>() != null));
				// The seed's players hold no max level, so the stop popup asks first each time (its OK goes on).
				Tap(Shown<GrowthLeagueRoundResultPopup>(), "Frame/Next");
				Call(Shown<GrowthLeagueStopPopup>(), "OnResult", PopupResults.OK);
				Assert.True(start.RunUntil(() => Shown<GrowthLeagueStageEndPopup>() != null));
				Tap(Shown<GrowthLeagueStageEndPopup>(), "Frame/Next");
				Call(Shown<GrowthLeagueStopPopup>(), "OnResult", PopupResults.OK);
				Assert.True(start.RunUntil(() => Shown<GrowthLeagueTrainingPopup>() != null));
				// The training list's DataScrollPanel draws nothing here: the training is picked as its OK would. Refused
				// first: the server's message shows and the training stays open.
				var refusals = GameServer.Current.State["refusals"];
				refusals["POST /api/growth-league-training"] = System.Text.Json.Nodes.JsonNode.Parse("{\"cod\":300,\"msg\":\"training_closed\",\"eac\":\"NONE\"}");
				Call(Shown<GrowthLeagueTrainingPopup>(), "OnClickTrainingOK", GrowthLeagueTraining.TEAM_TRAINING);
				Assert.True(start.RunUntil(() => Shown<MessagePopup>() != null && Shown<GrowthLeagueTrainingPopup>() != null));
				Assert.Contains(Shown<MessagePopup>().GetComponentsInChildren<UILabel>(true), l => l.text == "training_closed");
				refusals.AsObject().Remove("POST /api/growth-league-training");
				Call(Shown<MessagePopup>(), "OnResult", PopupResults.OK);
				Call(Shown<GrowthLeagueTrainingPopup>(), "OnClickTrainingOK", GrowthLeagueTraining.TEAM_TRAINING);
				Assert.True(start.RunUntil(() => Shown<GrowthLeagueTrainingResultPopup>() != null));
				Shown<GrowthLeagueTrainingResultPopup>().Close();
				Assert.True(start.RunUntil(() => Shown<GrowthLeagueTrainingPopup>() == null));
				Tap(Shown<GrowthLeagueStageEndPopup>(), "Frame/Next");
				Assert.True(start.RunUntil(() => Shown<GrowthLeagueRewardPopup>() != null));
				int count = CommonData.players.Count;
				Call(Shown<GrowthLeagueRewardPopup>(), "OnClickRewardBtn", 103L);
				Assert.True(start.RunUntil(() => Shown<PlayerBigCardPopup>() != null));
				Assert.Equal(count + 1, CommonData.players.Count);
				Assert.Equal(103, CommonData.players[count].playerOriginId);
				Assert.True(start.Exceptions.Count == 0, string.Join("\n", start.Exceptions));
			}
		}

		[Fact]
		public void GrowthLeagueAbandonShowsTheSummaryAndStartsOver()
		{
			using (var start = Start()) {
				RoundPlayed();
				IntroPlayer.Taps.Add("--tap HRBallUIManager.MoveLinkTarget:GROWTH_LEAGUE");
				Assert.True(start.RunUntil(() => Shown<GrowthLeagueRoundResultPopup>() != null));
				Tap(Shown<GrowthLeagueRoundResultPopup>(), "Frame/Stop");
				Call(Shown<MessagePopup>(), "OnResult", PopupResults.OK);
				Assert.True(start.RunUntil(() => Shown<GrowthLeagueStageEndPopup>() != null));
				Assert.False(Shown<GrowthLeagueStageEndPopup>().Find<UIButton>("Frame/Stop").isEnabled);
				Assert.False((bool)GameServer.Current.State["growthLeague"]["rsd"]);
				Assert.True(start.Exceptions.Count == 0, string.Join("\n", start.Exceptions));
			}
		}
	}
}
