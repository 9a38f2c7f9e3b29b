using System.Collections.Generic;
using HRBall.DataModel;
using HRBall.Layer;
using HRBall.Popup;
using HRBall.View;
using Valvador.Data;
using Valvador.NGUI;
using Valvador.UI;
using Xunit;

namespace HRBall.Tests
{
	/// <summary>
	/// Gacha from the lobby through the game-server stand-in: the view lists the campaigns and the footer the tickets, a
	/// draw spends the price and opens the drawn cards, which join the players; a draw the diamonds don't cover says so; the chance list and
	/// the point rewards list; a "BIG" ticket pack reveals each card on its own and the footer shows the tickets left.
	/// </summary>
	[Collection ("PlayerLoop")]
	public class GachaButtonsTests
	{
		[Fact]
		public void ADrawSpendsTheGoldAndShowsTheCardsAndTooFewDiamondsSaySo ()
		{
			using (var start = TradeRegisterTests.StartWithOrigins ("--tap CommonButtons.OnClickGacha")) {
				GachaView view = null;
				Assert.True (start.RunUntil (() => (view = UIManager.Instance.CurrentView as GachaView) != null && view.Find<DataHolder> ("Gacha/Scroll/Data").Data != null));
				Assert.Equal (2, (view.Find<DataHolder> ("Gacha/Scroll/Data").Data as List<Campaign>).Count);
				Assert.Equal ("3", UIManager.Instance.Footer<GachaButtons> ().Find<UILabel> ("TicketGachaBtn/CountNotice/Label").text);

				var items = view.Find<DataScrollPanel> ("Gacha/Scroll/Data");
				EventDelegate.Execute (items.GetChild (0).Find<UIButton> ("ChanceBtn").onClick);
				Assert.True (start.RunUntil (() => UIManager.Instance.FindPopup<GachaPlayerListPopup> ()?.Find<DataHolder> ("PlayList/Scroll/Data").Data is List<CampaignPlayerChance> chances && chances.Count == 2));
				UIManager.Instance.FindPopup<GachaPlayerListPopup> ().Close ();
				EventDelegate.Execute (items.GetChild (0).Find<UIButton> ("PointBtn").onClick);
				Assert.True (start.RunUntil (() => UIManager.Instance.FindPopup<GachaPointRewardPopup> ()?.Find<DataHolder> ("RewordList/Scroll/Data").Data is List<CampaignBonusRewardItem> rewards && rewards.Count == 2));
				UIManager.Instance.FindPopup<GachaPointRewardPopup> ().Close ();
				EventDelegate.Execute (items.GetChild (0).Find<UIButton> ("OnceBtn").onClick);
				var buy = UIManager.Instance.FindPopup<GachaBuyPopup> ();
				int before = CommonData.players.Count;
				EventDelegate.Execute (buy.Find<UIButton> ("Normal/BuyBtn").onClick);
				Assert.True (start.RunUntil (() => CommonData.players.Count == before + 1 && buy.state.OnClose != null));
				buy.Close ();
				Assert.True (start.RunUntil (() => UIManager.Instance.FindPopup<CardOpenPopup> () != null && UIManager.Instance.FindPopup<CardOpenPopup> ().IsActive));
				Assert.Equal (700, CommonData.user.gold);
				Assert.Equal (110, CommonData.players[before].playerOriginId);

				UIManager.Instance.FindPopup<CardOpenPopup> ().Close ();
				EventDelegate.Execute (items.GetChild (1).Find<UIButton> ("OnceBtn").onClick);
				Assert.Equal (Localization.Get ("gacha_buyPopup_title02"), buy.Find<UILabel> ("Normal/Info/Title").text);
				buy.Close ();

				// A ticket draw (a "BIG" pack) from the footer's ticket page.
				UIManager.Instance.Footer<GachaButtons> ().OnClickTicketGacha ();
				Assert.True (start.RunUntil (() => view.Find ("TicketGacha").activeSelf && view.Find<DataScrollPanel> ("TicketGacha/Scroll/Data").GetChild (0) != null));
				EventDelegate.Execute (view.Find<DataScrollPanel> ("TicketGacha/Scroll/Data").GetChild (0).Find<UIButton> ("OnceBtn").onClick);
				EventDelegate.Execute (buy.Find<UIButton> ("Normal/BuyBtn").onClick);
				Assert.True (start.RunUntil (() => CommonData.players.Count == before + 2 && buy.state.OnClose != null));
				buy.Close ();
				var cards = UIManager.Instance.FindPopup<CardOpenPopup> ();
				Assert.True (start.RunUntil (() => cards.IsActive));
				Assert.Equal ("2", UIManager.Instance.Footer<GachaButtons> ().Find<UILabel> ("TicketGachaBtn/CountNotice/Label").text);

				// A "BIG" pack's two cards are revealed one after the other.
				cards.Close ();
				Assert.True (start.RunUntil (() => !buy.gameObject.activeSelf)); // its hiding ends before it shows again
				EventDelegate.Execute (view.Find<DataScrollPanel> ("TicketGacha/Scroll/Data").GetChild (0).Find<UIButton> ("MultiBtn").onClick);
				EventDelegate.Execute (buy.Find<UIButton> ("Normal/BuyBtn").onClick);
				Assert.True (start.RunUntil (() => CommonData.players.Count == before + 4 && buy.state.OnClose != null));
				buy.Close ();
				Assert.True (start.RunUntil (() => cards.IsActive));
				cards.Close ();
				Assert.True (start.RunUntil (() => cards.IsActive));
				Assert.False (UIManager.Instance.Footer<GachaButtons> ().Find ("TicketGachaBtn/CountNotice").activeSelf);
				Assert.True (start.Exceptions.Count == 0, string.Join ("\n", start.Exceptions));
			}
		}
	}
}
