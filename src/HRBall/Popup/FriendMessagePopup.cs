/*
 * Reuses one popup layout for two friend actions: when isBreak is true, the title, cancel-button
 * and body labels take the deleteFriends_title01, breakUp and text05 keys, otherwise the tap02,
 * cancel and text06 keys.
 */
using Valvador.NGUI;
using Valvador.UI;
using UnityEngine;

namespace HRBall.Popup
{
    public class FriendMessagePopup : NGUIPopup
    {
        public PopupState Open(bool isBreak)
        {
            this.Find<UILabel>("Frame/Label").text = !isBreak ? Localization.Get("friend_top_tap02") : Localization.Get("friend_deleteFriends_title01");
            this.Find<UILabel>("Cancel/Label").text = !isBreak ? Localization.Get("friend_button_cancel") : Localization.Get("common_button_breakUp");
            this.Find<UILabel>("Label").text = !isBreak ? Localization.Get("friend_makeFriends_text06") : Localization.Get("friend_makeFriends_text05");
            return ShowPopup();
        }
    }
}
