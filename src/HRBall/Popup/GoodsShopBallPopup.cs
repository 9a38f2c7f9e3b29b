/*
 * Runs the ball shop: a static entry fetches the BALL_CHARGE_TICKET product group, then the
 * BALL_CHARGE group, and opens the popup only if the second group is not empty. The first group is
 * kept in ballList, and its first entry supplies the ball charge section's image and purchase id.
 * The second group fills the scrolling list, where each row buys with diamonds. Refresh redraws
 * the ball count, ticket count and charge button from CommonData.user.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Valvador.UI;
using Valvador.NGUI;
using Valvador.Data;
using Valvador.Http;
using Valvador.Resource;
using HRBall.DataModel;
using HRBall.Common;

namespace HRBall.Popup
{
	/// <summary>
	/// ボールストアのポップアップです.
	/// </summary>
	public class GoodsShopBallPopup : NGUIPopup
	{
		/// <summary>
		/// Holds the BALL_CHARGE_TICKET group; only its first entry is read, so it must hold at
		/// least one product.
		/// </summary>
		private List<Product> ballList;

		// コンストラクタ.
		public GoodsShopBallPopup()
		{
		}

		/// <summary>
		/// ショップを開きます.
		/// </summary>
		public static void Open()
		{
			UIManager.Instance.StartCoroutine(GetProductBall());
		}

		/// <summary>
		/// GetProductBallCharge passes the BALL_CHARGE group as ballChargeTicketList, which is
		/// shown in the scroll list, and the BALL_CHARGE_TICKET group as ballList.
		/// </summary>
		public PopupState Open(List<Product> ballChargeTicketList, List<Product> ballList)
		{
			this.ballList = ballList;

			ShowPopup();
			DrawBallCharge();

			Find<DataHolder>("List/Scroll/Data").Data = ballChargeTicketList;
			return state;
		}

		protected override void OnFirstShow()
		{
			Find<DataScrollPanel>("List/Scroll/Data").OnCreateItem = OnCreateBuyButton;
			Find<DataScrollPanel>("List/Scroll/Data").RenderItem = DrawBall;
			EventDelegate.Add(Find<UIButton>("BallCharge/BuyBtn").onClick, OnClickBuyBallCharge);
		}

		private void OnCreateBuyButton(GameObject go)
		{
			// The product is read from the row's DataHolder at click time rather than captured
			// here, so the button buys whatever product the row holds when pressed.
			EventDelegate.Add(go.Find<UIButton>("BuyBtn").onClick, () =>
				{
					OnClickGoods(go);
				});
		}

		private void DrawBallCharge()
		{
			Refresh();
			// The bundled item texture is tried first, and the small image URL is downloaded when
			// it is not found; DrawBall does the same for each row.
			Texture tex = ResourceLoader.Instance.LoadFrom<Texture>("item", ballList[0].imageSmallFileName);
			if (tex != null) {
				Find<UITexture>("BallCharge/Texture").mainTexture = tex;
			}
			else {
				Find<UITexture>("BallCharge/Texture").Load(ballList[0].item.resourceInfo.imageSmallUrl);
			}
		}

		private void DrawBall(GameObject go, object value)
		{
			Product product = value as Product;

			Texture tex = ResourceLoader.Instance.LoadFrom<Texture>("item", product.imageSmallFileName);
			if (tex != null) {
				go.Find<UITexture>("Icon/Texture").mainTexture = tex;
			}
			else {
				go.Find<UITexture>("Icon/Texture").Load(product.item.resourceInfo.imageSmallUrl);
			}
			go.Find<UILabel>("Title/Label").text = string.Format(Localization.Get("currencyShop_ball_text06"), product.originalAmount);
			go.Find<UILabel>("BuyBtn/Price").text = product.originalPrice.ToString();
			// With no bonus, e.g. amount 5 and bonus 0, text07 shows 5; with bonus 2, text13 shows
			// both 5 and 2.
			go.Find<UILabel>("Amount").text = product.bonusExtraItemAmount <= 0 ?
				string.Format(Localization.Get("currencyShop_ball_text07"), product.originalAmount) :
				string.Format(Localization.Get("currencyShop_ball_text13"), product.originalAmount, product.bonusExtraItemAmount);
		}

		private void OnClickGoods(GameObject go)
		{
			Product product = go.GetComponent<DataHolder>().Data as Product;
			// For example, 100 diamonds with a price of 100 leads to the confirmation, while 99
			// leads to the shortage popup, whose OK opens the diamond shop.
			if (CommonData.user.diamond >= product.originalPrice) {
				string title = string.Format(Localization.Get("itemshop_purchase_title01"));
				// The [00AEFFFF] and [-] pieces are NGUI color tags that wrap the price and the
				// item name inside the localized message.
				string message = string.Format(Localization.Get("itemshop_purchase_popup01"), product.originalPrice + CurrencyUtils.CurrencyToString(product.paymentType) + "[00AEFFFF]", "[-]" + product.item.resourceInfo.itemNameJp + "[00AEFFFF]");
				PopupState popup = UIManager.Instance.Popup<GoodsMessagePopup>().Open(title, message, GoodsMessagePopup.MessagePopupSoundType.CONFIRM, false);
				popup.OnOK = p =>
				{
					StartCoroutine(Purchase(product.id));
				};
			}
			else {
				string title = string.Format(Localization.Get("itemshop_purchase_title02"));
				string message = string.Format(Localization.Get("itemshop_purchase_popup02"));
				PopupState popup = UIManager.Instance.Popup<GoodsMessagePopup>().Open(title, message, GoodsMessagePopup.MessagePopupSoundType.NEGATIVE, false);
				popup.OnOK = p =>
				{
					UIManager.Instance.Popup<GoodsShopDiamondPopup>().Open();
				};
			}
		}

		private void OnClickBuyBallCharge()
		{
			string title = string.Format(Localization.Get("currencyShop_ball_confirm01"));
			string message = string.Format(Localization.Get("currencyShop_ball_confirm02"));
			PopupState popup = UIManager.Instance.Popup<GoodsMessagePopup>().Open(title, message, GoodsMessagePopup.MessagePopupSoundType.CONFIRM, false);
			popup.OnOK = p =>
			{
				StartCoroutine(PurchaseBallChargeTicket(ballList[0].id));
			};
		}

		private void Refresh()
		{
			if (CommonData.user != null) {
				// The charge button is usable only with at least one ticket and fewer than 30
				// balls; e.g. 1 ticket and 29 balls enables it, while 30 balls greys it out.
				bool isCanBuy = CommonData.user.ballChargeTicket > 0 && CommonData.user.ball < 30;
				Find<UILabel>("Bar/Ball").text = CommonData.user.ball.ToString();
				Find<UIButton>("BallCharge/BuyBtn").isEnabled = isCanBuy;
				Find<UILabel>("BallCharge/BuyBtn/Label").color = !isCanBuy ? new Color32(123, 123, 123, 255) : new Color32(255, 255, 255, 255);
				Find<UILabel>("BallCharge/BuyBtn/Label").effectColor = !isCanBuy ? new Color32(0, 0, 0, 255) : new Color32(0, 176, 255, 255);
				Find<UILabel>("BallCharge/Texture/Label").text = string.Format("({0})", string.Format(Localization.Get("currencyShop_ball_text10"), CommonData.user.ballChargeTicket));
			}
		}

		private void OnSyncUser()
		{
			Refresh();
		}

		// ボールチャージチケットの購入をおこないます.
		private IEnumerator PurchaseBallChargeTicket(long id)
		{
			try
			{
				yield return StartCoroutine(HttpApi.Send(HttpApi.Call("PostMyPageGoods", "id", id), (HttpRequest res) =>
					{
						OnSyncUser();
						// The before count is the current ticket count plus one, so a user now at
						// 2 tickets is shown 3 before and 2 after.
						UIManager.Instance.Popup<GoodsShopBallCompletePopup>().Open(CommonData.user.ballChargeTicket + 1);
						Refresh();
						SoundManager.Instance.PlaySoundByKey("SHOW_SHOP");
					}, HRBallUIManager.HandleHttpError));
			}
			finally
			{
				Loading = false;
			}
		}

		// 購入をおこないます.
		private IEnumerator Purchase(long id)
		{
			try
			{
				yield return StartCoroutine(HttpApi.Send(HttpApi.PostProducts(id), (HttpRequest res) =>
					{
						// The response pushes the user's change (its sync records) and replaces the list
						// data with its result, so rows redraw with the server's product state.
						Find<DataHolder>("List/Scroll/Data").Data = HttpApiUtils.GetResponse<List<Product>>(res);
						Refresh();
					}, HRBallUIManager.HandleHttpError));
			}
			finally
			{
				Loading = false;
			}
		}

		/// <summary>
		/// ボールショップデータ取得
		/// </summary>
		private static IEnumerator GetProductBall()
		{
			try
			{
				// The BALL_CHARGE fetch is started from this callback as its own coroutine and is
				// not awaited, so this finally may clear Loading before that fetch ends;
				// GetProductBallCharge clears it again.
				yield return UIManager.Instance.StartCoroutine(HttpApi.Send(HttpApi.GetProductGroup(ShopType.BALL_CHARGE_TICKET), (List<Product> balls) => {
					UIManager.Instance.StartCoroutine(GetProductBallCharge(balls));
				}, HRBallUIManager.HandleHttpError));
			}
			finally
			{
				UIManager.Instance.CurrentView.Loading = false;
			}
		}

		/// <summary>
		/// ボールチャージ取得
		/// </summary>
		private static IEnumerator GetProductBallCharge(List<Product> ballChargeTicketList)
		{
			try
			{
				yield return UIManager.Instance.StartCoroutine(HttpApi.Send(HttpApi.GetProductGroup(ShopType.BALL_CHARGE), (List<Product> res) =>
               	{
					// An empty BALL_CHARGE group opens no popup, and the finally still clears
					// Loading.
					if(res.Count > 0)
					{
						UIManager.Instance.CurrentView.Loading = false;
						UIManager.Instance.Popup<GoodsShopBallPopup>().Open(res, ballChargeTicketList);
					}
				}, HRBallUIManager.HandleHttpError));
			}
			finally
			{
				UIManager.Instance.CurrentView.Loading = false;
			}
		}
	}
}
