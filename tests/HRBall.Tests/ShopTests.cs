using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using HRBall.DataModel;
using HRBall.Layer;
using HRBall.Popup;
using HRBall.View;
using Valvador.Data;
using Valvador.NGUI;
using Valvador.UI;
using Xunit;
using static HRBall.Tests.ProgramStart;

namespace HRBall.Tests
{
	/// <summary>
	/// Shops from the lobby through the game-server stand-in: the item shop lists its products and one bought with
	/// diamonds changes the header; a ball purchase with diamonds shows in the header; the ranking-coin and scenario-point shops sell for their points; the
	/// diamond shop asks the age first, lists, and a money purchase ends unpaid with the store's popup.
	/// </summary>
	[Collection ("PlayerLoop")]
	public class ShopTests
	{
		/// <summary>What a popup's OK button does (NGUIPopup wires a button named "OK" to it).</summary>
		internal static void Ok (UIPopup popup)
		{
			typeof (UIPopup).GetMethod ("OnResult", BindingFlags.NonPublic | BindingFlags.Instance).Invoke (popup, new object[] { PopupResults.OK });
		}

		[Fact]
		public void ShopsListTheirProductsAndADiamondPurchaseShowsInTheHeader ()
		{
			using (var start = new ProgramStart ("--tap HRBallUIManager.MoveLinkTarget:ITEM_SHOP")) {
				Assert.True (start.RunUntil (() => UIManager.Instance.CurrentView is ItemShopView));
				var view = UIManager.Instance.CurrentView;
				EventDelegate.Execute (view.Find<UIButton> ("Menu/ItemShop").onClick);
				Assert.True (start.RunUntil (() => Shown<ItemShopPopup> () != null));
				var items = Shown<ItemShopPopup> ().Find<DataScrollPanel> ("List/Scroll/Data");
				Assert.Equal (2, (items.GetComponent<DataHolder> ().Data as List<Product>).Count);
				EventDelegate.Execute (items.GetChild (0).Find<UIButton> ("BuyBtn").onClick);
				Ok (Shown<GoodsMessagePopup> ());
				Assert.True (start.RunUntil (() => CommonData.user.diamond == 170));
				Assert.Equal (60, CommonData.user.maxPlayerLocker);
				Assert.True (start.RunUntil (() => UIManager.Instance.Header<CommonHeader> ().Find<UILabel> ("Diamond/Value").text == "170"));
				Shown<ItemShopPopup> ().Close ();

				EventDelegate.Execute (view.Find<UIButton> ("Menu/BallShop").onClick);
				Assert.True (start.RunUntil (() => Shown<GoodsShopBallPopup> () != null));
				Assert.Equal (2, (Shown<GoodsShopBallPopup> ().Find<DataHolder> ("List/Scroll/Data").Data as List<Product>).Count);
				EventDelegate.Execute (Shown<GoodsShopBallPopup> ().Find<DataScrollPanel> ("List/Scroll/Data").GetChild (0).Find<UIButton> ("BuyBtn").onClick);
				Ok (Shown<GoodsMessagePopup> ());
				Assert.True (start.RunUntil (() => UIManager.Instance.Header<CommonHeader> ().Find<UILabel> ("Diamond/Value").text == "160"));
				Assert.Equal ("10", Shown<GoodsShopBallPopup> ().Find<UILabel> ("Bar/Ball").text);
				Shown<GoodsShopBallPopup> ().Close ();

				RankingCoinShopPopup.Open ();
				Assert.True (start.RunUntil (() => Shown<RankingCoinShopPopup> () != null));
				Assert.Equal (2, (Shown<RankingCoinShopPopup> ().Find<DataHolder> ("ShopList/ScrollView/Data").Data as List<RankingCoinMarket>).Count);
				var coins = (Shown<RankingCoinShopPopup> ().Find<DataHolder> ("ShopList/ScrollView/Data").Data as List<RankingCoinMarket>)[0];
				Buy (Shown<RankingCoinShopPopup> ());
				Ok (Shown<MessagePopup> ());
				Assert.True (start.RunUntil (() => coins.purchaseCount == 1 && Shown<RankingCoinShopPopup> ().Find<UILabel> ("Frame/Coin").text != ""));
				Assert.Equal ((coins.limitCount - 1) + "/" + coins.limitCount, Row (Shown<RankingCoinShopPopup> ()).Find<UILabel> ("Amount").text);
				Shown<RankingCoinShopPopup> ().Close ();
				UIManager.Instance.Popup<ScenarioPointShopPopup> ().Open ();
				Assert.True (start.RunUntil (() => Shown<ScenarioPointShopPopup> () != null));
				Assert.Equal (2, (Shown<ScenarioPointShopPopup> ().Find<DataHolder> ("ShopList/ScrollView/Data").Data as List<ScenarioPointMarket>).Count);
				Buy (Shown<ScenarioPointShopPopup> ());
				Ok (Shown<ScenarioPointShopBuyPopup> ());
				Assert.True (start.RunUntil (() => Row (Shown<ScenarioPointShopPopup> ()).Find<UILabel> ("Amount").text == "4[00D2FF]/5"));
				// The reply's points, less the price, show at once.
				Assert.Equal ("400", Shown<ScenarioPointShopPopup> ().Find<UILabel> ("Frame/Coin").text);
				Shown<ScenarioPointShopPopup> ().Close ();

				// The diamond shop asks the age first; the store stand-in answers a money purchase unpaid, and the
				// store's failure popup shows; nothing is granted.
				EventDelegate.Execute (view.Find<UIButton> ("Menu/DiamondShop").onClick);
				Assert.True (start.RunUntil (() => Shown<GoodsShopAgeLimitPopup> () != null));
				EventDelegate.Execute (Shown<GoodsShopAgeLimitPopup> ().Find<UIButton> ("Age20").onClick);
				Ok (Shown<GoodsMessagePopup> ());
				Assert.True (start.RunUntil (() => Shown<GoodsShopDiamondPopup> () != null && Shown<GoodsShopDiamondPopup> ().Find<DataHolder> ("List/Scroll/Data").Data != null));
				Assert.Equal (PurchaseRated.R20, CommonData.user.purchaseRated);
				Assert.Equal (2, (Shown<GoodsShopDiamondPopup> ().Find<DataHolder> ("List/Scroll/Data").Data as List<Product>).Count);
				Buy (Shown<GoodsShopDiamondPopup> ());
				Assert.True (start.RunUntil (() => Shown<MessagePopup> () != null));
				Assert.Contains (Localization.Get ("currencyShop_buyError_text01"), Shown<MessagePopup> ().GetComponentsInChildren<UILabel> (true).Select (l => l.text));
				Assert.Equal (160, CommonData.user.diamond);
				Assert.Empty (start.Exceptions);
			}
		}

		static UnityEngine.GameObject Row (UIPopup popup)
		{
			return popup.Find<DataScrollPanel> ("ShopList/ScrollView/Data").GetChild (0);
		}

		/// <summary>The first row's buy button, as the list forwards it (DataEventSource).</summary>
		static void Buy (UIPopup popup)
		{
			var list = popup.Find<DataScrollPanel> (popup is GoodsShopDiamondPopup ? "List/Scroll/Data" : "ShopList/ScrollView/Data");
			var row = list.GetChild (0);
			row.GetComponent<DataEventSource> ().OnEvent[0].FireOnForwardEvent (row.GetComponent<DataHolder> (), row);
		}
	}
}
