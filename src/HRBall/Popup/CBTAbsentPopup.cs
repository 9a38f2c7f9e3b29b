/*
 * Popup with two buttons: one opens the official home page through ToyManager, the other asks
 * through the message popup whether to close and quits the application on OK. Open only shows the
 * popup; the button handlers are attached in OnFirstShow.
 */
using UnityEngine;
using Valvador.NGUI;
using Valvador.UI;
using HRBall.Common;

namespace HRBall.Popup
{
    public class CBTAbsentPopup : NGUIPopup
    {
        public CBTAbsentPopup() {}

        public PopupState Open()
        {
            return ShowPopup();
        }

        protected override void OnFirstShow()
        {
            EventDelegate.Add(Find<UIButton>("Frame/HomePageBtn").onClick, OnClickHomePageBtn);
            EventDelegate.Add(Find<UIButton>("Frame/CloseBtn").onClick, OnClickCloseBtn);
        }

        protected override void OnShow()
        {
        }
        void OnClickHomePageBtn()
        {
            ToyManager.Instance.ShowOfficialHome();
        }
        void OnClickCloseBtn()
        {
            PopupState message = HRBallUIManager.Instance.MessagePopup.Open(Localization.Get("info_popup_gameClose"), false);
            // Quitting waits for OK on the message.
            message.OnOK = delegate(PopupState p)
            {
                Application.Quit();
            };
        }
    }
}
