/*
 * Shows a small menu for one lineup and routes each choice to a different lineup popup. Open
 * stores the lineup before showing, so OnShow can enable or gray out the editing buttons according
 * to lineup.changable and fill the read-only panel with the lineup's messages. Each click handler
 * closes this menu before opening the next popup. Some handlers read the LineupDataHolder from the
 * current view, so the menu is only usable while a LineupView is current.
 */
using UnityEngine;

using Valvador.NGUI;
using Valvador.UI;
using HRBall.DataModel;
using HRBall.View;
using HRBall.Components;

namespace HRBall.Popup
{
    public class LineupMenuPopup : NGUIPopup
    {
        private Lineup	lineup;

        /// <summary>
        /// Read from the current view on every access rather than cached, so it always reflects the
        /// view that is showing when a button is clicked.
        /// </summary>
        private LineupDataHolder	LineupDataHolder
        {
            get { return (Valvador.UI.UIManager.Instance.CurrentView as LineupView).LineupDataHolder; }
        }

        public PopupState Open(Lineup lineup)
        {
            // Stored before ShowPopup because OnShow reads it while the popup is being shown.
            this.lineup = lineup;
            return ShowPopup();
        }
        
        //--------------------------------------------------------------
        // UIBase
        //--------------------------------------------------------------

        protected override void OnFirstShow()
        {
            EventDelegate.Set(this.Find<UIButton>("Menu/BattingOrder").onClick, OnClickBattingOrder);
            EventDelegate.Set(this.Find<UIButton>("Menu/OrderChange").onClick, OnClickOrderChange);
            EventDelegate.Set(this.Find<UIButton>("Menu/AutoLineup").onClick, OnClickAutoLineup);
            EventDelegate.Set(this.Find<UIButton>("Menu/OrderInfo").onClick, OnClickOrderInfo);
        }

        /// <summary>
        /// buttonName is a child of "Menu"; the sprite and label are grayed alongside the disabled
        /// button, because disabling the button alone does not recolor them.
        /// </summary>
        private void	EnableButton(string buttonName, bool enable)
        {
            this.Find<UIButton>("Menu/{0}", buttonName).isEnabled = enable;
            this.Find<UISprite>("Menu/{0}/Sprite", buttonName).color = enable ? Color.white : Color.gray;
            this.Find<UILabel>("Menu/{0}/Label", buttonName).color = enable ? Color.white : Color.gray;
        }

        protected override void OnShow()
        {
            // OrderInfo is not toggled here, so it stays usable even when the lineup cannot be
            // changed.
            EnableButton("BattingOrder", lineup.changable);
            EnableButton("OrderChange", lineup.changable);
            EnableButton("AutoLineup", lineup.changable);

            Find("ReadOnly").SetActive(!lineup.changable);
            if (!lineup.changable) 
            {
                // Null messages become empty text so a previously shown message does not linger.
                this.Find<UILabel>("ReadOnly/Message").text = lineup.unchangableMsg ?? string.Empty;
                this.Find<UILabel>("ReadOnly/Description").text = lineup.unchangableDescription ?? string.Empty;
            }
        }

        /// <summary>
        /// Unlike EnableButton, this resolves "OrderChange" without the "Menu/" prefix and signals
        /// the disabled state through a "Disable" child object instead of recoloring.
        /// </summary>
        public void	EnableOrderChange(bool enable)
        {
            this.Find<UIButton>("OrderChange").isEnabled = enable;
            Find("OrderChange/Disable").SetActive(!enable);
        }
        
        private void OnClickBattingOrder()
        {
            // The menu closes first, so the next popup replaces it rather than stacking over it.
            Close();
            UIManager.Instance.Popup<LineupBattingOrderPopup>().Open();
        }

        private void OnClickOrderChange()
        {
            Close();
            UIManager.Instance.Popup<LineupOrderPopup>().Open();
        }

        private void OnClickAutoLineup()
        {
            Close();

            var h = LineupDataHolder;
            AutoLineupPlayersPopup.Open(h.LineupType, h.OriginalLineup);
        }

        private void OnClickOrderInfo()
        {
            Close();

            UIManager.Instance.Popup<LineupPopup>().Open(CommonData.team, LineupDataHolder);
        }
    }
}
