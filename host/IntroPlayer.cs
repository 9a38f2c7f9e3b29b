using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using HRBall.Components;
using HRBall.Popup;
using HRBall.View;
using UnityEngine;
using Valvador.UI;
using Object = UnityEngine.Object;

namespace HRBall.Host
{
	/// <summary>
	/// The player's taps on the start path, as a person at the device makes them: on the sign-in screen the
	/// dev sign-in button (shown when the setting's display text holds "DEV"), then in LoginPopup an id typed
	/// and the sign-in button; on a first login, the close button of the alert that says so ("login_ok_text"), then
	/// the touches the tutorial match asks for (TapMatch; in another match, the match-up's next button, AUTO tactics and the result's Next).
	/// Once the lobby shows, the taps given (Taps, from the command line), in order, each once its screen is up and
	/// nothing loads: "--tap Type.Method[:arg]" calls that public handler on the shown view, popup or layer of that
	/// type (or the UI manager), as a button's binding in the prefab would (a GameObject argument names the tapped
	/// child); "--tap Type/path" taps the button at that path of the shown screen, whose handler its code set;
	/// "--type Type/path=text" types the text
	/// into the UIInput at the path of that screen. Each tap is logged; what follows is the game's own code.
	/// </summary>
	public class IntroPlayer : MonoBehaviour
	{
		/// <summary>The id typed into the dev sign-in.</summary>
		public string DevLoginId = "dev";

		/// <summary>The player's taps after the lobby, in order ("--tap Type.Method[:arg]" or "--type Type/path=text").</summary>
		public static readonly List<string> Taps = new List<string>();

		/// <summary>Set once the lobby has shown; the taps wait for it.</summary>
		public static bool LobbyReached;

		bool tappedDevLogin, tappedLogin, tappedLoginOk;
		float lastMatchTap;
		static float lastTap;

		void Update()
		{
			var ui = UIManager.Instance;
			if (ui == null) return;
			if (ui.CurrentView is LobbyView && ui.CurrentView.IsActive) LobbyReached = true;
			if (LobbyReached && Taps.Count > 0) {
				TapNext(ui);
				// In a match the player's touches go on while the next tap waits for its screen.
				if (!(ui.CurrentView is GameTacticsPlayView || ui.CurrentView is GamePlayView)) return;
			}
			if (TapMatch(ui)) return;
			var message = ui.FindPopup<GoodsMessagePopup>();
			if (!tappedLoginOk && message != null && message.IsActive && message.Find<UILabel>("Label").text == Localization.Get("login_ok_text")) {
				// The first-login alert (UIManager.Alert) shows only its close button, which reports OK.
				tappedLoginOk = true;
				Debug.Log("Player: taps GoodsMessagePopup.OnClickOK (" + message.Find<UILabel>("Title").text + ")");
				message.OnClickOK();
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

		/// <summary>
		/// The tutorial match's touches, each as its step asks for it: a message of TutorialPopup is tapped whole,
		/// then away; a touch or press step is a tap on the popup's touch widget over its control (which the popup
		/// hands on to the control: the tactic, the swing); the dimmed batter tutorial's overlay is tapped once the
		/// popup is closed. In another match, the match-up's next button, the AUTO tactic for each pitch and the result's
		/// Next. One tap
		/// every 0.3 s at most.
		/// </summary>
		bool TapMatch(UIManager ui)
		{
			if (Time.time - lastMatchTap < 0.3f) return false;
			var popup = ui.FindPopup<TutorialPopup>();
			var view = ui.CurrentView as GameTacticsPlayView_Tutorial;
			if (popup != null && TutorialPopup.IsActive) {
				GameObject touch = popup.Find("Touch/Widget");
				if (touch.activeInHierarchy) {
					lastMatchTap = Time.time;
					Debug.Log("Player: taps TutorialPopup/Touch over its control");
					touch.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
					touch.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
					touch.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
					return true;
				}
				if (popup.Find("Ment").activeInHierarchy) {
					// A tap while the message is being written out shows it whole; the next one closes it.
					lastMatchTap = Time.time;
					bool written = popup.Find("Ment/Label/Skip2").activeInHierarchy;
					Debug.Log("Player: taps TutorialPopup/Dim" + (written ? " (" + popup.Find<UILabel>("Ment/Label").text + ")" : ""));
					EventDelegate.Execute(popup.Find<UIButton>("Dim").onClick);
					return true;
				}
			}
			else if (view != null && view.Find("DimBatter").activeInHierarchy) {
				lastMatchTap = Time.time;
				Tap(view.Find<UIButton>("DimBatter"));
				return true;
			}
			// The match-up before a plate appearance, then the game's result: their next button, once it shows enabled.
			UIButton next = (view == null ? Shown<CurrentBattleController>("nextBtn") : null) ?? Shown<ResultStateController>("NextBtn");
			if (next != null) {
				lastMatchTap = Time.time;
				Tap(next);
				return true;
			}
			if (view == null && ui.CurrentView is GameTacticsPlayView match && !match.Find("Loading").activeSelf && match.Find("BottomInfo").activeInHierarchy) {
				// In a match the player leaves each pitch to the team: the AUTO tactic of the side he plays.
				foreach (string auto in new[] { "BottomInfo/Offensive_AUTO", "BottomInfo/Defensive_AUTO" }) {
					var button = match.Find<UIButton>(auto);
					if (button.gameObject.activeInHierarchy && button.isEnabled) {
						lastMatchTap = Time.time;
						Tap(button);
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>The button at the path under the layer of type T while it is shown and enabled, else null.</summary>
		static UIButton Shown<T>(string path) where T : Component
		{
			T layer = Object.FindObjectOfType<T>();
			Transform child = layer == null ? null : layer.transform.Find(path);
			UIButton button = child == null || !child.gameObject.activeInHierarchy ? null : child.GetComponent<UIButton>();
			return button != null && button.isEnabled ? button : null;
		}

		/// <summary>Makes the first tap once its screen is up, nothing loads and the last tap's fades are over.</summary>
		static void TapNext(UIManager ui)
		{
			string[] tap = Taps[0].Split(new[] { ' ' }, 2);
			bool typing = tap[0] == "--type";
			int slash = tap[1].IndexOf('/'), dot = tap[1].IndexOf('.');
			bool button = !typing && slash >= 0 && (dot < 0 || slash < dot);
			if (typing || button) dot = slash;
			string typeName = tap[1].Substring(0, dot), rest = tap[1].Substring(dot + 1);
			Type type = Array.Find(typeof(LobbyView).Assembly.GetTypes(), t => t.Name == typeName && typeof(Component).IsAssignableFrom(t));
			var loading = ui.FindPopup<LoadingPopup>();
			Component target = type == null ? null : Object.FindObjectOfType(type) as Component;
			if (Time.time < lastTap) lastTap = 0f; // the loop's clock restarted (a new start): no tap yet
			if (target == null || Time.time - lastTap < 1f || (loading != null && loading.IsActive)) return;
			Taps.RemoveAt(0);
			lastTap = Time.time;
			if (typing) {
				int eq = rest.IndexOf('=');
				Debug.Log("Player: types \"" + rest.Substring(eq + 1) + "\" into " + typeName + "/" + rest.Substring(0, eq));
				UIUtils.Find<UIInput>(target.gameObject, rest.Substring(0, eq)).value = rest.Substring(eq + 1);
				return;
			}
			if (button) {
				Tap(UIUtils.Find<UIButton>(target.gameObject, rest));
				return;
			}
			int colon = rest.IndexOf(':');
			string method = colon < 0 ? rest : rest.Substring(0, colon);
			MethodInfo handler = Array.Find(type.GetMethods(), m => m.Name == method && m.GetParameters().Length == (colon < 0 ? 0 : 1));
			Debug.Log("Player: taps " + typeName + "." + method + (colon < 0 ? "" : " " + rest.Substring(colon + 1)));
			object[] args = colon < 0 ? null : new[] { Argument(target, handler.GetParameters()[0].ParameterType, rest.Substring(colon + 1)) };
			object result = handler.Invoke(target, args);
			if (result is IEnumerator routine) ((MonoBehaviour)target).StartCoroutine(routine);
		}

		/// <summary>The tap's argument: a value, or for a GameObject (the button tapped) the target's child of that name.</summary>
		static object Argument(Component target, Type type, string text)
		{
			if (type == typeof(GameObject)) {
				return Array.Find(target.GetComponentsInChildren<Transform>(), t => t.name == text).gameObject;
			}
			return type.IsEnum ? Enum.Parse(type, text) : Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
		}

		/// <summary>A tap on the button as NGUI's UICamera sends it: OnClick to the button's object (a disabled button does nothing).</summary>
		static void Tap(UIButton button)
		{
			Debug.Log("Player: taps " + button.transform.parent.name + "/" + button.name);
			button.gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		}
	}
}
