using System.Collections.Generic;
using HRBall.DataModel;
using HRBall.Host;
using HRBall.Popup;
using HRBall.View;
using Valvador.Data;
using Valvador.NGUI;
using Valvador.UI;
using Xunit;

namespace HRBall.Tests
{
	/// <summary>
	/// Trade from the lobby through the game-server stand-in: the shop lists the trades (a listing shows the players it
	/// wishes for, a taken one of the user's the players wished), taking back a closed listing,
	/// registering and unregistering change the user's listings, a wish and a scout take a listing off the shop and add a record.
	/// </summary>
	[Collection ("PlayerLoop")]
	public class TradeRegisterTests
	{
		/// <summary>
		/// The program from its start to the lobby, with the player origins loaded as a first login loads them (a
		/// later sign-in in the same process takes them from the bundle, which holds none), then the taps.
		/// </summary>
		internal static ProgramStart StartWithOrigins (params string[] taps)
		{
			var start = new ProgramStart ();
			Assert.True (start.RunUntil (() => IntroPlayer.LobbyReached && UIManager.Instance.CurrentView.IsActive));
			DataSource.Instance.HttpGet (false, "/playerOrigins");
			Assert.True (start.RunUntil (() => CommonData.playerOrigins.Count > 0));
			IntroPlayer.Taps.AddRange (taps);
			return start;
		}

		[Fact]
		public void TheTradeListsFollowRegisterUnregisterAndWish ()
		{
			using (var start = StartWithOrigins ("--tap LobbyButtons.OnClickTrade")) {
				TradeView view = null;
				System.Func<string, bool> shows = path => view.Find (path).activeSelf;
				System.Action<UnityEngine.Component, string> tap = (on, path) => EventDelegate.Execute (UIUtils.Find<UIButton> (on, path).onClick);
				System.Func<int> shopCount = () => (view.Find<DataHolder> ("Shop/Scroll/Data").Data as List<Trade>).Count;
				Assert.True (start.RunUntil (() => (view = UIManager.Instance.CurrentView as TradeView) != null && view.Find<DataHolder> ("Shop/Scroll/Data").Data != null));
				Assert.Equal (2, shopCount ());
				EventDelegate.Execute (view.Find<DataScrollPanel> ("Shop/Scroll/Data").GetChild (0).GetComponent<UIButton> ().onClick);
				Assert.True (start.RunUntil (() => UIManager.Instance.FindPopup<TradePlayerWantCardListPopup> ()?.IsActive == true));
				Assert.Equal (2, (UIManager.Instance.FindPopup<TradePlayerWantCardListPopup> ().Find<DataHolder> ("WantList/Scroll/Data").Data as List<Player>).Count);
				UIManager.Instance.FindPopup<TradePlayerWantCardListPopup> ().Close ();

				tap (view, "TabButtons/Register");
				Assert.True (start.RunUntil (() => view.Find<DataHolder> ("Register/RegisterItem_1").Data != null && shows ("Register/RegisterItem_2/EnableState/ReturnCloseBtn")));
				Assert.True (start.RunUntil (() => !view.Loading)); // the list's refresh stops the load that got it; its finally still runs
				tap (view, "Register/RegisterItem_2/EnableState/ReturnCloseBtn");
				Assert.True (start.RunUntil (() => UIManager.Instance.FindPopup<TradeClosePopup> ()?.IsActive == true));
				Assert.True (UIManager.Instance.FindPopup<TradeClosePopup> ().Find ("Closed").activeSelf);
				UIManager.Instance.FindPopup<TradeClosePopup> ().Close ();
				tap (view, "TabButtons/Register");
				Assert.True (start.RunUntil (() => shows ("Register/RegisterItem_2/EmptySate")));
				tap (view, "Register/RegisterItem_1/EnableState/GetBtn");
				Assert.True (start.RunUntil (() => UIManager.Instance.FindPopup<TradeClosePopup> ()?.IsActive == true));
				Assert.Single (UIManager.Instance.FindPopup<TradeClosePopup> ().Find<DataHolder> ("WishPlayerList/Scroll/Data").Data as List<Player>);
				UIManager.Instance.FindPopup<TradeClosePopup> ().Close ();
				UIManager.Instance.Popup<TradeRegisterPopup> ().Open (new Trade { sellerReleasePlayerId = 5, sellerReleasePlayerOriginId = 105, wishPlayerOriginIds = new long[] { 112 } }, TradeRegisterPopupType.Register);
				tap (UIManager.Instance.FindPopup<TradeRegisterPopup> (), "RegisterBtn");
				Assert.True (start.RunUntil (() => !UIManager.Instance.FindPopup<TradeRegisterPopup> ().IsActive));
				tap (view, "TabButtons/Register");
				Assert.True (start.RunUntil (() => shows ("Register/RegisterItem_2/EnableState")));

				tap (view, "Register/RegisterItem_0/EnableState/UnRegisterBtn");
				tap (UIManager.Instance.FindPopup<TradeRegisterPopup> (), "UnRegisterBtn");
				Assert.True (start.RunUntil (() => !UIManager.Instance.FindPopup<TradeRegisterPopup> ().IsActive));
				tap (view, "TabButtons/Register");
				Assert.True (start.RunUntil (() => shows ("Register/RegisterItem_2/EmptySate")));

				tap (view, "TabButtons/Shop");
				Assert.True (start.RunUntil (() => shopCount () == 2));
				var listing = (view.Find<DataHolder> ("Shop/Scroll/Data").Data as List<Trade>)[0];
				UIManager.Instance.Popup<TradeConfirmPopup> ().Open (TradeConfirmPopupType.Trade, listing, CommonData.players[2], CommonData.players[3]);
				tap (UIManager.Instance.FindPopup<TradeConfirmPopup> (), "BuyBtn");
				// The confirm popup is shown again once its hide has run: HRBallUIManager keeps one hiding popup's name, which
				// the loading popup's own hide (the shop list's reload) clears, so a popup shown again during its hide is hidden
				// when the hide ends, and the scout's request with it.
				Assert.True (start.RunUntil (() => shopCount () == 1 && !UIManager.Instance.FindPopup<TradeConfirmPopup> ().IsActive));
				// The reload draws the other listing (1:30 left) in the first item: its time label counts that one down alone.
				var limitTime = view.Find<DataScrollPanel> ("Shop/Scroll/Data").GetChild (0).Find<UILabel> ("Frame/LimitTime");
				var shown = new List<string> ();
				for (int frame = 0; frame < 120; frame++) {
					UnityEngine.PlayerLoop.Step ();
					shown.Add (limitTime.text);
				}
				Assert.All (shown, text => Assert.Matches ("^01:[23]", text));
				listing = (view.Find<DataHolder> ("Shop/Scroll/Data").Data as List<Trade>)[0];
				UIManager.Instance.Popup<TradeConfirmPopup> ().Open (TradeConfirmPopupType.Scout, listing, CommonData.players[4], CommonData.players[3]);
				tap (UIManager.Instance.FindPopup<TradeConfirmPopup> (), "ScoutBtn");
				Assert.True (start.RunUntil (() => !UIManager.Instance.FindPopup<TradeConfirmPopup> ().IsActive));
				tap (view, "TabButtons/Shop");
				Assert.True (start.RunUntil (() => shopCount () == 0));
				tap (view, "TabButtons/Record");
				Assert.True (start.RunUntil (() => view.Find<DataHolder> ("Record").Data is List<TradeRecord> records && records.Count == 4));
				Assert.Empty (start.Exceptions);
				Assert.Equal ("2", view.Find<UILabel> ("Record/T_Ticket/Count").text);
			}
		}
	}
}
