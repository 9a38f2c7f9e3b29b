/*
 * Generic message popup with three Open overloads. It can open plainly, with text written into an
 * optional serialized label, or with a one-shot callback that runs when the popup shows.
 */
using System;
using Valvador.UI;
using Valvador.NGUI;
using UnityEngine;

namespace HRBall.Popup
{
	public class SimplePopup : NGUIPopup
	{
        [SerializeField]
        private UILabel MessageLabel;

        private Action<SimplePopup> onShow;

        public PopupState Open()
        {
            ShowPopup();
            return state;
        }

        public PopupState Open(string message)
        {
            // The label is optional; without it the message is dropped and the popup opens with
            // whatever text it already had.
            if (MessageLabel != null)
            {
                MessageLabel.text = message;
            }
            return Open();
        }

        public PopupState Open(Action<SimplePopup> onShow)
        {
            this.onShow = onShow;
            return Open();
        }

        protected override void OnShow()
        {
            if (onShow != null)
            {
                onShow(this);
                // The callback is cleared after one call, so a later show of the same popup
                // instance does not run it again.
                onShow = null;
            }
        }
	}
}
