/*
 * A popup with no logic of its own; Open only shows it and returns its state.
 */
using Valvador.NGUI;
using Valvador.UI;

namespace HRBall.Popup {
    public class TFConstructManagerGuidePopup : NGUIPopup {
        public PopupState Open() {
            return ShowPopup();
        }
    }
}
