/*
 * Shows the player's scenario items, lets one be selected, and returns the choice as a
 * ScenarioItemDice. DrawItem greys out items that have no stock or whose team's real slot is
 * linked. OnClickItem keeps selectItem, the selection markers, the info panel and the apply button
 * in step. Apply opens a follow-up popup for the item (dice picker, team picker or a use
 * confirmation), and only that popup's OK sets the result and closes this one.
 */
using HRBall.DataModel;
using HRBall.View;
using Valvador;
using Valvador.NGUI;
using Valvador.Resource;
using Valvador.UI;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace HRBall.Popup {
    /// <summary>
    /// Result of the item popup; only the fields the chosen item needs are set, and the rest stay
    /// null.
    /// </summary>
    public class ScenarioItemDice {
        public ScenarioItemEnum? scenarioItemEnum;
        public bool? selectDiceOption;
        /// <summary>
        /// Set to true only for the team-move item, whose enum then comes from the team picker's
        /// result.
        /// </summary>
        public bool? selectTeam;
    }

    public class ScenarioItemPopup : NGUIPopup {
        private List<ScenarioItem> scenarioItems;
        private List<ScenarioSlot> scenarioSlots;

        /// <summary>
        /// Chosen item, or null when none; RESET_PLAYER_COOLTIME is never stored here.
        /// </summary>
        private ScenarioItemEnum? selectItem;

        public ScenarioItemPopup() { }

        public PopupState<ScenarioItemDice> Open(List<ScenarioItem> scenarioItems) {
            this.scenarioItems = scenarioItems;
            // Slots come from the current view and are used to check whether an item's team slot
            // is linked.
            scenarioSlots = (UIManager.Instance.CurrentView as ScenarioView).SlotsData();
            selectItem = null;
            DrawItem();
            return ShowPopup<ScenarioItemDice>();
        }

        protected override void OnFirstShow() {
            foreach (ScenarioItemEnum k in Enum.GetValues(typeof(ScenarioItemEnum))) {
                // Copied to a local so each button's lambda captures its own value instead of the
                // loop variable.
                ScenarioItemEnum scenarioItem = k;
                EventDelegate.Add(Find<UIButton>("Item/{0}", k).onClick, () => OnClickItem(scenarioItem));
            }

            EventDelegate.Add(Find<UIButton>("ApplyBtn").onClick, OnClickApplyBtn);
        }

        private void OnClickApplyBtn() {
            if (selectItem != null) {
                ScenarioItem item = scenarioItems.Find(p => p.scenarioItemEnum == selectItem);

                // Each branch opens its own popup; the result is set and this popup closed only
                // from that popup's OK callback.
                if(selectItem == ScenarioItemEnum.SELECT_DICE) {
                    ScenarioItemDice itemDice = new ScenarioItemDice();
                    PopupState<bool> popup = UIManager.Instance.Popup<ScenarioItemSelectDicePopup>().Open();
                    popup.OnOK = _ => {
                        itemDice.scenarioItemEnum = selectItem;
                        itemDice.selectDiceOption = popup.ResultParam;
                        state.ResultParam = itemDice;
                        Close();
                    };
                }else if(selectItem == ScenarioItemEnum.MOVE_TO_SELECT_TEAM) {
                    PopupState<ScenarioItemEnum> popup = UIManager.Instance.Popup<ScenarioItemSelectTeamPopup>().Open(scenarioItems, scenarioSlots);
                    popup.OnOK = _ => {
                        state.ResultParam = new ScenarioItemDice() { scenarioItemEnum = popup.ResultParam, selectTeam = true };
                        Close();
                    };
                }else {
                    // item is read only here, for its name in the confirmation text; the
                    // confirmation's Use button checks the ball cost.
                    PopupState p = UIManager.Instance.Popup<ScenarioItemMessagePopup>().Open(string.Format(Localization.Get("scenario_useItem_text01"), item.resourceInfo.itemNameJp), Localization.Get("scenario_useItem_text02"), true);
                    p.OnOK = _ => {
                        state.ResultParam = new ScenarioItemDice() { scenarioItemEnum = selectItem };
                        Close();
                    };
                }
            }
        }

        private void OnClickItem(ScenarioItemEnum item) {
            ScenarioItem scenarioItem = scenarioItems.Find(p => p.scenarioItemEnum == item);
            Find<EffectManager>("ApplyBtn").Set(false);
            Find<UIButton>("ApplyBtn").isEnabled = false;
            Find<UILabel>("ApplyBtn/Label").ButtonGrayed4(false);

            bool isUseItem = true;
            // An item tied to a team origin is unusable when that team's real slot has a linked
            // slot number; such a real slot must exist, or scenarioSlot is null.
            if (scenarioItem.scenarioTeamOrigin != null) {

                ScenarioSlot scenarioSlot = scenarioSlots.Find(p => p.teamOrigin == scenarioItem.scenarioTeamOrigin && p.real);
                if (scenarioSlot.linkedSlotNum != null)
                    isUseItem = false;
            }

            Find("Info/On").SetActive(true);
            Find("Info/Off").SetActive(false);
            Find<EffectManager>("ApplyBtn").Set(scenarioItem.amount > 0 && isUseItem);
            Find<UIButton>("ApplyBtn").isEnabled = scenarioItem.amount > 0 && isUseItem;
            Find<UILabel>("ApplyBtn/Label").ButtonGrayed4(scenarioItem.amount > 0 && isUseItem);

            // First branch: nothing is selected yet, or the clicked item can't be applied. Else
            // branch: an applicable item is clicked while something is selected, which toggles or
            // switches the selection.
            if ((selectItem == null || scenarioItem.amount <= 0 || item == ScenarioItemEnum.RESET_PLAYER_COOLTIME || !isUseItem)) {
                if (item != ScenarioItemEnum.RESET_PLAYER_COOLTIME) {
                    if (selectItem != null) {
                        if (selectItem != ScenarioItemEnum.RESET_PLAYER_COOLTIME) {
                            Find("Item/{0}/Selection", selectItem).SetActive(false);
                        }
                    }
                    // An item that is out of stock or unusable still becomes selectItem, but its
                    // marker stays hidden.
                    selectItem = item;
                    Find("Item/{0}/Selection", item).SetActive(scenarioItem.amount > 0 && isUseItem);
                }
                else {
                    // RESET_PLAYER_COOLTIME only shows its info; any selection is cleared and
                    // apply stays disabled.
                    if (selectItem != null) {
                        Find("Item/{0}/Selection", selectItem).SetActive(false);
                        selectItem = null;
                    }
                    Find<EffectManager>("ApplyBtn").Set(false);
                    Find<UIButton>("ApplyBtn").isEnabled = false;
                    Find<UILabel>("ApplyBtn/Label").ButtonGrayed4(false);
                }
                DrawItemInfo(scenarioItem);
            }
            else {
                Find("Item/{0}/Selection", selectItem).SetActive(false);
                // Clicking the selected item again deselects it and returns the info panel to its
                // empty state.
                if (selectItem == item) {
                    selectItem = null;
                    Find("Info/On").SetActive(false);
                    Find("Info/Off").SetActive(true);
                }
                else {
                    selectItem = item;
                    Find("Item/{0}/Selection", item).SetActive(scenarioItem.amount > 0);
                    DrawItemInfo(scenarioItem);
                }

            }
        }

        private void DrawItemInfo(ScenarioItem scenarioItem) {
            Find<UITexture>("Info/On/Item").mainTexture = ResourceLoader.Instance.LoadFrom<Texture>("item", scenarioItem.resourceInfo.imageSmallFileName);
            Find<UILabel>("Info/On/Title").text = scenarioItem.resourceInfo.itemNameJp;
            Find<UILabel>("Info/On/Des").text = scenarioItem.resourceInfo.description;
        }

        private void DrawItem() {
            Find<EffectManager>("ApplyBtn").Set(false);
            Find<UIButton>("ApplyBtn").isEnabled = false;
            Find<UILabel>("ApplyBtn/Label").ButtonGrayed4(false);
            Find("Info/On").SetActive(false);
            Find("Info/Off").SetActive(true);
            foreach(ScenarioItemEnum item in Enum.GetValues(typeof(ScenarioItemEnum))) {
                GameObject obj = Find("Item/{0}", item);
                // Each enum value needs an entry in scenarioItems, because the result is used
                // without a null check.
                ScenarioItem scenarioItem = scenarioItems.Find(p => p.scenarioItemEnum == item);
                bool isUseItem = true;
                if (scenarioItem.scenarioTeamOrigin != null) {
                    ScenarioSlot scenarioSlot = scenarioSlots.Find(p => p.teamOrigin == scenarioItem.scenarioTeamOrigin && p.real);
                    if (scenarioSlot.linkedSlotNum != null)
                        isUseItem = false;
                }

                // Usable items get the first background at full opacity; the rest get the second
                // background at alpha 77 of 255, about 30%, on the sprite and on every button
                // state.
                obj.GetComponent<UISprite>().spriteName = scenarioItem.amount > 0 && isUseItem ? "com_item_bg_01" : "com_item_bg_02";
                obj.GetComponent<UISprite>().color = scenarioItem.amount > 0 && isUseItem ? new Color32(255, 255, 255, 255) : new Color32(255, 255, 255, 77);
                obj.GetComponent<UIButton>().hover = scenarioItem.amount > 0 && isUseItem ? new Color32(255, 255, 255, 255) : new Color32(255, 255, 255, 77);
                obj.GetComponent<UIButton>().pressed = scenarioItem.amount > 0 && isUseItem ? new Color32(255, 255, 255, 255) : new Color32(255, 255, 255, 77);
                obj.GetComponent<UIButton>().defaultColor = scenarioItem.amount > 0 && isUseItem ? new Color32(255, 255, 255, 255) : new Color32(255, 255, 255, 77);

                obj.Find<UILabel>("Label").text = scenarioItem.amount.ToString();
                obj.Find<UITexture>("Texture").mainTexture = ResourceLoader.Instance.LoadFrom<Texture>("item", scenarioItem.resourceInfo.imageSmallFileName);
                // RESET_PLAYER_COOLTIME's marker is left untouched, and OnClickItem never toggles
                // it either.
                if (item != ScenarioItemEnum.RESET_PLAYER_COOLTIME)
                    obj.Find("Selection").SetActive(false);
            }
        }
    }
}
