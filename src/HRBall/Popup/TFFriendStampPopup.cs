/*
 * Shows a popup for writing a stamp message to one friend and posts it. Open stores the friend id
 * and prefills the input with one of three localized default phrases, chosen at random. Stamp
 * rejects empty text with a message popup, and otherwise posts the text and closes with OK once
 * the request finishes.
 */
using UnityEngine;
using System.Collections;
using HRBall.DataModel;
using Valvador;
using Valvador.Http;
using Valvador.UI;
using Valvador.NGUI;
using System;

namespace HRBall.Popup
{
	public class TFFriendStampPopup: NGUIPopup
	{
		private long friendUserId;
		
		public PopupState Open(long friendId)
		{	
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey( "SHOW_TF");
			
			this.friendUserId = friendId;
			// Random.Range with int arguments excludes the upper bound, so the suffix is 1, 2 or
			// 3.
			string phrase = Localization.Get (string.Format("teamFacility_friend_popup_stamp_default0{0}", UnityEngine.Random.Range (1, 4)));
			Find<UIInput> ("InputField").onValidate = UnicodeUtils.ValidateInput;
			Find<UIInput> ("InputField").value = phrase;
			ShowLayer ();
			return state;
		}
		
		public void OnClickStamp()
		{
			string text = Find<UIInput> ("InputField").value;
			if (text.Length < 1) {
				UIManager.Instance.Popup<MessagePopup>().Open(string.Format(Localization.Get("info_popup_stamp_error01")), false);
				return;
			}
			// The input is read only here. Any non-empty text is sent as typed, including text
			// that is only spaces.
			StartCoroutine (OnCloseMessgae (friendUserId, text));
		}
		
		/// <summary>
		/// Waits for the post coroutine to finish before closing, so the popup stays open while the
		/// request runs.
		/// </summary>
		private IEnumerator OnCloseMessgae(long friendUserId, string message)
		{
			yield return StartCoroutine(PostStampMessage(friendUserId, message));
			base.OnResult(PopupResults.OK);
		}
		
		private IEnumerator PostStampMessage(long friendUserId, string message)
		{
			using(var request = HttpApi.PostStampMessage(friendUserId, message))
			{
				Loading = true;
				yield return StartCoroutine( request.Send() );
				Loading = false;
			}
		}
	}
}
