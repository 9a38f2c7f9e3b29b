/*
 * Shows a picker of scenario team-move items and returns the chosen one as the popup's result.
 * Open clears any previous choice and stores the item and slot lists, which the show hooks and the
 * click handler read later. OnFirstShow attaches a click handler to each team button whose item
 * has a team origin. OnShow clears every selection marker, tints each button and greys out the
 * apply button. OnClickItem keeps at most one item selected and enables apply only when that
 * item's team slot is usable, and OnClickApplyBtn checks the ball balance before returning the
 * choice.
 */
using Valvador.NGUI;
using Valvador.UI;
using HRBall.DataModel;
using HRBall.View;
using System.Collections.Generic;
using System;
using Valvador.Resource;

namespace HRBall.Popup
{
    public class ScenarioItemSelectTeamPopup : NGUIPopup
    {
        /// <summary>
        /// Needs an entry for every drawn enum value and for MOVE_TO_SELECT_TEAM, because the show
        /// hooks look each one up by enum and read its fields directly.
        /// </summary>
        private List<ScenarioItem> scenarioItems;
        private List<ScenarioSlot> scenarioSlots;
        /// <summary>
        /// Null while nothing is selected; Open sets it back to null, and so does a second click on
        /// the same item.
        /// </summary>
        private ScenarioItemEnum? selectItem;

        public PopupState<ScenarioItemEnum> Open(List<ScenarioItem> scenarioItems, List<ScenarioSlot> scenarioSlots)
        {
            this.selectItem = null;
            this.scenarioItems = scenarioItems;
            this.scenarioSlots = scenarioSlots;
            return ShowPopup<ScenarioItemEnum>();
        }

        protected override void OnFirstShow()
        {
            // The four values skipped here are also skipped in OnShow, so handlers and drawing
            // cover the same set of Team buttons.
            foreach (ScenarioItemEnum item in Enum.GetValues(typeof(ScenarioItemEnum)))
            {
                if (item == ScenarioItemEnum.DOUBLE_DICE ||
                   item == ScenarioItemEnum.SELECT_DICE ||
                   item == ScenarioItemEnum.RESET_PLAYER_COOLTIME ||
                   item == ScenarioItemEnum.MOVE_TO_SELECT_TEAM) {
                    continue;
                }

                var scenarioItem = scenarioItems.Find(p => p.scenarioItemEnum == item);
                if (scenarioItem.scenarioTeamOrigin != null)
                {
                    // The lambda captures this per-iteration local, so each button reports its own
                    // item rather than the loop's last value.
                    ScenarioItemEnum scenario = item;
                    EventDelegate.Add(Find<UIButton>("Team/{0}", item).onClick, () => OnClickItem(scenario));
                }

            }
            EventDelegate.Add(Find<UIButton>("ApplyBtn").onClick, OnClickApplyBtn);
        }

        protected override void OnShow()
        {
            foreach (ScenarioItemEnum item in Enum.GetValues(typeof(ScenarioItemEnum)))
            {
                if (item == ScenarioItemEnum.DOUBLE_DICE ||
                   item == ScenarioItemEnum.SELECT_DICE ||
                   item == ScenarioItemEnum.RESET_PLAYER_COOLTIME ||
                   item == ScenarioItemEnum.MOVE_TO_SELECT_TEAM)
                {
                    continue;
                }
                // Clears any marker left from an earlier showing, to match the null selectItem set
                // by Open.
                Find("Team/{0}/Selection", item).SetActive(false);

                var scenarioItem = scenarioItems.Find(p => p.scenarioItemEnum == item);

                if (scenarioItem.scenarioTeamOrigin != null)
                {
                    var isEnabled = true;

                    //슬롯 비활성화일 경우
                    var scenarioSlot = scenarioSlots.Find(p => p.teamOrigin == scenarioItem.scenarioTeamOrigin && p.real == true);
                    // An item whose team's real slot has a linkedSlotNum stays clickable, but
                    // picking it leaves apply disabled.
                    if (scenarioSlot.linkedSlotNum != null) {
                        isEnabled = false;
                    }

                    Find<UITexture>("Team/{0}", item).mainTexture = ResourceLoader.Instance.LoadFrom<UnityEngine.Texture>("item", scenarioItem.resourceInfo.imageSmallFileName);

                    // An alpha of 77 out of 255 draws an unusable item at about 30% opacity, the
                    // same in normal, hover and pressed states.
                    Find<UIButton>("Team/{0}", item).hover = !isEnabled ? new UnityEngine.Color32(255, 255, 255, 77) : new UnityEngine.Color32(255, 255, 255, 255);
                    Find<UIButton>("Team/{0}", item).pressed = !isEnabled ? new UnityEngine.Color32(255, 255, 255, 77) : new UnityEngine.Color32(255, 255, 255, 255);
                    Find<UIButton>("Team/{0}", item).defaultColor = !isEnabled ? new UnityEngine.Color32(255, 255, 255, 77) : new UnityEngine.Color32(255, 255, 255, 255);
                }
          
            }

            // Apply starts disabled and grey until an item is picked.
            Find<EffectManager>("ApplyBtn").Set(false);
            Find<UIButton>("ApplyBtn").isEnabled = false;
            LableStyles.ButtonGrayed4(Find<UILabel>("ApplyBtn/Label"), false);
            Find<UILabel>("ApplyBtn/Ball").color = UnityEngine.Color.gray;
            Find<UISprite>("ApplyBtn/Sprite").spriteName = "com_TextFrame_00_off";

            // The popup's title and description come from the MOVE_TO_SELECT_TEAM entry, not from
            // any team item.
            Find<UILabel>("Name").text = scenarioItems.Find(p => p.scenarioItemEnum == ScenarioItemEnum.MOVE_TO_SELECT_TEAM).resourceInfo.itemNameJp;
            Find<UILabel>("Des").text = scenarioItems.Find(p => p.scenarioItemEnum == ScenarioItemEnum.MOVE_TO_SELECT_TEAM).resourceInfo.description;
        }

        private void OnClickApplyBtn() {

            // Compares the user's ball count with the current ScenarioView's ballCost. The popup
            // returns only when the balance covers that cost; otherwise BallChargePopup opens and
            // this popup stays up.
            if (CommonData.user.ball >= (UIManager.Instance.CurrentView as ScenarioView).ballCost) //보석체크
            {
                // The chosen item becomes the result seen by the caller of Open.
                state.ResultParam = selectItem;
                OnResult(PopupResults.OK);
            }
            else {
                 // The flag tells the charge popup whether the user holds at least one charge
                 // ticket.
                 UIManager.Instance.Popup<BallChargePopup>().Open(CommonData.user.ballChargeTicket > 0);
            }
        }

        /// <summary>
        /// The item's usability is worked out first, so that every branch that selects the item can
        /// apply it to the apply button.
        /// </summary>
        private void OnClickItem(ScenarioItemEnum item) {

            var isEnabled = true;

            var scenarioItem = scenarioItems.Find(p => p.scenarioItemEnum == item);

            //슬롯 비활성화일 경우
            if (scenarioItem.scenarioTeamOrigin != null)
            {
                var scenarioSlot = scenarioSlots.Find(p => p.teamOrigin == scenarioItem.scenarioTeamOrigin && p.real == true);
                if (scenarioSlot.linkedSlotNum != null) {
                    isEnabled = false;
                }
            }
          
            // Example: clicking A selects A. Clicking B then hides A's marker and selects B.
            // Clicking B again hides its marker and leaves nothing selected, with apply disabled.
            if (selectItem == null)
            {
                Find("Team/{0}/Selection", item).SetActive(true);
                selectItem = item;

                // The apply button's glow, clickability, label style, ball colour and frame sprite
                // all follow the clicked item's slot state.
                Find<EffectManager>("ApplyBtn").Set(isEnabled);
                Find<UIButton>("ApplyBtn").isEnabled = isEnabled;
                LableStyles.ButtonGrayed4(Find<UILabel>("ApplyBtn/Label"), isEnabled);
                Find<UILabel>("ApplyBtn/Ball").color = !isEnabled ? UnityEngine.Color.gray : UnityEngine.Color.white;
                Find<UISprite>("ApplyBtn/Sprite").spriteName = !isEnabled ? "com_TextFrame_00_off" : "com_TextFrame_00_on";

            }
            else if (selectItem == item)
            {
                Find("Team/{0}/Selection", item).SetActive(false);
                selectItem = null;

                Find<EffectManager>("ApplyBtn").Set(false);
                Find<UIButton>("ApplyBtn").isEnabled = false;
                LableStyles.ButtonGrayed4(Find<UILabel>("ApplyBtn/Label"), false);
                Find<UILabel>("ApplyBtn/Ball").color = UnityEngine.Color.gray;
                Find<UISprite>("ApplyBtn/Sprite").spriteName = "com_TextFrame_00_off";
            }
            else {
                // The old marker is hidden before selectItem is overwritten, because selectItem is
                // the only record of which marker is showing.
                Find("Team/{0}/Selection", selectItem).SetActive(false);
                selectItem = item;

                Find("Team/{0}/Selection", selectItem).SetActive(true);


                Find<EffectManager>("ApplyBtn").Set(isEnabled);
                Find<UIButton>("ApplyBtn").isEnabled = isEnabled;
                LableStyles.ButtonGrayed4(Find<UILabel>("ApplyBtn/Label"), isEnabled);
                Find<UILabel>("ApplyBtn/Ball").color = !isEnabled ? UnityEngine.Color.gray : UnityEngine.Color.white;
                Find<UISprite>("ApplyBtn/Sprite").spriteName = !isEnabled ? "com_TextFrame_00_off" : "com_TextFrame_00_on";
            }
          
        }
    }
}
