/*
 * Shows the fame value padded to two digits (5 becomes "05") in a localized label, then opens the
 * popup.
 */
using Valvador.UI;

namespace HRBall.Popup
{
    public class SingleLeagueRewardFamePopup : Valvador.NGUI.NGUIPopup
    {
        public PopupState Open(int fame)
        {
            Find<UILabel>("Fame").text = string.Format(Localization.Get("singleLeague_fame_text01"), fame.ToString("D2"));

            return ShowPopup();
        }
    }
}
