using HRBall.DataModel;
using HRBall.Host;
using HRBall.Popup;
using HRBall.View;
using UnityEngine;
using Valvador.UI;
using Xunit;

namespace HRBall.Tests
{
	/// <summary>
	/// A scenario game from the start: the board, a slot's difficulty popup, the player picked, the match in the InGame
	/// scene (GameScenarioEntryView, GameTacticsScenarioPlayView, MgrInGame_Scenario) and the result the server sends.
	/// </summary>
	[Collection("PlayerLoop")]
	public class ScenarioMatchTests : System.IDisposable
	{
		public void Dispose()
		{
			ProgramStart.DropDestroyedPrefabs();
		}

		[Fact]
		public void AScenarioGamePlaysToTheServersResult()
		{
			using (var start = new ProgramStart("--tap HRBallUIManager.MoveLinkTarget:SCENARIO_EVENT", "--tap ScenarioView.OnClickSlot:2")) {
				Assert.True(start.RunUntil(() => UIManager.Instance.FindPopup<ScenarioDifficultySelectPopup>() != null && UIManager.Instance.FindPopup<ScenarioDifficultySelectPopup>().IsActive));
				var popup = UIManager.Instance.FindPopup<ScenarioDifficultySelectPopup>();
				Assert.Equal("30", UIManager.Instance.CurrentView.Find<UILabel>("StagePoint").text);
				Assert.Equal("Walk-off in the Ninth (EASY)", popup.Find<UILabel>("TopUI/Name").text);
				// The player select button, a player's card (SelectPlayer), then the popup's OK.
				IntroPlayer.Taps.AddRange(new[] { "--tap ScenarioDifficultySelectPopup/Frame/PlayerSelectBtn", "--tap PlayerCardList.SelectPlayer:2", "--tap SelectScenarioPlayerPopup/OK" });
				// The match: the tactics' reply (the seed's walk-off home run) makes it 3-4 on the match view's top bar.
				UILabel home = null;
				Assert.True(start.RunUntil(() => {
					if (UIManager.Instance.CurrentView is GameTacticsScenarioPlayView match) home = match.Find<UILabel>("TopInfo/Home/Score");
					return UIManager.Instance.CurrentView is GameResultScenarioView;
				}, 200f), string.Join("\n", start.Exceptions));
				Assert.Equal("4", home.text);
				var result = (GameResultScenarioView)UIManager.Instance.CurrentView;
				Assert.True(start.RunUntil(() => result.Find<UILabel>("ResultState/Info/Reward/Mission/MissonStar/Value").text == "[FF0000FF]1[-]/3"));
				Assert.True(start.RunUntil(() => result.Find<UIButton>("ResultState/Buttons/RetryBtn").isEnabled && result.Find<EffectManager>("ResultState/Buttons/RetryBtn").IsShow));
				Assert.Equal("[FF0000FF]60[-]/100", result.Find<UILabel>("ResultState/Info/Gauage/Thumb/Label").text);

				// The retry the result offers: its popup's OK, then the reply's ball use and the slot played.
				int balls = CommonData.user.ball;
				IntroPlayer.Taps.Add("--tap GameResultScenarioView/ResultState/Buttons/RetryBtn");
				IntroPlayer.Taps.Add("--tap ScenarioRetryPopup/OK");
				Assert.True(start.RunUntil(() => !result.Find<UIButton>("ResultState/Buttons/RetryBtn").isEnabled));
				Assert.Equal(balls - 1, CommonData.user.ball);
				Assert.Equal(ScenarioDecision.GOOD, CommonData.scenarioSlots[2].scenarioDatas[0].decision);
				Assert.True(start.Exceptions.Count == 0, string.Join("\n", start.Exceptions));
			}
		}
	}
}
