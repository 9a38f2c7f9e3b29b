/*
 * Lets the player pick the low or the high die and returns true for high, false for low. Use
 * returns the choice only when the user's balls cover the current ScenarioView's ballCost;
 * otherwise it opens BallChargePopup.
 */
using HRBall.View;
using Valvador;
using Valvador.NGUI;
using Valvador.UI;
using UnityEngine;

namespace HRBall.Popup {
    public class ScenarioItemSelectDicePopup : NGUIPopup {
        /// <summary>
        /// false means low; this is the value returned on Use.
        /// </summary>
        private bool isSelect = false;

        public ScenarioItemSelectDicePopup() { }

        public PopupState<bool> Open() {
            return ShowPopup<bool>();
        }

        protected override void OnFirstShow() {
            EventDelegate.Add(Find<UIButton>("LowDice").onClick, () => OnClickDice(false));
            EventDelegate.Add(Find<UIButton>("HighDice").onClick, () => OnClickDice(true));
            EventDelegate.Add(Find<UIButton>("UseBtn").onClick, OnClickUseBtn);
        }

        /// <summary>
        /// The low marker is shown and isSelect is reset to low on each opening, so the field
        /// and the display agree until a die is clicked.
        /// </summary>
        protected override void OnShow() {
            isSelect = false;
            Find("LowDice/Selection").SetActive(true);
            Find("HighDice/Selection").SetActive(false);
        }

        private void OnClickUseBtn() {
            if (CommonData.user.ball >= (UIManager.Instance.CurrentView as ScenarioView).ballCost) {
                // ScenarioItemPopup reads this value as selectDiceOption in its OK callback.
                state.ResultParam = isSelect;
                OnResult(PopupResults.OK);
            }
            else {
                UIManager.Instance.Popup<BallChargePopup>().Open(CommonData.user.ballChargeTicket > 0);
            }
        }

        /// <summary>
        /// The parameter shadows the field, so this.isSelect is needed; the two markers always show
        /// opposite states.
        /// </summary>
        private void OnClickDice(bool isSelect) {
            this.isSelect = isSelect;
            Find("LowDice/Selection").SetActive(!isSelect);
            Find("HighDice/Selection").SetActive(isSelect);
        }
    }
}
