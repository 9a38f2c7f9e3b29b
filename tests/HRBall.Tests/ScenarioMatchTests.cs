using System.Reflection;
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
			foreach (var path in new System.Collections.Generic.List<string>(Resources.Prefabs.Keys))
				if (Resources.Prefabs[path] == null) Resources.Prefabs.Remove(path);
		}

		static void Dump()
		{
			var f = typeof(PlayerLoop).GetField("coroutines", BindingFlags.NonPublic | BindingFlags.Static);
			foreach (var co in (System.Collections.IList)f.GetValue(null)) {
				var stack = (System.Collections.IEnumerable)co.GetType().GetField("stack", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(co);
				var owner = co.GetType().GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(co);
				string s = owner == null ? "?" : owner.GetType().Name;
				foreach (var e in stack) {
					var st = e.GetType().GetField("<>1__state", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
					s += " / " + e.GetType().Name + (st == null ? "" : ":" + st.GetValue(e));
				}
				System.Console.WriteLine("CO " + s);
			}
			var cs = Object.FindObjectOfType<HRBall.Game.MgrIngGameCutScene>();
			var list = (System.Collections.IEnumerable)typeof(HRBall.Game.MgrIngGameCutScene).GetField("cutSceneWithTexts", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(cs);
			foreach (HRBall.DataModel.IngameCutSceneWithText c in list) System.Console.WriteLine("CUT " + c.CutScene);
			var ist = (HRBall.DataModel.IngameState)typeof(GameTacticsPlayView).GetField("ingameState", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(UIManager.Instance.CurrentView);
			System.Console.WriteLine("PA " + ist.CurrentPA.Code + " " + ist.AllPA.Count);
		}

		[Fact]
		public void AScenarioGamePlaysToTheServersResult()
		{
			using (var start = new ProgramStart("--tap HRBallUIManager.MoveLinkTarget:SCENARIO_EVENT", "--tap ScenarioView.OnClickSlot:2")) {
				Assert.True(start.RunUntil(() => UIManager.Instance.FindPopup<ScenarioDifficultySelectPopup>() != null && UIManager.Instance.FindPopup<ScenarioDifficultySelectPopup>().IsActive));
				var popup = UIManager.Instance.FindPopup<ScenarioDifficultySelectPopup>();
				EventDelegate.Execute(popup.Find<UIButton>("Frame/PlayerSelectBtn").onClick);
				var select = UIManager.Instance.FindPopup<SelectScenarioPlayerPopup>();
				select.Find<HRBall.Components.PlayerCardList>("inventoryList").SelectPlayer(CommonData.players[1].id);
				typeof(UIPopup).GetMethod("OnResult", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(select, new object[] { PopupResults.OK });
				bool ok = start.RunUntil(() => UIManager.Instance.CurrentView is GameResultScenarioView, 200f);
				if (!ok) Dump();
				Assert.True(ok, string.Join("\n", start.Exceptions));
				var result = (GameResultScenarioView)UIManager.Instance.CurrentView;
				Assert.True(start.RunUntil(() => result.Find<UIButton>("ResultState/Buttons/RetryBtn").isEnabled));
				Assert.Equal("[FF0000FF]60[-]/100", result.Find<UILabel>("ResultState/Info/Gauage/Thumb/Label").text);

				// The retry the result offers: its popup's OK, then the reply's ball use and the slot played.
				int balls = CommonData.user.ball;
				IntroPlayer.Taps.Add("--tap GameResultScenarioView/ResultState/Buttons/RetryBtn");
				Assert.True(start.RunUntil(() => UIManager.Instance.FindPopup<ScenarioRetryPopup>() != null && UIManager.Instance.FindPopup<ScenarioRetryPopup>().IsActive));
				typeof(UIPopup).GetMethod("OnResult", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(UIManager.Instance.FindPopup<ScenarioRetryPopup>(), new object[] { PopupResults.OK });
				Assert.True(start.RunUntil(() => !result.Find<UIButton>("ResultState/Buttons/RetryBtn").isEnabled));
				Assert.Equal(balls - 1, CommonData.user.ball);
				Assert.Equal(ScenarioDecision.GOOD, CommonData.scenarioSlots[2].scenarioDatas[0].decision);
				Assert.True(start.Exceptions.Count == 0, string.Join("\n", start.Exceptions));
			}
		}
	}
}
