/*
 * Shows the ball charge ticket count before and after a purchase, each beside the same item
 * texture, then plays the shop sound and shows the popup.
 */
using UnityEngine;
using Valvador;
using Valvador.UI;
using Valvador.NGUI;
using Valvador.Resource;
using HRBall.DataModel;

namespace HRBall.Popup
{
	/// <summary>
	/// ボールチャージチケット購入完了ポップアップです.
	/// </summary>
	public class GoodsShopBallCompletePopup : NGUIPopup
	{
		// コンストラクタ.
		public GoodsShopBallCompletePopup()
		{
		}

		/// <summary>
		/// ポップアップを表示
		/// </summary>
		public PopupState Open(int beforeChargeCount)
		{
			Find<UITexture>("Before/Texture").mainTexture = ResourceLoader.Instance.LoadFrom<Texture>("item", "ASSET_10003");
			Find<UITexture>("After/Texture").mainTexture = ResourceLoader.Instance.LoadFrom<Texture>("item", "ASSET_10003");

			Find<UILabel>("Before/Label").text = string.Format(Localization.Get("currencyShop_ball_text10"), beforeChargeCount);
			// The before count comes from the caller, while the after count is read from the
			// current user data.
			Find<UILabel>("After/Label").text = string.Format(Localization.Get("currencyShop_ball_text10"), CommonData.user.ballChargeTicket);

			SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("SHOW_SHOP");
			return ShowPopup();
		}
	}
}
