using UnityEngine;
using System.Collections;
using Valvador.UI;
using Valvador.NGUI;
using HRBall.DataModel;
using HRBall.Common;
using Valvador.Http;

namespace HRBall.Popup
{
	/// <summary>
	/// ストア年齢制限ポップアップです.
	/// </summary>
	public class GoodsShopAgeLimitPopup : NGUIPopup
	{
		private string title;

		// コンストラクタ.
		public GoodsShopAgeLimitPopup()
		{
		}

		/// <summary>
		/// ポップアップを表示
		/// </summary>
		public PopupState Open()
		{
			// Title is kept so each age confirmation dialog shown later reuses it.
			this.title = Localization.Get("currencyShop_ageConfirm_title01");
			return ShowPopup();
		}

		/// <summary>
		/// 初回表示時に呼ばれます.
		/// </summary>
		protected override void OnFirstShow()
		{
			// Handlers are added on first show only, so reopening the popup does not register
			// duplicate click handlers.
			EventDelegate.Add(Find<UIButton>("Age18").onClick, OnClickAge18);
			EventDelegate.Add(Find<UIButton>("Age19").onClick, OnClickAge19);
			EventDelegate.Add(Find<UIButton>("Age20").onClick, OnClickAge20);
		}

		/// <summary>
		/// 18歳になったらを押したら呼ばれます.
		/// </summary>
		private void OnClickAge18()
		{
			PopupState popup = UIManager.Instance.Popup<GoodsMessagePopup>().
				Open(title, Localization.Get("currencyShop_ageConfirm_minor01"), GoodsMessagePopup.MessagePopupSoundType.DEFAULT, false);
			// The rating is posted only after the player confirms with OK; closing the
			// confirmation any other way sends nothing.
			popup.OnOK = p =>
			{
				// The "18" button maps to rating G, not to an 18-specific value.
				StartCoroutine(PostPurchaseRated(PurchaseRated.G));
			};
		}

		/// <summary>
		/// 19歳になったらを押したら呼ばれます
		/// </summary>
		private void OnClickAge19()
		{
			PopupState popup = UIManager.Instance.Popup<GoodsMessagePopup>().
				Open(title, Localization.Get("currencyShop_ageConfirm_minor02"), GoodsMessagePopup.MessagePopupSoundType.DEFAULT, false);
			popup.OnOK = p =>
			{
				StartCoroutine(PostPurchaseRated(PurchaseRated.R19));
			};
		}

		/// <summary>
		/// 20歳になったらを押したら呼ばれます
		/// </summary>
		private void OnClickAge20()
		{
			PopupState popup = UIManager.Instance.Popup<GoodsMessagePopup>().
				Open(title, Localization.Get("currencyShop_ageConfirm_adult01"), GoodsMessagePopup.MessagePopupSoundType.DEFAULT, false);
			popup.OnOK = p =>
			{
				StartCoroutine(PostPurchaseRated(PurchaseRated.R20));
			};
		}

		/// <summary>
		/// 課金レートをサーバーに送ります.
		/// </summary>
		/// <param name="purchaseRated">Purchase rated.</param>
		private IEnumerator PostPurchaseRated(PurchaseRated purchaseRated)
		{
			// Each age button shares this request; only the rating value differs (G, R19 or R20). Once it is
			// posted the popup closes with OK, on which the shop that opened it goes on.
			try
			{
				yield return StartCoroutine(HttpApi.Send<HttpRequest>(HttpApi.Call("PostPurchase", "purchaseRated", purchaseRated), r => OnResult(PopupResults.OK), HRBallUIManager.HandleHttpError));
			}
			finally
			{
				// Runs in the finally block so the loading state is cleared whether the
				// request succeeds or fails.
				Loading = false;
			}
		}
	}
}
