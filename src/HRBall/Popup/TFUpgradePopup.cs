/*
 * Shows the cost of raising one team facility by a level and sends the upgrade request. Open
 * stores the slot, facility and parts inventory, takes the current view as a TeamFacilitiesView,
 * fills every widget through SetInfo and then shows the layer. SetInfo draws the current and next
 * level side by side and asks SetPartsInfo whether every parts count is met. The upgrade button is
 * enabled only when the parts suffice and the user's gold is above the gold cost. A click starts
 * PostTeamFacilitiesUpgrade, which posts to the server, refreshes the view's material alarm and
 * closes the popup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Valvador.NGUI;
using Valvador.Http;
using Valvador.Resource;
using HRBall.DataModel;
using HRBall.View;
using Valvador.UI;

namespace HRBall.Popup
{
    public class TFUpgradePopup : NGUIPopup
    {
        /// <summary>
        /// Slot the facility sits in; GetDescription reads it to choose the batter or pitcher
        /// wording.
        /// </summary>
        private TeamFacilitySlot slot = default(TeamFacilitySlot);
        private TeamFacility teamFacility = null;
        private TeamFacilityInventory teamFacilityInventory = null;
        private TeamFacilitiesView view = null;

        /// <summary>
        /// Level at which SetPartsInfo stops looking up the next level's cost and draws every part
        /// dimmed.
        /// </summary>
        private int maxTeamFacilityLevel = 5;

        public TFUpgradePopup()
        {
        }

        public PopupState Open(TeamFacilitySlot slot, TeamFacility teamFacility
                               , TeamFacilityInventory teamFacilityInventory)
        {
            SoundManager.Instance.PlaySoundByKey("SHOW_TF");
            
            this.slot = slot;
            this.teamFacility = teamFacility;
            this.teamFacilityInventory = teamFacilityInventory;
            // Kept so the upgrade coroutine can refresh the view's material alarm once the request
            // ends.
            view = UIManager.Instance.CurrentView as TeamFacilitiesView;
            
            // Widgets are filled before ShowLayer, so the popup appears with the numbers already
            // set.
            SetInfo();
            
            this.ShowLayer();
            
            return state;
        }
        
        protected override void OnFirstShow()
        {
            base.OnFirstShow();

            EventDelegate.Add(Find<UIButton>("UpgradeBtn").onClick, OnClickUpgrade);
        }

        private void SetInfo()
        {
            // Cost row for the upgrade is LEVEL1 plus the current level: a level 2 facility reads
            // the entry two steps past LEVEL1, the same offset SetPartsInfo uses below the level
            // cap.
            TeamFacilityLevel buildCostType = (TeamFacilityLevel)((int)TeamFacilityLevel.LEVEL1 + teamFacility.level);

            SetUpgradeInfo(Find("Before"), teamFacility.type, teamFacility.level);
            // The After block uses level + 1, so GetDescription yields the bonus the upgrade would
            // give.
            SetUpgradeInfo(Find("After"), teamFacility.type, teamFacility.level + 1);

            // False when any part count falls short; it also gates the button below.
            bool isParts = SetPartsInfo(teamFacility.type);

            Find<UISprite>("Frame/icon").spriteName = teamFacility.type.GetSpriteName();
            
            // Enabled only when gold strictly exceeds buildGoldCost and the parts suffice; gold
            // equal to the cost counts as too little. The same test picks the button sprite, label
            // style and effect on the next three lines.
            Find<UIButton>("UpgradeBtn").isEnabled = CommonData.propertyData.facilityBuildCost[buildCostType].buildGoldCost >= CommonData.user.gold ? false : isParts;
            Find<UISprite>("UpgradeBtn/Sprite").spriteName = CommonData.propertyData.facilityBuildCost[buildCostType].buildGoldCost >= CommonData.user.gold || !isParts ? "com_TextFrame_00_off" : "com_TextFrame_00_on";
            LableStyles.ButtonGrayed4(Find<UILabel>("UpgradeBtn/Label"), CommonData.propertyData.facilityBuildCost[buildCostType].buildGoldCost >= CommonData.user.gold ? false : isParts);
            Find<EffectManager>("UpgradeBtn").Set(CommonData.propertyData.facilityBuildCost[buildCostType].buildGoldCost >= CommonData.user.gold ? false : isParts);
            

            // Text
            int hour = 0;
            int min = 0;

            // buildTimeMin splits into hours and minutes: 90 gives hour 1 and min 30, 45 gives
            // hour 0 and min 45.
            hour = (CommonData.propertyData.facilityBuildCost[buildCostType].buildTimeMin / 60);
            min = (CommonData.propertyData.facilityBuildCost[buildCostType].buildTimeMin % 60);

            // The minutes-only text is used just when there are no hours but some minutes; a total
            // of 0, like any value with hours, takes the hour-and-minute format.
            if (hour == 0 && min != 0)
            {
                Find<UILabel>("Frame/Time/Label").text = string.Format("{0} : {1}", Localization.Get("teamFacility_popup_construction_text05"), string.Format(Localization.Get("teamFacility_friend_common_training_text08"), min));
            }
            else
            {
                Find<UILabel>("Frame/Time/Label").text = string.Format("{0} : {1}", Localization.Get("teamFacility_popup_construction_text05"), string.Format(Localization.Get("teamFacility_friend_common_training_text09"), hour, min));
            }
            
            // N0 adds group separators and drops decimals, e.g. 12345 shows as 12,345 in an
            // English culture.
            Find<UILabel>("UpgradeBtn/Gold").text = CommonData.propertyData.facilityBuildCost[buildCostType].buildGoldCost.ToString("N0");
        }

        private void SetUpgradeInfo(GameObject go, TeamFacilityType type, int level)
        {
            // The label joins the ability name, "Lv." and the level with no space between them.
            UIUtils.Find<UILabel>(go, "Name").text = I18nUtils.GetAbilityNameFromTeamFacilityType(type) + "Lv." + level;
            UIUtils.Find<UILabel>(go, "Description").text = GetDescription(type, level);
        }

        private string GetDescription(TeamFacilityType type, int level)
        {
            // The bonus comes from the FIELDER_LEVEL1 sequence offset by level - 1: level 1 maps
            // to FIELDER_LEVEL1 and level 3 to two entries past it. The slot only chooses the
            // wording.
            int param = CommonData.propertyData.facilityAddAbility[(TeamFacilityAddAbility)((int)TeamFacilityAddAbility.FIELDER_LEVEL1 + (level - 1))];
            string toKindBaseOfTFS = string.Empty;
            string abilityName = string.Empty;

            abilityName = I18nUtils.GetAbilityNameFromTeamFacilityType(type);

            if (slot.IsBatter())
            {
                toKindBaseOfTFS = Localization.Get("lineup_info_combinationSkill_text02");
            }
            else
            {
                toKindBaseOfTFS = Localization.Get("lineup_info_combinationSkill_text03");
            }
            
            // NGUI colour tags follow the ability name: [-] ends the current colour and [FF4040FF]
            // starts a red one, so the text after it in the localized format renders red until it
            // is closed.
            return string.Format("{0}", string.Format(Localization.Get("teamFacility_popup_construction_text12"), toKindBaseOfTFS, abilityName + "[-][FF4040FF]", param.ToString()));
        }

        private bool SetPartsInfo(TeamFacilityType type)
        {
            // Stays true when the inventory has no parts entry for this type, since then the loop
            // is skipped and no widget is touched.
            bool result = true;

            TeamFacilityParts parts = teamFacilityInventory.GetParts(type);

            if (parts != null)
            {
                // Each TeamFacilityPartsType value gets one row under Item/<parts name>. Only A to
                // E have a cost field, so any other value would need 0.
                foreach (TeamFacilityPartsType partsType in Enum.GetValues(typeof(TeamFacilityPartsType)))
                {
                    int needAmount = 0;
                    bool enoughAmount = false;

                    TeamFacilityLevel buildCostType = TeamFacilityLevel.LEVEL1;

                    // At or above the cap the cost lookup stays on LEVEL1, and the rows are then
                    // drawn dimmed and without effect whatever the counts.
                    if(teamFacility.level < maxTeamFacilityLevel)
                    {
                        buildCostType = (TeamFacilityLevel)((int)TeamFacilityLevel.LEVEL1 + teamFacility.level);
                    }

                    switch (partsType)
                    {
                        case TeamFacilityPartsType.A:
                            needAmount = CommonData.propertyData.facilityBuildCost[buildCostType].partsAAmount;
                            break;
                        case TeamFacilityPartsType.B:
                            needAmount = CommonData.propertyData.facilityBuildCost[buildCostType].partsBAmount;
                            break;
                        case TeamFacilityPartsType.C:
                            needAmount = CommonData.propertyData.facilityBuildCost[buildCostType].partsCAmount;
                            break;
                        case TeamFacilityPartsType.D:
                            needAmount = CommonData.propertyData.facilityBuildCost[buildCostType].partsDAmount;
                            break;
                        case TeamFacilityPartsType.E:
                            needAmount = CommonData.propertyData.facilityBuildCost[buildCostType].partsEAmount;
                            break;
                    }

                    string colorText = string.Empty;

                    // Enough parts shows the count in green, e.g. 4 owned against 3 needed. A
                    // shortfall keeps plain text and turns the overall result false, which
                    // disables the upgrade button.
                    if(parts.GetPartsCount(partsType) >= needAmount)
                    {
                        colorText = "[00FF00FF]" +  parts.GetPartsCount(partsType) + "[-]";
                        enoughAmount = true;
                    }
                    else
                    {
                        result = false;
                        colorText = parts.GetPartsCount(partsType).ToString();
                    }

                    Find<UITexture>("Item/{0}/Texture", partsType.GetPartsName()).mainTexture = ResourceLoader.Instance.LoadFrom<Texture>("item", type.GetPartsIconName(partsType));
                    // Alpha 51 of 255 (about 20%) dims the icon when the facility is capped or the
                    // part is short.
                    Find<UITexture>("Item/{0}/Texture", partsType.GetPartsName()).color = teamFacility.level >= maxTeamFacilityLevel || !enoughAmount ? new Color32(255, 255, 255, 51) : new Color32(255, 255, 255, 255);
                    Find<UISprite>("Item/{0}", partsType.GetPartsName()).spriteName = teamFacility.level >= maxTeamFacilityLevel || !enoughAmount ? "com_item_bg_02" : "com_item_bg_01";
                    // Reads owned/needed with the needed part in light blue, e.g. 2[00B0FFFF]/5[-]
                    // for 2 of 5.
                    Find<UILabel>("Item/{0}/Label", partsType.GetPartsName()).text = string.Format("{0}[00B0FFFF]/{1}[-]", colorText, needAmount);
                    Find<EffectManager>("Item/{0}/Texture", partsType.GetPartsName()).Set(teamFacility.level >= maxTeamFacilityLevel ? false : enoughAmount);
                }
            }

            return result;
        }

        /// <summary>
        /// Posts the team facility upgrade.
        /// </summary>
        /// <returns>The team facility upgrade.</returns>
        private IEnumerator PostTeamFacilitiesUpgrade()
        {
            // Loading stays on for the whole request and is cleared in finally.
            Loading = true;

            try
            {
                // Params
                Dictionary<string, object> parameter = new Dictionary<string, object>();
                parameter.Add("userId", CommonData.user.userId);
                parameter.Add("base64", false);

                // The body carries only the user id and base64 false; no slot or facility field is
                // included.
                using (HttpRequest r = HttpApi.Request("POST", "/team_facilities/upgrade", parameter))
                {
                    yield return StartCoroutine(r.Send());
                    if (r.State == HttpRequestStates.Done)
                    {
                        // On a Done request the facility list is rebuilt from the response; other
                        // states are only logged.
                        CommonData.registerTeamFacilityList(r);
                    }
                    else
                    {
                        Debug.LogWarning("PostTeamFacilitiesUpgrade fail." + r.State.ToString());
                    }
                }

                // Runs after success and failure alike, since the request outcome is not checked
                // here.
                view.UpdateMaterialRedAlarmInfo();
            }
            finally
            {
                Loading = false;

                // Close sits in finally, so the popup closes once the request ends, whether it
                // succeeded or not.
                Close();
            }
        }

        private void OnClickUpgrade()
        {
            StartCoroutine("PostTeamFacilitiesUpgrade");
        }
    }
}
