/*
 * Shows a terms popup with four buttons, each opening an in-app web view titled with a localized
 * string and pointing at a fixed terms page.
 */
using Valvador;
using Valvador.NGUI;
using Valvador.UI;
using UnityEngine;

namespace HRBall.Popup
{
	public class TermsPopup : NGUIPopup
	{
		/// <summary>
		/// Returns the popup's state field after showing, rather than the value ShowPopup returns.
		/// </summary>
		public PopupState Open()
		{
			base.ShowPopup();
			return this.state;
		}

		protected override void OnFirstShow()
		{
			// Buttons are wired once on first show; the four handlers differ only in their
			// localization key and page address.
			EventDelegate.Add(Find<UIButton>("ContentsBtn").onClick, new EventDelegate.Callback(this.OnClickContentsBtn));
			EventDelegate.Add(Find<UIButton>("PrivacyBtn").onClick, new EventDelegate.Callback(this.OnClickPrivacyBtn));
			EventDelegate.Add(Find<UIButton>("PaymentBtn").onClick, new EventDelegate.Callback(this.OnClickPaymentBtn));
			EventDelegate.Add(Find<UIButton>("CommerceBtn").onClick, new EventDelegate.Callback(this.OnClickCommerceBtn));
		}

		private void OnClickContentsBtn()
		{
			SingletonMonoBehaviour<ToyManager>.Instance.ShowWebView(Localization.Get("settings_regulations_button01"), "http://m.publisher.example/terms/79");
		}

		private void OnClickPrivacyBtn()
		{
			SingletonMonoBehaviour<ToyManager>.Instance.ShowWebView(Localization.Get("settings_regulations_button02"), "http://m.publisher.example/terms/80");
		}

		private void OnClickPaymentBtn()
		{
			SingletonMonoBehaviour<ToyManager>.Instance.ShowWebView(Localization.Get("settings_regulations_button03"), "http://m.publisher.example/terms/81");
		}

		private void OnClickCommerceBtn()
		{
			SingletonMonoBehaviour<ToyManager>.Instance.ShowWebView(Localization.Get("settings_regulations_button04"), "http://m.publisher.example/terms/82");
		}
	}
}
