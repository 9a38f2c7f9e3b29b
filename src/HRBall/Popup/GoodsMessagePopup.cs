/*
 * Shows a titled message with either an OK/cancel pair or a single close button, and sets sounds
 * by message type. When the OK object is found and has a CustomPlaySound, its click sound key is
 * chosen by soundType, and the negative and confirm types also play a sound as the popup opens.
 */
using UnityEngine;
using Valvador.NGUI;

namespace HRBall.Popup {
	public class GoodsMessagePopup : NGUIPopup {

		public enum MessagePopupSoundType
		{
			DEFAULT = 0,

			NEGATIVE = 1,

			CONFIRM = 2,
		}

		[SerializeField]
		GameObject ok;

		[SerializeField]
		GameObject cancel;

		[SerializeField]
		GameObject close;


		public Valvador.UI.PopupState Open(string title, string message, MessagePopupSoundType soundType, bool isOnlyOk = false) {

			Find<UILabel>("Title").text = title;
			Find<UILabel>("Label").text = message;


			// isOnlyOk shows only the close button and hides both OK and cancel.
			ok.SetActive(!isOnlyOk);
			cancel.SetActive(!isOnlyOk);
			close.SetActive(isOnlyOk);

			CustomPlaySound soundScript = null;

			// Searches this popup's transform for the OK object by name, separately from the
			// serialized ok field.
			GameObject btnObject = Valvador.UI.UIUtils.Find(this.transform, "OK");

			if(btnObject != null) {

				soundScript = btnObject.GetComponent<CustomPlaySound>();
			}

			if(soundScript != null) {

				switch(soundType){

				case MessagePopupSoundType.NEGATIVE:
				{
					soundScript.key = "COMMON_BTN_02";
					SoundManager.Instance.PlaySoundByKey("SHOW_ERR_SHOP");
				}break;

				case MessagePopupSoundType.CONFIRM:
				{
					soundScript.key = "SHOP_BUY_CONFIRM_BTN";
					SoundManager.Instance.PlaySoundByKey("SHOW_SHOP");
				}break;

				// Default and any unlisted type set the normal button sound and play nothing on
				// open.
				default:
				{
					soundScript.key = "COMMON_BTN_02";
				}break;

				}
			}
			

			return this.ShowPopup();
			
		}

		protected override void OnFirstShow() {
		}

		protected override void OnShow() {
		}

	}
}
