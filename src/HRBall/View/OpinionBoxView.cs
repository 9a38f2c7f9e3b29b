/*
 * A feedback entry screen. Show clears the text box, sets its input validator and resets the label
 * pivot. OnChangeString enables the send button only while the text is non-empty. It also switches
 * the label between center and bottom pivot depending on whether the text overflows its scroll
 * panel. Sending opens a popup with the message, and the box is cleared only when that popup
 * reports OK.
 */
using Valvador.NGUI;
using Valvador.UI;
using UnityEngine;
using HRBall.Popup;

namespace HRBall.View
{
    public class OpinionBoxView : UIView
    {
        /// <summary>
        /// True while the label is center-pivoted, so the scroll view is reset only when the pivot
        /// actually changes rather than on every keystroke.
        /// </summary>
        bool isPivot = true;

        public void Show()
        {
            ShowLayer();
            OnChangeString();
            Find<UIInput>("Text").onValidate = UnicodeUtils.ValidateInput;
            Find<UIInput>("Text").value = string.Empty;
            Find<UILabel>("Text/Scroll/Label").pivot = UIWidget.Pivot.Center;
        }

        protected override void OnFirstShow()
        {
            EventDelegate.Add(Find<UIButton>("SendBtn").onClick, OnClickSendBtn);
        }

        private void OnClickSendBtn()
        {
            string strMessage = Find<UIInput>("Text").value;

            PopupState state = UIManager.Instance.Popup<OpinionBoxPopup>().Open(strMessage);
            // The text is kept if the popup is dismissed without OK.
            state.OnOK = delegate(PopupState p)
                {
                    Find<UIInput>("Text").value = string.Empty;
                };
        }

        public void OnChangeString()
        {
            NGUIUtils.IsEnabled(Find<UIButton>("SendBtn"), (Find<UIInput>("Text").value.Length > 0));
            LableStyles.ButtonGrayed4(Find<UILabel>("SendBtn/Label"), (Find<UIInput>("Text").value.Length > 0));

            Vector2 lableSize = Find<UILabel>("Text/Scroll/Label").localSize;
            // For example, a label 300 high in a panel whose view is 200 high gets a bottom pivot,
            // so it grows upward and the latest lines stay in view.
            if (lableSize.y > Find<UIPanel>("Text/Scroll").GetViewSize().y)
            {
                Find<UILabel>("Text/Scroll/Label").pivot = UIWidget.Pivot.Bottom;
                if (isPivot)
                {
                    Find<UIScrollView>("Text/Scroll").ResetPosition();
                    isPivot = false;
                }
            }
            else
            {
                Find<UILabel>("Text/Scroll/Label").pivot = UIWidget.Pivot.Center;
                if (!isPivot)
                {
                    Find<UIScrollView>("Text/Scroll").ResetPosition();
                    isPivot = true;
                }
            }
        }
    }
}
