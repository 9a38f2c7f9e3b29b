using HRBall.Popup;
using HRBall.View;
using UnityEngine;
using Valvador.UI;

namespace HRBall.Host
{
	/// <summary>
	/// The player's taps on the start path, as a person at the device makes them: on the sign-in screen the
	/// dev sign-in button (shown when the setting's display text holds "DEV"), then in LoginPopup an id typed
	/// and the sign-in button; on a first login, the button of the MessagePopup that says so ("login_ok_text").
	/// Each tap is logged; what follows is the game's own code.
	/// </summary>
	public class IntroPlayer : MonoBehaviour
	{
		/// <summary>The id typed into the dev sign-in.</summary>
		public string DevLoginId = "dev";

		bool tappedDevLogin, tappedLogin, tappedLoginOk;

		void Update()
		{
			var ui = UIManager.Instance;
			if (ui == null) return;
			var message = ui.FindPopup<MessagePopup>();
			if (!tappedLoginOk && message != null && message.IsActive && message.Find<UILabel>("Message").text == Localization.Get("login_ok_text")) {
				// The message has no question mark, so MessagePopup shows only its Close (confirm) button.
				tappedLoginOk = true;
				Tap(message.Find<UIButton>("Close"));
				return;
			}
			var popup = ui.FindPopup<LoginPopup>();
			if (!tappedLogin && popup != null && popup.IsActive) {
				tappedLogin = true;
				popup.Find<UIInput>("Id").value = DevLoginId;
				Tap(popup.Find<UIButton>("LoginBtn"));
				return;
			}
			var view = ui.CurrentView as LoginView;
			if (!tappedDevLogin && view != null && view.IsActive) {
				var button = view.Find<UIButton>("DevLoginBtn");
				if (button != null && button.gameObject.activeSelf) {
					tappedDevLogin = true;
					Tap(button);
				}
			}
		}

		static void Tap(UIButton button)
		{
			Debug.Log("Player: taps " + button.transform.parent.name + "/" + button.name);
			EventDelegate.Execute(button.onClick);
		}
	}
}
