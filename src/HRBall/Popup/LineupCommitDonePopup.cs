using Valvador.NGUI;
using Valvador.UI;

namespace HRBall.Popup
{
    /// <summary>
    /// Tells that the lineup was saved; its OK button closes it.
    /// </summary>
    public class LineupCommitDonePopup : NGUIPopup
    {
        public PopupState Open()
        {
            return ShowPopup();
        }
    }
}
