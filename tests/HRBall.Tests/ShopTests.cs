using System.Collections.Generic;
using System.Reflection;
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
	/// Shops from the lobby through the game-server stand-in: the item shop lists its products and one bought with
	/// diamonds changes the header; the ball, ranking-coin and scenario-point shops list their goods; the diamond shop asks the
	/// age first, then lists.
	/// </summary>
	[Collection ("PlayerLoop")]
	public class ShopTests
	{
		/// <summary>What a popup's OK button does (NGUIPopup wires a button named "OK" to it).</summary>
		internal static void Ok (UIPopup popup)
		{
			typeof (UIPopup).GetMethod ("OnResult", BindingFlags.NonPublic | BindingFlags.Instance).Invoke (popup, new object[] { PopupResults.OK });
		}

		static T Shown<T> () where T : UIPopup
		{
			var popup = UIManager.Instance.FindPopup<T> ();
			return popup != null && popup.IsActive ? popup : null;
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
				Shown<GoodsShopBallPopup> ().Close ();

				RankingCoinShopPopup.Open ();
				Assert.True (start.RunUntil (() => Shown<RankingCoinShopPopup> () != null));
				Assert.Equal (2, (Shown<RankingCoinShopPopup> ().Find<DataHolder> ("ShopList/ScrollView/Data").Data as List<RankingCoinMarket>).Count);
				Shown<RankingCoinShopPopup> ().Close ();
				UIManager.Instance.Popup<ScenarioPointShopPopup> ().Open ();
				Assert.True (start.RunUntil (() => Shown<ScenarioPointShopPopup> () != null));
				Assert.Equal (2, (Shown<ScenarioPointShopPopup> ().Find<DataHolder> ("ShopList/ScrollView/Data").Data as List<ScenarioPointMarket>).Count);
				Shown<ScenarioPointShopPopup> ().Close ();
				Assert.Empty (start.Exceptions);

				// The store's retry check after the list (AOSStoreBinding) calls the Android activity, which a desktop
				// player does not have: the list shows, then that call throws.
				EventDelegate.Execute (view.Find<UIButton> ("Menu/DiamondShop").onClick);
				Assert.True (start.RunUntil (() => Shown<GoodsShopAgeLimitPopup> () != null));
				EventDelegate.Execute (Shown<GoodsShopAgeLimitPopup> ().Find<UIButton> ("Age20").onClick);
				Ok (Shown<GoodsMessagePopup> ());
				Assert.True (start.RunUntil (() => Shown<GoodsShopDiamondPopup> () != null && Shown<GoodsShopDiamondPopup> ().Find<DataHolder> ("List/Scroll/Data").Data != null));
				Assert.Equal (PurchaseRated.R20, CommonData.user.purchaseRated);
				Assert.Equal (2, (Shown<GoodsShopDiamondPopup> ().Find<DataHolder> ("List/Scroll/Data").Data as List<Product>).Count);
			}
		}
	}
}
