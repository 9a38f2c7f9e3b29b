/*
 * Shows the player locker's previous and current capacity, reading the new value from
 * CommonData.user, and plays a sound.
 */
namespace HRBall.Popup {
	using UnityEngine;
	using Valvador.UI;
	
	public class MaxPlayerLockerPopup : Valvador.NGUI.NGUIPopup {

		public Valvador.UI.PopupState Open(int beforeAmount){

			this.Find<UILabel> ("Before").text = beforeAmount.ToString ();
			this.Find<UILabel> ("After").text = CommonData.user.maxPlayerLocker.ToString ();

			SoundManager.Instance.PlaySoundByKey("SHOW_MAX_PLAYER_LOCKER");

			return ShowPopup();
		}
	}
}
