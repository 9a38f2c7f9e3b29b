/*
 * Small chooser popup with three buttons. The dimmed background closes it, and the other two open
 * the lineup view for either the event lineup or the main lineup. The handlers are bound once, in
 * OnFirstShow.
 */
using UnityEngine;
using Valvador.UI;
using Valvador.NGUI;
using HRBall.View;
using HRBall.DataModel;

namespace HRBall.Popup
{
    public class SelectLineupPopup : NGUIPopup
    {
        public PopupState Open()
        {
             return ShowPopup();
        }

        protected override void OnFirstShow()
        {
            EventDelegate.Set(Find<UIButton>("Dim").onClick, Close);
            EventDelegate.Set(Find<UIButton>("EventOrder").onClick, OnClickEventOrder);
            EventDelegate.Set(Find<UIButton>("MainOrder").onClick, OnClickMainOrder);
        }

        void OnClickEventOrder()
        {
            // The popup is not closed here, only the lineup view is shown.
            LineupView.ShowLineup(LineupType.EVENT);
        }

        void OnClickMainOrder()
        {
            LineupView.ShowLineup(LineupType.MAIN);
        }

    }
}
