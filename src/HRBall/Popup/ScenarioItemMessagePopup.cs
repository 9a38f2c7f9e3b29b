/*
 * Shows a message and a notice with either a plain OK button or a Use button. The Use button
 * confirms only when the user's ball count covers the current ScenarioView's ballCost; otherwise
 * it opens BallChargePopup.
 */
using HRBall.View;
using Valvador;
using Valvador.NGUI;
using Valvador.UI;
using UnityEngine;

namespace HRBall.Popup {
    public class ScenarioItemMessagePopup : NGUIPopup {
        public ScenarioItemMessagePopup() { }

        public PopupState Open(string message, string notice, bool isUseBtn = false) {
            Find<UILabel>("Message").text = message;
            Find<UILabel>("Notice").text = notice;
            Find("OK").SetActive(!isUseBtn);
            Find("UseBtn").SetActive(isUseBtn);
            return ShowPopup();
        }

        protected override void OnFirstShow() {
            EventDelegate.Add(Find<UIButton>("UseBtn").onClick, OnClickUseBtn);
        }

        private void OnClickUseBtn() {
            if(CommonData.user.ball >= (UIManager.Instance.CurrentView as ScenarioView).ballCost) {
                OnResult(PopupResults.OK);
            }
            else {
                // The argument tells the charge popup whether the user holds any charge ticket.
                UIManager.Instance.Popup<BallChargePopup>().Open(CommonData.user.ballChargeTicket > 0);
            }
            
        }
    }
}
