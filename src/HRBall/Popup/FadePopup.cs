/*
 * Fades a full-screen background sprite in or out and keeps the layer visible while the fade runs.
 * Every fade shows the layer, sets the starting alpha, raises showCount and tweens over
 * TweenDuration. The "Show" calls fade from dim toward near-zero alpha and then call Hide. The
 * "Hide" calls fade up to dim, stay visible, and return the coroutine so callers can wait for it.
 */
using Valvador.NGUI;
using System.Collections;
using UnityEngine;

namespace HRBall.Popup
{
	public class FadePopup : NGUIPopup
	{
		private const float TweenDuration = 0.2f;
		public UISprite Background;
		private TweenAlpha tweenAlpha;
		/// <summary>
		/// Number of fades still holding the layer open. The layer is hidden when this drops to
		/// zero.
		/// </summary>
		private int showCount = 0;

		public void Hide ()
		{
			// Ignores calls when nothing is counted, so extra Hide calls never drive the count
			// below zero.
			if (showCount > 0) {
				if ((--showCount) == 0) {
					HideLayer ();
				}
			}
		}

		public void OnShowView ()
		{
			Tween (0.8f, 1 / 255f, true);
		}

		public Coroutine OnHideView ()
		{
			return Tween (1 / 255f, 0.8f, false);
		}

		public void OnShowPopup ()
		{
			Tween (0.5f, 1 / 255f, true);
		}

		public Coroutine OnHidePopup ()
		{
			return Tween (1 / 255f, 0.5f, false);
		}

		void Update ()
		{
			// Once the last TweenAlpha has stopped, the count is cleared and the layer hidden,
			// whatever the count was.
			if (tweenAlpha != null && !tweenAlpha.enabled) {
				showCount = 0;
				HideLayer ();
			}
		}

		Coroutine Tween (float from, float to, bool hide)
		{
			Background.alpha = from;
			ShowLayer ();
			// Max keeps the count at least 1 after any fade starts.
			showCount = Mathf.Max (showCount + 1, 1);
			return StartCoroutine (Tween (to, hide));
		}

		IEnumerator Tween (float to, bool hide)
		{
			tweenAlpha = TweenAlpha.Begin (Background.gameObject, TweenDuration, to);
			// Waits the same duration as the tween, so Hide runs when the fade should be complete.
			yield return new WaitForSeconds (TweenDuration);
			if (hide) {
				Hide ();
			}
		}
	}
}
