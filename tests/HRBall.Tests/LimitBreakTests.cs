using System.Linq;
using System.Text.Json.Nodes;
using GameServerStandIn;
using HRBall.Components;
using HRBall.Host;
using HRBall.Popup;
using HRBall.View;
using Valvador.UI;
using Xunit;

namespace HRBall.Tests
{
	/// <summary>
	/// Limit break from the program's start (the menu's limit-break button): the two cards of one person are listed; a
	/// break of one with the other as material takes the server's result and removes the material.
	/// </summary>
	[Collection("PlayerLoop")]
	public class LimitBreakTests
	{
		[Fact]
		public void ALimitBreakWithACardOfTheSamePersonRaisesTheLevelAndRemovesTheMaterial()
		{
			using (var start = new ProgramStart("--tap CommonButtons.OnClickMenuBtn", "--tap MenuButtonPopup.OnClickLimitBreakBtn")) {
				Assert.True(start.RunUntil(() => UIManager.Instance.CurrentView is InventoryView), string.Join("\n", start.Exceptions));
				var view = (InventoryView)UIManager.Instance.CurrentView;
				Assert.Equal(new long[] { 1, 22 }, view.Find<PlayerCardList>("limitbreakList").Players.ConvertAll(p => p.id).ToArray());

				view.Find<PlayerCardList>("limitbreakList").SelectPlayer(1);
				IntroPlayer.Taps.Add("--tap InventoryView.OnClickLimitBreakBtn");
				Assert.True(start.RunUntil(() => UIManager.Instance.FindPopup<LimitBreakPopup>() != null), string.Join("\n", start.Exceptions));
				UIManager.Instance.FindPopup<LimitBreakPopup>().Find<PlayerCardList>("limitbreakMaterialList").SelectPlayer(22);
				IntroPlayer.Taps.Add("--tap LimitBreakPopup.OnClickLimitBreakBtn");
				Assert.True(start.RunUntil(() => CommonData.FindPlayer(1).limitPassCount == 1), string.Join("\n", start.Exceptions));
				Assert.Equal(5, CommonData.FindPlayer(1).level);
				Assert.Null(CommonData.FindPlayer(22));
				Assert.Empty(start.Exceptions);
			}
		}

		[Fact]
		public void TheLimitBreakTutorialShowsTheServersTutorialPlayers()
		{
			using (var start = new ProgramStart("--tap CommonButtons.OnClickMenuBtn", "--tap MenuButtonPopup.OnClickLimitBreakBtn")) {
				// The server's state of a user at the creation limit: the trigger and the tutorial's card (origin 300628).
				var state = GameServer.Current.State;
				state["user"]["ttg"] = new JsonArray("PLAYER_LIMIT_PASS");
				var origin = state["playerOrigins"][0].DeepClone();
				origin["poi"] = 300628;
				state["playerOrigins"].AsArray().Add(origin);
				state["players"].AsArray().First(p => (int)p["id"] == 21)["poi"] = 300628;

				Assert.True(start.RunUntil(() => UIManager.Instance.FindPopup<LimitBreakPopup>() != null), string.Join("\n", start.Exceptions));
				var materials = UIManager.Instance.FindPopup<LimitBreakPopup>().Find<PlayerCardList>("limitbreakMaterialList");
				Assert.Equal(new long[] { 22 }, materials.Players.ConvertAll(p => p.id).ToArray());
				materials.SelectPlayer(materials.Players[0]); // the tap on its card
				IntroPlayer.Taps.Add("--tap LimitBreakPopup.OnClickLimitBreakBtn");
				Assert.True(start.RunUntil(() => !CommonData.user.tutorialTriggers.Contains(HRBall.DataModel.TutorialTrigger.PLAYER_LIMIT_PASS) && !UIManager.Instance.FindPopup<LimitBreakPopup>().IsActive), string.Join("\n", start.Exceptions));
				Assert.Null(CommonData.FindPlayer(21));
				Assert.Empty(start.Exceptions);
			}
		}
	}
}
