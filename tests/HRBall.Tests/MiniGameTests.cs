using HRBall.DataModel;
using HRBall.Game;
using HRBall.Host;
using HRBall.Popup;
using UnityEngine;
using Valvador.UI;
using Xunit;
using static HRBall.Tests.ProgramStart;

namespace HRBall.Tests
{
	/// <summary>
	/// The home-run derby from the program's start: the lobby's mini games, a stage, a batter and the start; the
	/// MiniGame scene shows the derby's guide (its tutorial ends when closed), plays the stage's bats with the player's
	/// touches (host/MiniGameScene.cs), sends the result, and shows the player it unlocks, then the result. The strike
	/// derby the same way with a pitcher: the player picks each pitch, its spot in the zone and its timing.
	/// </summary>
	[Collection("PlayerLoop")]
	public class MiniGameTests
	{
		[Fact]
		public void HomerunDerbyPlaysTheStageAndShowsTheUnlockAndTheResult()
		{
			using (var start = new ProgramStart()) {
				Assert.True(start.RunUntil(() => IntroPlayer.LobbyReached));
				// The origins the player list reads (only a first sign-in's tutorial loads them, as GameModeTests notes).
				Valvador.Data.DataSource.Instance.HttpGet(false, "/playerOrigins");
				Assert.True(start.RunUntil(() => CommonData.playerOrigins != null && CommonData.playerOrigins.Count > 0));
				IntroPlayer.Taps.AddRange(new[] { "--tap HRBallUIManager.MoveLinkTarget:MINI_GAME",
					"--tap MiniGameLobbyView/Stage/StageList/Scroll/Data_B/ItemPrefab-0/SelectBtn", "--tap PlayerCardList.SelectPlayer:2",
					"--tap MiniGameSelectPlayerPopup/NextBtn", "--tap MiniGameReadyPopup/Frame/StartBtn" });

				Assert.True(start.RunUntil(() => Shown<MiniGameUnlockPopup>() != null, 240f));
				// The seed's stage has three bats, each swung; the seed's result unlocks player 30 (Sho Imai).
				Assert.Equal(3, Object.FindObjectOfType<MgrMiniInGame>().BatterResultParam.Count);
				Assert.Equal("Sho Imai", Shown<MiniGameUnlockPopup>().Find<UILabel>("Player/Name").text);
				Assert.NotNull(CommonData.FindPlayer(30));
				// The derby's guide, shown at its first play, was closed: its tutorial ended on the server, whose user sync took the trigger off.
				Assert.DoesNotContain(TutorialTrigger.MINI_GAME_HOMERUN_DERBY_INGAME_GUIDE, CommonData.user.tutorialTriggers);
				Assert.Contains(TutorialTrigger.MINI_GAME_STRIKE_DERBY_INGAME_GUIDE, CommonData.user.tutorialTriggers);

				IntroPlayer.Taps.Add("--tap MiniGameUnlockPopup.OnClickOK");
				Assert.True(start.RunUntil(() => Shown<MiniGameResultPopup>() != null));
				Assert.Equal("240", Shown<MiniGameResultPopup>().Find<UILabel>("TopInfo/ScoreBoard/Score").text);
				Assert.Empty(start.Exceptions);
			}
		}

		[Fact]
		public void StrikeDerbyPitchesToTheStartsBattersAndShowsTheResult()
		{
			using (var start = new ProgramStart()) {
				Assert.True(start.RunUntil(() => IntroPlayer.LobbyReached));
				Valvador.Data.DataSource.Instance.HttpGet(false, "/playerOrigins");
				Assert.True(start.RunUntil(() => CommonData.playerOrigins != null && CommonData.playerOrigins.Count > 0));
				// The strike derby's first stage (once the lobby's home-run stages are in), the pitcher Hiro Kato (player 12) and the start.
				IntroPlayer.Taps.Add("--tap HRBallUIManager.MoveLinkTarget:MINI_GAME");
				Assert.True(start.RunUntil(() => Object.FindObjectOfType<HRBall.View.MiniGameLobbyView>()?.Find<Valvador.Data.DataHolder>("Stage/StageList/Scroll/Data_B").Data != null));
				IntroPlayer.Taps.AddRange(new[] { "--tap MiniGameLobbyView/Stage/BackBtn",
					"--tap MiniGameLobbyView/SelectMode/StrikeBtn", "--tap MiniGameLobbyView/Stage/StageList/Scroll/Data_P/ItemPrefab-0/SelectBtn",
					"--tap PlayerCardList.SelectPlayer:12", "--tap MiniGameSelectPlayerPopup/NextBtn", "--tap MiniGameReadyPopup/Frame/StartBtn" });

				Assert.True(start.RunUntil(() => Shown<MiniGameUnlockPopup>() != null, 240f));
				// The start's match holds three batters; the player's pitches to each ended his plate appearance.
				Assert.Equal(new[] { 1, 2, 3 }, Object.FindObjectOfType<MgrMiniInGame>().PitcherResultParam.ConvertAll(r => r.batterOrder));
				Assert.DoesNotContain(TutorialTrigger.MINI_GAME_STRIKE_DERBY_INGAME_GUIDE, CommonData.user.tutorialTriggers);

				IntroPlayer.Taps.Add("--tap MiniGameUnlockPopup.OnClickOK");
				Assert.True(start.RunUntil(() => Shown<MiniGameResultPopup>() != null));
				Assert.Equal("240", Shown<MiniGameResultPopup>().Find<UILabel>("TopInfo/ScoreBoard/Score").text);
				Assert.True(start.Exceptions.Count == 0, string.Join("\n", start.Exceptions));
			}
		}
	}
}
