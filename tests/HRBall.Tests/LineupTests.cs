using System.Reflection;
using HRBall.DataModel;
using HRBall.Host;
using HRBall.Popup;
using HRBall.View;
using Valvador.Data;
using Valvador.UI;
using Xunit;

namespace HRBall.Tests
{
	/// <summary>
	/// The lineup from the program's start: LineupView shows the server's lineup; two players swapped (the DH and a
	/// bench batter) and saved go to lineup-registration, and the next open shows the new order; auto lineup shows the
	/// server's lineup beside it.
	/// </summary>
	[Collection("PlayerLoop")]
	public class LineupTests
	{
		[Fact]
		public void TheLineupShowsTheServersOrderAndASavedSwap()
		{
			using (var start = new ProgramStart("--tap LobbyButtons.OnClickLineup", "--tap LineupView.SelectPlayer:9")) {
				Assert.True(start.RunUntil(() => UIManager.Instance.CurrentView is LineupView), string.Join("\n", start.Exceptions));
				var view = (LineupView)UIManager.Instance.CurrentView;
				Assert.Equal(9, Slot(view, "DH").playerId);
				Assert.Equal(10, Slot(view, "BENCH_1").playerId);

				// The bench slot's tap (the slot prefab binds it), the compare popup's OK, then Save.
				Call(view, "OnClickPlayer", view.Find<DataHolder>("Fielder/Players/BENCH_1/Player"));
				Call(UIManager.Instance.FindPopup<CompareLineupPlayerPopup>(), "OnResult", PopupResults.OK);
				Assert.Equal(10, Slot(view, "DH").playerId);
				EventDelegate.Execute(view.Find<UIButton>("Buttons/Save").onClick);
				Assert.True(start.RunUntil(() => UIManager.Instance.FindPopup<LineupCommitDonePopup>() != null, 10), string.Join("\n", start.Exceptions));

				IntroPlayer.Taps.Add("--tap CommonButtons.OnClickHome");
				IntroPlayer.Taps.Add("--tap LobbyButtons.OnClickLineup");
				Assert.True(start.RunUntil(() => UIManager.Instance.CurrentView is LineupView, 20), string.Join("\n", start.Exceptions));
				Assert.Equal(10, Slot((LineupView)UIManager.Instance.CurrentView, "DH").playerId);
				Assert.Equal(9, Slot((LineupView)UIManager.Instance.CurrentView, "BENCH_1").playerId);

				// Auto lineup: the server's lineup beside the current one, order by order.
				EventDelegate.Execute(UIManager.Instance.CurrentView.Find<UIButton>("Fielder/Auto").onClick);
				Assert.True(start.RunUntil(() => UIManager.Instance.FindPopup<AutoLineupPlayersPopup>() != null));
				var rows = (System.Collections.IList)UIManager.Instance.FindPopup<AutoLineupPlayersPopup>().Find<DataHolder>("Batter/List/Scroll/Data").Data;
				Assert.True(rows != null, string.Join("\n", start.Exceptions));
				Assert.Equal(11, rows.Count);

				// Its OK, the team power's OK and the skill change's OK register the server's auto lineup (C: player 11).
				IntroPlayer.Taps.AddRange(new[] { "--tap AutoLineupPlayersPopup.OnClickOK", "--tap AutoLineupPopup.OnClickOK", "--tap LineupSkillChangePopup.OnClickOK" });
				Assert.True(start.RunUntil(() => Slot((LineupView)UIManager.Instance.CurrentView, "C").playerId == 11), string.Join("\n", start.Exceptions));
				Assert.Equal(11, CommonData.lineup.lineupPlayers.Find(lp => lp.lineupOrder == LineupOrder.BATTER_1).playerId);
				Assert.Empty(start.Exceptions);
			}
		}

		[Fact]
		public void TheEventLineupShowsTheServersEventOrder()
		{
			using (var start = new ProgramStart()) {
				Assert.True(start.RunUntil(() => UIManager.Instance != null && UIManager.Instance.CurrentView is LobbyView && UIManager.Instance.CurrentView.IsActive));
				UIManager.Instance.Footer<HRBall.Layer.LobbyButtons>().EnableEventLineup = true; // nothing in the code sets it
				IntroPlayer.Taps.AddRange(new[] { "--tap LobbyButtons.OnClickLineup", "--tap SelectLineupPopup/EventOrder" });
				Assert.True(start.RunUntil(() => UIManager.Instance.CurrentView is LineupView && CommonData.lineup != null && CommonData.lineup.lineupType == LineupType.EVENT), string.Join("\n", start.Exceptions));
				var view = (LineupView)UIManager.Instance.CurrentView;
				Assert.Equal(LineupType.EVENT, view.LineupType);
				Assert.Equal(CommonData.lineup.lineupPlayers.Find(lp => lp.lineupPosition == LineupPosition.C).playerId, Slot(view, "C").playerId);
				Assert.Empty(start.Exceptions);
			}
		}

		static LineupPlayer Slot(LineupView view, string slot)
		{
			return (LineupPlayer)view.Find<DataHolder>("Fielder/Players/" + slot + "/Player").Data;
		}

		/// <summary>A handler that a prefab's binding (a slot, a popup's named button) would call.</summary>
		internal static void Call(object target, string method, params object[] args)
		{
			for (var type = target.GetType(); type != null; type = type.BaseType) {
				var m = type.GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
				if (m != null) { m.Invoke(target, args); return; }
			}
		}
	}
}
