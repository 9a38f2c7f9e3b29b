/*
 * Shows the minor-usage popup, with title and limit texts picked by an age flag, and posts the
 * player's Yes or No answer to the server as a parental agreement.
 */
using UnityEngine;
using System.Collections;
using Valvador.UI;
using Valvador.NGUI;
using Valvador.Http;
using HRBall.Common;

namespace HRBall.Popup
{
	/// <summary>
	/// ストア 未成年利用ポップアップです.
	/// </summary>
	public class GoodsShopAgreePopup : NGUIPopup
	{
		// コンストラクタ.
		public GoodsShopAgreePopup()
		{
		}

		/// <summary>
		/// ポップアップを表示
		/// </summary>
		public PopupState Open(bool isEighteen)
		{
			ShowPopup();
			// True selects the title01 and text02 keys, false selects title02 and text03.
			DrawText(isEighteen);
			return state;
		}

		protected override void OnResult(PopupResults result)
		{
			// Yes and No each post their answer rather than passing the result to the base
			// handler; any other result goes to the base handler.
			if (result == PopupResults.Yes) {
				StartCoroutine(PostParentsAgree(true));
			}
			else if (result == PopupResults.No) {
				StartCoroutine(PostParentsAgree(false));
			}
			else {
				base.OnResult(result);
			}
		}

		private void DrawText(bool isEighteen)
		{
			Find<UILabel>("Title").text = isEighteen ? Localization.Get("currencyShop_minor_title01") : Localization.Get("currencyShop_minor_title02");
			Find<UILabel>("Limit").text = isEighteen ? Localization.Get("currencyShop_minor_text02") : Localization.Get("currencyShop_minor_text03");
		}

		// 親の同意をサーバーに送ります.
		private IEnumerator PostParentsAgree(bool isAgree)
		{
			try
			{
				// No success callback is given, so a successful post only ends in Loading being
				// cleared.
				yield return StartCoroutine(HttpApi.Send<HttpRequest>(HttpApi.Call("PostAgreement", "agreement", isAgree), null, HRBallUIManager.HandleHttpError));
			}
			finally
			{
				// Cleared in the finally block so loading ends even when posting the
				// agreement fails.
				Loading = false;
			}
		}
	}
}
