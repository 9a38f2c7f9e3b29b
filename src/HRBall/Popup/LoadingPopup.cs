/*
 * Loading overlay that waits Delay seconds before showing an animated "Loading" label. Every show
 * restarts the animation, so the label stays hidden for short waits.
 */
using Valvador.UI;
using System.Collections;
using Valvador.NGUI;
using UnityEngine;

namespace HRBall.Popup
{
	public class LoadingPopup : NGUIPopup
	{
		public float Delay = 0.5f;

		public PopupState Open ()
		{
			return ShowPopup ();
		}

		protected override void OnShow ()
		{
			Find ("Loading").SetActive (false);
			// Stops a previous run so reopening does not leave two loops writing the label.
			StopCoroutine ("LoadingAni");
			StartCoroutineWhenActive ("LoadingAni");
		}

		IEnumerator LoadingAni ()
		{
			yield return new WaitForSeconds (Delay);
			Find ("Loading").SetActive (true);
			for (int i = 0;; i++) {
				// Dot count cycles with i % 4, giving "Loading", "Loading.", "Loading.." and
				// "Loading..." every half second. The loop runs until the coroutine is stopped.
				Find<UILabel> ("Loading/Label").text = "Loading" + "....".Substring (0, i % 4);
				yield return new WaitForSeconds (0.5f);
			}
		}


	}
}
