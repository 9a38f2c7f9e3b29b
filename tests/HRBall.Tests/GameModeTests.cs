using System.Reflection;
using System.Text.Json.Nodes;
using GameServerStandIn;
using HRBall;
using HRBall.Host;
using HRBall.Popup;
using HRBall.View;
using UnityEngine;
using UnityEngine.SceneManagement;
using Valvador.UI;
using Xunit;
using static HRBall.Tests.ProgramStart;

namespace HRBall.Tests
{
	/// <summary>
	/// The game modes from the lobby, from the program's start, through the game-server stand-in.
	/// </summary>
	[Collection("PlayerLoop")]
	public class GameModeTests : System.IDisposable
	{
		public void Dispose()
		{
			ProgramStart.DropDestroyedPrefabs();
		}

		static string Label(Component layer, string path)
		{
			return layer.transform.Find(path).GetComponent<UILabel>().text;
		}

		/// <summary>A popup's button named after a result (OK, Cancel) as NGUIPopup binds it.</summary>
		static void Result(UIPopup popup, PopupResults result)
		{
			typeof(UIPopup).GetMethod("OnResult", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(popup, new object[] { result });
		}

		/// <summary>
		/// The lobby, with the player origins the growth league and mini games read: only a first sign-in's
		/// tutorial path loads them (the stand-in's playerorigin bundle holds none), and a later start in the
		/// same process signs in again; they are loaded here as LoginPopup loads them.
		/// </summary>
		static ProgramStart StartWithOrigins(params string[] taps)
		{
			var start = new ProgramStart();
			Assert.True(start.RunUntil(() => IntroPlayer.LobbyReached));
			Valvador.Data.DataSource.Instance.HttpGet(false, "/playerOrigins");
			Assert.True(start.RunUntil(() => CommonData.playerOrigins != null && CommonData.playerOrigins.Count > 0));
			IntroPlayer.Taps.AddRange(taps);
			return start;
		}

		[Fact]
		public void SingleLeagueShowsTheScheduleAndAGamesOutcomeFromTheServer()
		{
			using (var start = new ProgramStart("--tap HRBallUIManager.MoveLinkTarget:SINGLE_LEAGUE", "--tap SingleLeagueView.OnClickPlay")) {
				var overview = GameServer.Current.State["singleLeagueOverview"];
				overview["iis"] = JsonNode.Parse("[{\"id\":7,\"eft\":\"EXP\",\"amt\":1,\"irs\":{}}]");
				overview["spl"] = JsonNode.Parse("[{\"pid\":12,\"lod\":\"START_1\"},{\"pid\":13,\"lod\":\"START_2\"},{\"pid\":14,\"lod\":\"START_3\"},{\"pid\":15,\"lod\":\"START_4\"},{\"pid\":16,\"lod\":\"START_5\"}]");
				Assert.True(start.RunUntil(() => Shown<SingleLeagueReadyPopup>() != null));
				Assert.Equal("1-0-0", Label(UIManager.Instance.CurrentView, "Record"));
				var popup = Shown<SingleLeagueReadyPopup>();
				Assert.Equal("River Dragons", Label(popup, "Data/HomeTeamName"));
				Assert.Equal("100~150", Label(popup, "Data/Exp/Value"));
				// An item picked for slot 1: a refused apply keeps the slot empty; applied again, it is set.
				GameServer.Current.State["refusals"]["POST /api/user/ingame-item/result"] = JsonNode.Parse("{\"cod\":300,\"msg\":\"item_closed\",\"eac\":\"NONE\"}");
				for (int apply = 0; apply < 2; apply++) {
					EventDelegate.Execute(popup.Find<UIButton>("Data/Item1").onClick);
					popup.OnClickSkillItem(System.Array.Find(popup.Find("ItemPanel/Items/Scroll/Grid").GetComponentsInChildren<Valvador.Data.DataHolder>(), h => h.Data is HRBall.DataModel.IngameItem).gameObject);
					EventDelegate.Execute(popup.Find<UIButton>("ItemPanel/Frame/ApplyBtn").onClick);
					Assert.True(start.RunUntil(() => !popup.Find("ItemPanel").activeSelf));
					Assert.Equal(apply == 1, popup.Find("Data/Item1/Texture").activeSelf);
					GameServer.Current.State["refusals"].AsObject().Clear();
				}
				// The rotation, opened again after the server's has changed: the first slot's change acts on its new pitcher.
				EventDelegate.Execute(popup.Find<UIButton>("Frame/RotateBtn").onClick);
				Assert.True(start.RunUntil(() => Shown<SingleLeagueRotationPopup>() != null));
				overview["spl"][0] = JsonNode.Parse("{\"pid\":13,\"lod\":\"START_2\"}");
				Shown<SingleLeagueRotationPopup>().Close();
				var readyData = typeof(SingleLeagueReadyPopup).GetField("readyData", BindingFlags.NonPublic | BindingFlags.Instance);
				Assert.True(start.RunUntil(() => ((HRBall.DataModel.SingleLeagueGameOverview)readyData.GetValue(popup)).startPitcherRotations[0].playerId == 13));
				EventDelegate.Execute(popup.Find<UIButton>("Frame/RotateBtn").onClick);
				Assert.True(start.RunUntil(() => Shown<SingleLeagueRotationPopup>() != null));
				EventDelegate.Execute(Shown<SingleLeagueRotationPopup>().Find<UIButton>("1/ChangeBtn").onClick);
				Assert.True(start.RunUntil(() => Shown<LineupSubstitutionPopup>() != null));
				Assert.Equal(13L, ((HRBall.DataModel.Player)Shown<LineupSubstitutionPopup>().Find<Valvador.Data.DataHolder>("Content/Player").Data).id);
				Shown<LineupSubstitutionPopup>().Close();
				Shown<SingleLeagueRotationPopup>().Close();

				EventDelegate.Execute(popup.Find<UIButton>("Frame/StartBtn").onClick);
				Assert.True(start.RunUntil(() => UIManager.Instance.CurrentView is LobbyView));
				Assert.Equal(4, CommonData.user.ball);
				IntroPlayer.Taps.Add("--tap HRBallUIManager.MoveLinkTarget:SINGLE_LEAGUE");
				IntroPlayer.Taps.Add("--tap SingleLeagueButtons.OnClickSchedule");
				Assert.True(start.RunUntil(() => Shown<SingleLeagueSchedulePopup>() != null));
				Assert.Equal("2-0-0", Label(UIManager.Instance.CurrentView, "Record"));
				Assert.Equal("3/3", Label(UIManager.Instance.CurrentView, "Round"));
				Assert.Empty(start.Exceptions);
			}
		}

		[Fact]
		public void GrowthLeagueStartsARoundPlaysItsGameAndShowsTheRoundResult()
		{
			const string link = "--tap HRBallUIManager.MoveLinkTarget:GROWTH_LEAGUE";
			using (var start = StartWithOrigins(link, "--tap GrowthLeagueSchedulePage.OnClickRoundStartBtn")) {
				Assert.True(start.RunUntil(() => Shown<GrowthLeagueStageStartPopup>() != null));
				Assert.Equal(4, CommonData.user.ball);
				// Back to the league: the round stopped at the user's game, whose ready popup the state button opens.
				GameServer.Current.State["growthLeagueOverview"]["its"] = JsonNode.Parse("[{\"id\":7,\"eft\":\"EXP\",\"irs\":{}}]");
				IntroPlayer.Taps.AddRange(new[] { "--tap GrowthLeagueStageStartPopup.Close", link, "--tap GrowthLeagueSchedulePage.OnClickStateBtn" });
				Assert.True(start.RunUntil(() => Shown<GrowthLeagueReadyPopup>() != null));
				Assert.Equal("River Dragons", Label(Shown<GrowthLeagueReadyPopup>(), "Data/HomeTeamName"));
				// An item picked for slot 1: a refused apply keeps the slot empty; applied again, it is set.
				var ready = Shown<GrowthLeagueReadyPopup>();
				GameServer.Current.State["refusals"]["POST /api/set-ingame-item"] = JsonNode.Parse("{\"cod\":300,\"msg\":\"item_closed\",\"eac\":\"NONE\"}");
				for (int apply = 0; apply < 2; apply++) {
					EventDelegate.Execute(ready.Find<UIButton>("Data/Item1").onClick);
					ready.OnClickSkillItem(System.Array.Find(ready.Find("ItemPanel/Items/Scroll/Grid").GetComponentsInChildren<Valvador.Data.DataHolder>(), h => h.Data is HRBall.DataModel.IngameItem).gameObject);
					EventDelegate.Execute(ready.Find<UIButton>("ItemPanel/Frame/ApplyBtn").onClick);
					Assert.True(start.RunUntil(() => !ready.Loading && !ready.Find("ItemPanel").activeSelf));
					Assert.Equal(apply == 1, ready.Find("Data/Item1/Texture").activeSelf);
					GameServer.Current.State["refusals"].AsObject().Clear();
				}
				// A released build's start: the server's play result in its popup, over the lobby.
				BuildPhaseSetting.Instance.phase = "REAL";
				EventDelegate.Execute(Shown<GrowthLeagueReadyPopup>().Find<UIButton>("Frame/StartBtn").onClick);
				Assert.True(start.RunUntil(() => Shown<GrowthLeaguePlayResultPopup>() != null && UIManager.Instance.CurrentView is LobbyView));
				Assert.Equal("GOOD", Label(Shown<GrowthLeaguePlayResultPopup>(), "Result/Grade"));
				IntroPlayer.Taps.AddRange(new[] { "--tap GrowthLeaguePlayResultPopup.Close", link, "--tap GrowthLeagueSchedulePage.OnClickStateBtn" });
				Assert.True(start.RunUntil(() => Shown<GrowthLeagueRoundResultPopup>() != null));
				Assert.Equal("Lv.1", Label(Shown<GrowthLeagueRoundResultPopup>(), "Player/PlayerInfo/Level"));
				Assert.Equal("5-3", Label(((GrowthLeagueView)UIManager.Instance.CurrentView).schedulePage, "MidUI/ScheduleList/Game1/Score"));
				Assert.Empty(start.Exceptions);
			}
		}

		[Fact]
		public void MiniGameShowsTheModesStagesAndStartsAStage()
		{
			using (var start = StartWithOrigins("--tap HRBallUIManager.MoveLinkTarget:MINI_GAME")) {
				Assert.True(start.RunUntil(() => UIManager.Instance.CurrentView is MiniGameLobbyView && UIManager.Instance.CurrentView.Find("Stage").activeSelf
					&& Label(UIManager.Instance.CurrentView, "Stage/Count") != ""));
				var view = UIManager.Instance.CurrentView;
				Assert.Equal("2[00C5FE]/2[-]", Label(view, "Stage/Count"));
				var list = view.transform.Find("Stage/StageList/Scroll/Data_B");
				var stage = (HRBall.DataModel.MiniGameStage)System.Array.Find(list.GetComponentsInChildren<Valvador.Data.DataHolder>(), h => h.Data is HRBall.DataModel.MiniGameStage s && s.stageNumber == 1).Data;
				Assert.Equal(1, stage.stageNumber);
				Assert.Empty(start.Exceptions);

				// The player picked, the select popup's Next opens the ready popup with him (MiniGameTests taps them).
				var selectData = new HRBall.DataModel.MiniGameSelectLobbyData { mode = HRBall.DataModel.MiniGameMode.BATTER, stage = stage, myPlayer = CommonData.players[1] };
				UIManager.Instance.Popup<MiniGameReadyPopup>().Open(selectData, (HRBall.DataModel.MiniGameData)typeof(MiniGameLobbyView).GetField("miniGameData", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view));
				EventDelegate.Execute(Shown<MiniGameReadyPopup>().Find<UIButton>("Frame/StartBtn").onClick);
				// The MiniGame scene (host/MiniGameScene.cs) shows the stage (MiniGameTests plays it).
				Assert.True(start.RunUntil(() => UIManager.Instance.CurrentView is MiniGameView));
				Assert.Equal(2, ((HRBall.DataModel.MiniGameStartRespone_B)selectData.respone).goldenBallPitchings.Count);
				Assert.EndsWith("1", Label(UIManager.Instance.CurrentView, "ScoreBoard/Stage"));
			}
		}
	}
}
