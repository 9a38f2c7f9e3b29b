/*
 * Popup showing an ID with a copy button; Open writes the ID into the Data/ID label before
 * showing, and copying reads that label back, so it copies exactly what was rendered.
 */
using UnityEngine;
using Valvador.NGUI;
using Valvador.UI;
using HRBall.Common;

namespace HRBall.Popup
{
    public class CBTDataLinkInfoPopup : NGUIPopup
    {
        public CBTDataLinkInfoPopup() {}

        public PopupState Open(string memID)
        {
            // Rendering first means the label is filled before the popup appears.
            RenderPopup(memID);
            return ShowPopup();
        }

        private void RenderPopup(string memID)
        {
            Find<UILabel>("Data/ID").text = memID;
        }

        protected override void OnFirstShow()
        {
            EventDelegate.Add(Find<UIButton>("Frame/CopyBtn").onClick, OnClickCopyBtn);
        }
        protected override void OnShow()
        {

        }
        void OnClickCopyBtn()
        {
            SystemClipboard.SetClipboardText(Find<UILabel>("Data/ID").text);
        }
    }
}
