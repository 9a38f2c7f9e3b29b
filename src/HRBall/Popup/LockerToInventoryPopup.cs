/*
 * Shows a popup comparing the player count before and after moveCount players were added, against
 * CommonData.user.maxPlayerLocker, plays a confirm sound and returns the PopupState.
 */
using Valvador;
using Valvador.NGUI;
using Valvador.UI;
using System;

namespace HRBall.Popup
{
    public class LockerToInventoryPopup : NGUIPopup
    {
        #region 팝업 이벤트
        public LockerToInventoryPopup()
        {
        }

        public PopupState Open(int moveCount)
        {
			// Before subtracts moveCount from the current count, so 12 players, moveCount 3 and a
			// limit of 30 read 9/30 here and 12/30 below.
			Find<UILabel>("Before/Count").text = string.Format("{0}[00AEFFFF]/{1}", CommonData.players.Count-moveCount, CommonData.user.maxPlayerLocker);
			Find<UILabel>("After/Count").text = string.Format("{0}[00AEFFFF]/{1}", CommonData.players.Count, CommonData.user.maxPlayerLocker);

			SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("SHOP_BUY_CONFIRM_BTN");

			return ShowPopup();
        }
        #endregion
    }
}
