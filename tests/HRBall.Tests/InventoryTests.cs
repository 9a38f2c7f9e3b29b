using HRBall.Components;
using HRBall.Host;
using HRBall.View;
using Valvador.UI;
using Xunit;
using HRBall.Popup;

namespace HRBall.Tests
{
	/// <summary>
	/// Players and inventory from the program's start: InventoryView lists the server's players; selling three removes them and adds the gold the reply gives; a selected player is locked.
	/// </summary>
	[Collection("PlayerLoop")]
	public class InventoryTests
	{
		[Fact]
		public void TheInventoryListsSellsAndLocksTheServersPlayers()
		{
			using (var start = new ProgramStart("--tap LobbyButtons.OnClickInventory")) {
				Assert.True(start.RunUntil(() => UIManager.Instance.CurrentView is InventoryView), string.Join("\n", start.Exceptions));
				var view = (InventoryView)UIManager.Instance.CurrentView;
				var list = view.Find<PlayerCardList>("inventoryList");
				Assert.Equal(23, list.Players.Count);
				int gold = CommonData.user.gold;

				// The three players out of the lineup, tapped on their cards, are sold.
				list.SelectPlayer(21);
				list.SelectPlayer(22);
				list.SelectPlayer(23);
				// The release button, then the popup's confirm, are queued as taps; the wait ends
				// once the three sold players are gone and 20 remain.
				IntroPlayer.Taps.Add("--tap InventoryView.OnClickReleaseBtn");
				IntroPlayer.Taps.Add("--tap InventoryPlayerPopup.OnClickRelease");
				Assert.True(start.RunUntil(() => CommonData.players.Count == 20), string.Join("\n", start.Exceptions));
				// Each sold player adds 150 gold, so three sales raise the gold by 450.
				Assert.Equal(gold + 3 * 150, CommonData.user.gold);
				Assert.Equal(20, list.Players.Count);

				list.SelectPlayer(2);
				IntroPlayer.Taps.Add("--tap InventoryView.OnClickLockBtn");
				IntroPlayer.Taps.Add("--tap InventoryPlayerPopup.OnClickLock");
				Assert.True(start.RunUntil(() => CommonData.FindPlayer(2).locked), string.Join("\n", start.Exceptions));
				Assert.Empty(start.Exceptions);
			}
		}

		[Fact]
		public void TheBigCardsLockShowsThePlayerAsTheServerLockedIt()
		{
			using (var start = new ProgramStart("--tap LobbyButtons.OnClickInventory")) {
				Assert.True(start.RunUntil(() => UIManager.Instance.CurrentView is InventoryView), string.Join("\n", start.Exceptions));
				// The popup is opened directly for player 3; its lock button is then tapped by
				// path, and the result popup must list only that player, locked, over the still
				// current inventory view.
				UIManager.Instance.Popup<PlayerBigCardPopup>().Open(CommonData.FindPlayer(3)); // the card's long press
				IntroPlayer.Taps.Add("--tap PlayerBigCardPopup/Frame/LockBtn");
				Assert.True(start.RunUntil(() => UIManager.Instance.FindPopup<InventoryPlayerResultPopup>() != null), string.Join("\n", start.Exceptions));
				var shown = UIManager.Instance.FindPopup<InventoryPlayerResultPopup>().Find<PlayerCardList>("resultList").Players;
				Assert.True(shown.Count == 1 && shown[0].id == 3 && shown[0].locked);
				Assert.True(UIManager.Instance.CurrentView is InventoryView);
				Assert.Empty(start.Exceptions);
			}
		}
	}
}
