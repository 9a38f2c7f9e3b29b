/*
 * Popup whose Open shows it, calls ResizeCollider on the message label and returns the popup
 * state.
 */
using Valvador.NGUI;
using Valvador.UI;
using UnityEngine;

namespace HRBall.Popup
{
    public class HyperTestPopup : NGUIPopup
    {
        // Methods

        public PopupState Open()
        {
            ShowPopup();

            // This runs after ShowPopup, so the label is already showing when ResizeCollider is
            // called.
            Find<UILabel>("Info/Scroll/Table/Message").ResizeCollider();

            return state;
        }

        // Overrides

        protected override void OnFirstShow()
        {
        }

        protected override void OnShow()
        {
        }
    }
}
