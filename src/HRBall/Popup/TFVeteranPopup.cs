/*
 * Lets the player fill up to five veteran slots of a batter or pitcher facility and hands the
 * resulting id list back to the caller. Open copies the given ids and the count of open slots.
 * OnShow and every edit redraw all slots through SetVeteranInfo, which puts the ids in order into
 * the slot DataHolders and gives each slot a state: registered, open but empty, or locked. Equip
 * and Change open TFTrainingSelectPopup and edit veteranIds when it returns OK, while Remove asks
 * the server first and edits the list on success. OnResult writes the final list into the popup
 * state's result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Valvador.NGUI;
using Valvador.Http;
using HRBall.DataModel;
using Valvador.Data;
using Valvador.UI;

namespace HRBall.Popup
{
    public class TFVeteranPopup : NGUIPopup
    {
        /// <summary>
        /// Max means neither batter nor pitcher. With it the Regist growth type and name labels are
        /// left as they were, and GetAbilityValue keeps FIELDER_LEVEL1.
        /// </summary>
        private TFVeteranPopupType type = TFVeteranPopupType.Max;
        private int openSlotCount = 0;
        /// <summary>
        /// One DataHolder per slot in index order, filled by OnFirstShow; every slot method indexes
        /// it by slot number.
        /// </summary>
        private List<DataHolder> dataHolders = new List<DataHolder>();
        /// <summary>
        /// Ids in slot order: entry i shows in slot i, so removing one shifts the later ones up a
        /// slot.
        /// </summary>
        private List<long> veteranIds = new List<long>();
        /// <summary>
        /// Number of slot widgets, VeteranItem_0 to VeteranItem_4.
        /// </summary>
        private int maxSlotCount = 5;
        
        public TFVeteranPopup()
        {
        }
        
        public PopupState<long[]> Open(TFVeteranPopupType type, long[] veteranIds, int openSlotCount)
        {
            SoundManager.Instance.PlaySoundByKey("SHOW_TF");
            
            this.type = type;
            // Copied into a new list, so edits here do not touch the caller's array.
            this.veteranIds = new List<long>(veteranIds);
            this.openSlotCount = openSlotCount;
            
            return ShowPopup<long[]>();
        }
        
        protected override void OnFirstShow()
        {
            base.OnFirstShow();
            
            for (int i = 0; i < maxSlotCount; ++i)
            {
                DataHolder dataHolder = Find<DataHolder>("VeteranList/VeteranItem_{0}", i);
                
                dataHolders.Add(dataHolder);
                
                // NGUI calls the method named here and passes parameters[0], so each button
                // reports its own slot index i. A fresh delegate per slot keeps the indices apart.
                EventDelegate callbackOnClickRemove = new EventDelegate(this, "OnClickRemove");
                
                callbackOnClickRemove.parameters[0] = new EventDelegate.Parameter();
                callbackOnClickRemove.parameters[0].value = i;
                
                EventDelegate.Add(Find<UIButton>("VeteranList/VeteranItem_{0}/RegistState/RemoveBtn", i).onClick, callbackOnClickRemove); 
                
                EventDelegate callbackOnClickChange = new EventDelegate(this, "OnClickChange");
                
                callbackOnClickChange.parameters[0] = new EventDelegate.Parameter();
                callbackOnClickChange.parameters[0].value = i;
                
                EventDelegate.Add(Find<UIButton>("VeteranList/VeteranItem_{0}/RegistState/ChangeBtn", i).onClick, callbackOnClickChange); 
                
                EventDelegate callbackOnClickEquip = new EventDelegate(this, "OnClickEquip");
                
                callbackOnClickEquip.parameters[0] = new EventDelegate.Parameter();
                callbackOnClickEquip.parameters[0].value = i;
                
                EventDelegate.Add(Find<UIButton>("VeteranList/VeteranItem_{0}/UnlockState/EquipBtn", i).onClick, callbackOnClickEquip); 
            }
        }
        
        protected override void OnShow()
        {
            SetVeteranInfo();
        }

        protected override void OnResult (PopupResults result)
        {
            // Set before the base call so the caller reads the current id list together with any
            // result.
            state.ResultParam = veteranIds.ToArray();
            
            base.OnResult (result);
        }

        private void SetVeteranPlayerInfo()
        {
            for (int i = 0; i < maxSlotCount; ++i)
            {
                Player player = null;

                // Slots past the end of the id list get null and show as empty.
                if (i < veteranIds.Count)
                {
                    player = CommonData.FindPlayer(veteranIds[i]);
                }

                dataHolders[i].Data = player;
            }
        }

        private void SetVeteranInfo()
        {
            SetVeteranPlayerInfo();

            if (type == TFVeteranPopupType.Batter)
            {
                Find<UILabel>("Frame/Title/Label").text = Localization.Get("teamFacility_popup_veteran_batter_title01");
            }
            else
            {
                Find<UILabel>("Frame/Title/Label").text = Localization.Get("teamFacility_popup_veteran_pitcher_title01");
            }
            
            for (int i = 0; i < maxSlotCount; ++i)
            {
                // With openSlotCount 3, slot index 3 is locked even if an id exists for it. An
                // open slot shows as registered only when its holder got a player.
                if (i < openSlotCount)
                {
                    if (dataHolders[i].Data != null)
                    {
                        SetRegistStateInfo(i);
                    }
                    else
                    {
                        SetUnlockStateInfo(i);
                    }
                }
                else 
                {
                    SetLockStateInfo(i);
                }
                
                // Every redraw turns the slot effects off; the equip and change callbacks switch
                // one back on after their own redraw.
                Find<EffectManager>("VeteranList/VeteranItem_{0}/RegistState/Slot/Effect", i).Set(false);
            }
        }

        private void SetRegistStateInfo(int index)
        {
            UIUtils.Find(dataHolders[index], "RegistState").SetActive(true);
            UIUtils.Find(dataHolders[index], "UnlockState").SetActive(false);
            UIUtils.Find(dataHolders[index], "LockState").SetActive(false);
            
            Player player = dataHolders[index].Data as Player;

            // No labels are written when the holder carries something other than a Player.
            if (player != null)
            {
                UIUtils.Find<UILabel>(dataHolders[index], "RegistState/Level").text = "Lv." + player.level;

                switch (type)
                {
                    case TFVeteranPopupType.Batter:
                    {
                        // Growth type text is blue for batters and red for pitchers; the name is
                        // set the same way for both.
                        NGUIUtils.Text(UIUtils.Find<UILabel>(dataHolders[index], "RegistState/GrowthType"), new Color32(0, 210, 255, 255), player.growthType.ToLocalizedString());
                        NGUIUtils.Text(UIUtils.Find<UILabel>(dataHolders[index], "RegistState/Name"), player.DisplayName);
                        break;
                    }
                   
                    case TFVeteranPopupType.Pitcher:
                    {
                        NGUIUtils.Text(UIUtils.Find<UILabel>(dataHolders[index], "RegistState/GrowthType"), new Color32(200, 0, 80, 255), player.growthType.ToLocalizedString());
                        NGUIUtils.Text(UIUtils.Find<UILabel>(dataHolders[index], "RegistState/Name"), player.DisplayName);
                        break;
                    }
                }

                UIUtils.Find<UILabel>(dataHolders[index], "RegistState/AbilityType").text = string.Format(Localization.Get("teamFacility_popup_abilityBuff_text01"), GetAbilityNameFromGrowthType(player.growthType));
                UIUtils.Find<UILabel>(dataHolders[index], "RegistState/AbilityValue").text = GetAbilityValue(player.level);
            }
        }

        private void SetUnlockStateInfo(int index)
        {
            UIUtils.Find(dataHolders[index], "RegistState").SetActive(false);
            UIUtils.Find(dataHolders[index], "UnlockState").SetActive(true);
            UIUtils.Find(dataHolders[index], "LockState").SetActive(false);
        }

        private void SetLockStateInfo(int index)
        {
            UIUtils.Find(dataHolders[index], "RegistState").SetActive(false);
            UIUtils.Find(dataHolders[index], "UnlockState").SetActive(false);
            UIUtils.Find(dataHolders[index], "LockState").SetActive(true);

            // The requirement row for a slot is VETERAN1 plus its index, so slot 2 reads the entry
            // two steps past VETERAN1. The labels show that row's needed team fame and its extend
            // condition text.
            UIUtils.Find<UILabel>(dataHolders[index], "LockState/Label").text = string.Format(Localization.Get("teamFacility_popup_veteran_text01"), CommonData.propertyData.facilitySlotExtendCondition[(TeamFacilitySlot)((int)TeamFacilitySlot.VETERAN1 + index)].needTeamFame);
            UIUtils.Find<UILabel>(dataHolders[index], "LockState/Condition").text = string.Format(CommonData.propertyData.facilitySlotExtendCondition[(TeamFacilitySlot)((int)TeamFacilitySlot.VETERAN1 + index)].extendCondition);
        }

        private string GetAbilityValue(int playerLevel)
        {
            // Integer division groups levels in steps of 30. Level 75 gives rank 2, which selects
            // the LEVEL1 entry plus 1 for the popup's type, and levels 30 to 59 select LEVEL1
            // itself.
            int rank = playerLevel / 30;
            TeamFacilityAddAbility addAbility = TeamFacilityAddAbility.FIELDER_LEVEL1;

            if (type == TFVeteranPopupType.Batter)
            {
                addAbility = (TeamFacilityAddAbility)((int)TeamFacilityAddAbility.FIELDER_LEVEL1 + (rank - 1));
            }
            else if (type == TFVeteranPopupType.Pitcher)
            {
                addAbility = (TeamFacilityAddAbility)((int)TeamFacilityAddAbility.PITCHER_LEVEL1 + (rank - 1));
            }

            // Shown with a leading plus, e.g. +5 for a stored value of 5.
            return "+" + CommonData.propertyData.facilityAddAbility[addAbility];
        }

        private string GetAbilityNameFromGrowthType(PlayerGrowthType growthType)
        {
            // Each growth type maps to the ability of the same name. An unmatched type returns
            // null, which string.Format renders as empty text.
            switch (growthType)
            {
                case PlayerGrowthType.CONTACT:
                    return PlayerAbilityType.CONTACT.ToLocalizedString();
                case PlayerGrowthType.POWER:
                    return PlayerAbilityType.POWER.ToLocalizedString();
                case PlayerGrowthType.EYE:
                    return PlayerAbilityType.EYE.ToLocalizedString();
                case PlayerGrowthType.RUNNING:
                    return PlayerAbilityType.RUNNING.ToLocalizedString();
                case PlayerGrowthType.FIELDING:
                    return PlayerAbilityType.FIELDING.ToLocalizedString();
                case PlayerGrowthType.CONTROL:
                    return PlayerAbilityType.CONTROL.ToLocalizedString();
                case PlayerGrowthType.MOVEMENT:
                    return PlayerAbilityType.MOVEMENT.ToLocalizedString();
                case PlayerGrowthType.STAMINA:
                    return PlayerAbilityType.STAMINA.ToLocalizedString();
                case PlayerGrowthType.MENTAL:
                    return PlayerAbilityType.MENTAL.ToLocalizedString();
                case PlayerGrowthType.OFFSPEED:
                    return PlayerAbilityType.OFFSPEED.ToLocalizedString();
                default:
                    return null;
            }
        }
        
        private void OnRegisterVeteran(long id)
        {
            // Appended at the end, so the new veteran shows in the first slot after the existing
            // ids, whichever slot was clicked.
            veteranIds.Add(id);
           
            SetVeteranInfo();
        }
        
        private void OnChangeVeteran(long curId, long changeId)
        {
            // Remove drops the first matching id and Add appends the new one, so the replacement
            // moves to the last filled slot: changing a to d in [a, b, c] gives [b, c, d].
            veteranIds.Remove(curId);
            veteranIds.Add(changeId);
            
            SetVeteranInfo();
        }

        /// <summary>
        /// Deletes the team facilities veteran.
        /// </summary>
        /// <returns>The team facilities veteran.</returns>
        private IEnumerator DeleteTeamFacilitiesVeteran(long playerId)
        {
            Loading = true;

            try
            {
                // Params
                var param = new Dictionary<string, object>();
                param.Add("userId", CommonData.user.userId);
                param.Add("playerId", playerId);
                param.Add("base64", false);

                using (HttpRequest r = HttpApi.Request("POST", "/team_facilities/delete_player", param))
                {
                    yield return StartCoroutine(r.Send());
                    // The warning covers states other than Done. The list changes only when
                    // IsSucceeded holds, which is checked on its own.
                    if (r.State != HttpRequestStates.Done)
                    {
                        Debug.LogWarning("DeleteTeamFacilitiesVeteran fail." + r.State.ToString());
                    }
                    if (r.IsSucceeded)
                    {
                        // Removed by value, then all slots are redrawn so the later veterans move
                        // up.
                        veteranIds.Remove(playerId);
                        SetVeteranInfo();
                    }
                }
            }
            finally
            {
                // Loading is cleared even when the request fails; the popup stays open.
                Loading = false;
            }
        }
        
        public void OnClickGuideBtn()
        {
            UIManager.Instance.Popup<GuidePopup>().Open("Veteran");
        }
        
        private void OnClickRemove(int index)
        {
            // The local id list and slots drop the veteran once the server has removed him.
            StartCoroutine("DeleteTeamFacilitiesVeteran", veteranIds[index]);
        }
        
        private void OnClickEquip(int index)
        {
            // Batter popups ask the select popup for training mode; pitcher and Max popups do not.
            bool isTraining = false;
            
            if(type == TFVeteranPopupType.Batter)
            {
                isTraining = true;
            }
            
            // Register mode with 0 as the current id, since no veteran is being replaced.
            PopupState<long> popup = UIManager.Instance.Popup<TFTrainingSelectPopup>().Open(TFTrainingSelectPopupType.Register, true, 0, isTraining);
            
            // Runs only on OK. The chosen id is appended, and the clicked slot's effect is lit
            // after the redraw has turned all effects off.
            popup.OnOK = p => 
            {
                OnRegisterVeteran(popup.ResultParam);
                
                Find<EffectManager>("VeteranList/VeteranItem_{0}/RegistState/Slot/Effect", index).Set(true);
            };
            
        }
        
        private void OnClickChange(int index)
        {
            bool isTraining = false;
            
            if(type == TFVeteranPopupType.Batter)
            {
                isTraining = true;
            }
            
            // Change mode passes the id now in the slot, so the select popup knows which veteran
            // is replaced.
            PopupState<long> popup = UIManager.Instance.Popup<TFTrainingSelectPopup>().Open(TFTrainingSelectPopupType.Change, true, veteranIds[index], isTraining);
            
            popup.OnOK = p => 
            {
                // veteranIds[index] is read again when OK fires, from the list as it is at that
                // moment.
                OnChangeVeteran(veteranIds[index], popup.ResultParam);
                
                Find<EffectManager>("VeteranList/VeteranItem_{0}/RegistState/Slot/Effect", index).Set(true);
            };
            
        }
    }
}
