/*
 * Shows a popup with no arguments and returns its state.
 */
using Valvador.Http;
using Valvador.UI;
using Valvador.NGUI;

namespace HRBall.Popup
{
    public class ClanLeavePopup : NGUIPopup
    {
        public PopupState Open()
        {
            return ShowPopup();
        }
    }
}
