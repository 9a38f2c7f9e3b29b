/*
 * Tests moving players out of the locker in two ways. The first runs the program from its start,
 * queues taps through inventory and locker, moves player 31 out, and waits for the inventory count
 * and the locker badge. The second builds LockerToInventoryPopup alone under a new UIManager, with
 * 30 players and a limit of 50, and gives it the count labels it writes to.
 */
using System.Collections.Generic;
using HRBall.Components;
using HRBall.DataModel;
using HRBall.Host;
using HRBall.View;
using HRBall.Popup;
using UnityEngine;
using Valvador.UI;
using Xunit;

namespace HRBall.Tests
{
	/// <summary>Moving players out of the locker: the popup counts the inventory before and after against the limit.</summary>
	[Collection("PlayerLoop")]
	public class LockerTests
	{
		/// <summary>
		/// Builds a fresh chain of GameObjects, one per path segment, under the parent and puts the
		/// label on the last one. It never looks for an existing child, so each call needs a path
		/// of its own.
		/// </summary>
		static UILabel Label(Component parent, string path)
		{
			Transform at = parent.transform;
			foreach (string name in path.Split('/'))
			{
				var go = new GameObject(name);
				go.transform.parent = at;
				at = go.transform;
			}
			return at.gameObject.AddComponent<UILabel>();
		}

		[Fact]
		public void PlayersMovedOutOfTheLockerJoinTheInventory()
		{
			using (var start = new ProgramStart("--tap LobbyButtons.OnClickInventory", "--tap InventoryButtons.OnClickLockerBtn")) {
				Assert.True(start.RunUntil(() => UIManager.Instance.CurrentView is InventoryLockerView), string.Join("\n", start.Exceptions));
				var list = UIManager.Instance.CurrentView.Find<PlayerCardList>("inventoryList");
				// The locker holds two players when it opens.
				Assert.Equal(2, list.Players.Count);
				list.SelectPlayer(list.Players.Find(p => p.id == 31)); // the tap on its card
				IntroPlayer.Taps.AddRange(new[] { "--tap InventoryLockerView/GetBtn", "--tap InventoryLockerPopup.OnClickOK" });
				Assert.True(start.RunUntil(() => CommonData.players.Count == 24), string.Join("\n", start.Exceptions));

				// The result's OK hides the locker view; the inventory again: 24 players, one in the locker.
				IntroPlayer.Taps.AddRange(new[] { "--tap MessagePopup.OnClickOK", "--tap HRBallUIManager.MoveLinkTarget:LOCKER" });
				// The badge reads 1 because one of the two locker players is still there.
				Assert.True(start.RunUntil(() => UIManager.Instance.CurrentView is InventoryView && Object.FindObjectOfType<HRBall.Layer.InventoryButtons>().Find<UILabel>("LockerBtn/Badge/Label").text == "1"), string.Join("\n", start.Exceptions));
				Assert.Equal(24, UIManager.Instance.CurrentView.Find<PlayerCardList>("inventoryList").Players.Count);
				Assert.Empty(start.Exceptions);
			}
		}

		[Fact]
		public void LockerToInventoryShowsTheCountsBeforeAndAfterTheMove()
		{
			// Clears what earlier tests left in the player loop before a new UIManager is made.
			PlayerLoop.Reset();
			PlayerPrefs.SetString("SoundState", "false");
			new GameObject("UI Root").AddComponent<UIManager>();
			CommonData.user = new User { maxPlayerLocker = 50 };
			CommonData.players = new List<Player>();
			for (int i = 1; i <= 30; i++) CommonData.players.Add(new Player { id = i });

			var popup = UIManager.Instance.PopupAdd<LockerToInventoryPopup>();
			// The popup's depth handling needs a UIPanel, so one is added when the popup has none.
			if (popup.GetComponent<UIPanel>() == null) popup.gameObject.AddComponent<UIPanel>();
			UILabel before = Label(popup, "Before/Count"), after = Label(popup, "After/Count");
			// The popup counts the 30 players as already holding the 5 moved ones. Before is
			// therefore 30 - 5 = 25, after is 30, each shown against maxPlayerLocker 50.
			popup.Open(5);

			Assert.Equal("25[00AEFFFF]/50", before.text);
			Assert.Equal("30[00AEFFFF]/50", after.text);
		}
	}
}
