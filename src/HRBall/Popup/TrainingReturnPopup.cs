/*
 * Shows the rewards from returning all training at once, and lets each row flip between a reward
 * view and an ability comparison. The static Open posts the return-all request and passes the
 * rewards, plus players gathered before the request, to the instance Open. OnShow binds the
 * rewards, and rows are filled in full while isFirst is set. Afterwards the group button only
 * flips buttonsState and rebinds the list. Closing reopens the training status popup.
 */
namespace HRBall.Popup
{
    using DataModel;
    using HRBall.Components;
    using Valvador;
    using Valvador.Data;
    using Valvador.NGUI;
    using Valvador.UI;
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class TrainingReturnPopup : NGUIPopup
    {
        /// <summary>
        /// Which group each row shows; its value of 1 or 2 also drives the rotation angle and the
        /// Number label.
        /// </summary>
        private ButtonsState buttonsState;
        /// <summary>
        /// True from Open until OnShow has bound the list; only renders made while it is true fill
        /// in the row contents.
        /// </summary>
        private bool isFirst;
        private List<TrainingReward> trainingRewards;
        /// <summary>
        /// Players gathered before the return request, used as the before values for level and
        /// abilities.
        /// </summary>
        private List<Player> trainingList;

        public static void Open(List<Player> trainingList)
        {
            UIManager.Instance.WaitForResponse<List<TrainingReward>>(HttpApi.PostTeamFacilitiesReturnAllTraining(), delegate (List<TrainingReward> res) {
                UIManager.Instance.Popup<TrainingReturnPopup>().Open(res, trainingList);
            });
        }

        public PopupState Open(List<TrainingReward> trainingRewards, List<Player> trainingList)
        {
            this.trainingRewards = trainingRewards;
            this.trainingList = trainingList;
            this.buttonsState = ButtonsState.Reward;
            this.isFirst = true;
            return base.ShowPopup();
        }

        private void OnClickGroupButton()
        {
            // The start angle comes from the current state: Reward gives Min(0, -1) = -1 and
            // Ability gives -180. After toggling, the target is 0 or -180, so Reward to Ability
            // tweens from -1 to -180, and the reverse from -180 to 0.
            Vector3 eulerAngles = new Vector3(0f, 0f, (float) Mathf.Min(-180 * (((int) this.buttonsState) - 1), -1));
            if (buttonsState == ButtonsState.Reward)
            {
                this.buttonsState = ButtonsState.Ability;
            }
            else
            {
                this.buttonsState = ButtonsState.Reward;
            }
            Vector3 euler = new Vector3(0f, 0f, (float) (-180 * (((int) this.buttonsState) - 1)));
            base.Find<Transform>("GroupButton/Rotate").eulerAngles = eulerAngles;
            TweenRotation.Begin(base.Find("GroupButton/Rotate"), 0.2f, Quaternion.Euler(euler));
            // Reassigns the same list after the state change; isFirst is already false here, so
            // OnDrawReward only switches the groups and labels.
            base.Find<DataHolder>("List/Scroll/Data").Data = this.trainingRewards;
        }

        protected override void OnFirstShow()
        {
            EventDelegate.Add(base.Find<UIButton>("GroupButton").onClick, new EventDelegate.Callback(this.OnClickGroupButton));
            base.Find<DataScrollPanel>("List/Scroll/Data").RenderItem = new DataPanel.RenderItemDelegate(this.OnDrawReward);
        }

        protected override void OnResult(PopupResults result)
        {
            // On any result the training status popup is reopened before the base handling, and it
            // refetches the friends' training status.
            TrainingStatusPopup.Open();
            base.OnResult(result);
        }

        protected override void OnShow()
        {
            base.Find<DataHolder>("List/Scroll/Data").Data = this.trainingRewards;
            this.isFirst = false;
        }

        private void OnDrawReward(GameObject go, object value)
        {
            if (isFirst)
            {
                TrainingReward trainingReward = value as TrainingReward;
                // The old player comes from trainingList and the new one from CommonData; the
                // level and ability increments are the differences between these two.
                Player oldPlayer = this.trainingList.Find(new Predicate<Player>(p => p.id == trainingReward.playerId));
                Player newPlayer = CommonData.FindPlayer(trainingReward.playerId);
                go.GetComponent<PlayerCardSlot>().OnDataChange(newPlayer);
                go.Find<UILabel>("Reward/Exp/Label").text = string.Format("{0:#,##0}", trainingReward.exp);
                go.Find<UILabel>("Reward/Before").text = string.Format("Lv.{0:#,##0}", oldPlayer.level);
                go.Find<UILabel>("Reward/After").text = string.Format("Lv.{0:#,##0}", newPlayer.level);
                Texture texture = SingletonMonoBehaviour<Valvador.Resource.ResourceLoader>.Instance.LoadFrom<Texture>("item", trainingReward.item.resourceInfo.imageSmallFileName);
                if (texture != null)
                {
                    go.Find<UITexture>("Reward/Item/Texture").mainTexture = texture;
                }
                else
                {
                    NGUIUtils.Load(go.Find<UITexture>("Reward/Item/Texture"), trainingReward.item.resourceInfo.imageSmallUrl, false);
                }
                // ASSET items show the amount bare and others as a count: 500 of an asset reads
                // "Name 500", while 3 items read "Name x3".
                if (trainingReward.item.itemType == "ASSET")
                {
                    go.Find<UILabel>("Reward/Name").text = trainingReward.item.resourceInfo.itemNameJp + string.Format(" {0}", trainingReward.item.amount);
                }
                else
                {
                    go.Find<UILabel>("Reward/Name").text = trainingReward.item.resourceInfo.itemNameJp + string.Format(" x{0}", trainingReward.item.amount);
                }
                go.Find<UILabel>("Reward/Des").text = trainingReward.item.resourceInfo.description;
                PlayerAbilityType[] types = PlayerAbilityTypeUtils.AllAbilities(newPlayer.PlayerOrigin.mainPosition);
                // Uses the first five abilities for the main position, so types must hold at least
                // five. The increment shows only when the value rose: 52 to 55 shows (+3).
                for (int i = 1; i <= 5; i++)
                {
                    PlayerAbilityType type = types[i - 1];
                    int oldValue = type.GetValue(oldPlayer.currentAbility);
                    int newValue = type.GetValue(newPlayer.currentAbility);
                    SpriteStyles.TableCell(go.Find<UISprite>("Ability/{0}", i), newPlayer.IsBatter, false);
                    SpriteStyles.TableCell2(go.Find<UISprite>("Ability/{0}/Sprite", i), newPlayer.IsBatter);
                    go.Find<UILabel>("Ability/{0}/Label", i).text = type.ToLocalizedString();
                    go.Find<UILabel>("Ability/{0}/Value", i).text = newValue.ToString();
                    go.Find("Ability/{0}/Increment", i).SetActive(newValue > oldValue);
                    go.Find<UILabel>("Ability/{0}/Increment", i).text = string.Format("(+{0})", newValue - oldValue);
                }
                go.Find<UILabel>("Ability/GrowthType").text = newPlayer.growthType.ToLocalizedString();
                go.Find<UILabel>("Ability/Name").text = newPlayer.DisplayName;
                go.Find<UILabel>("Ability/Level").text = "Lv." + newPlayer.level.ToString();
            }
            // Runs on every render, so each row and the button's label and Number (1 or 2) follow
            // buttonsState.
            go.Find("Reward").SetActive(this.buttonsState == ButtonsState.Reward);
            go.Find("Ability").SetActive(this.buttonsState == ButtonsState.Ability);
            base.Find<UILabel>("GroupButton/Label").text = (this.buttonsState != ButtonsState.Reward) ? Localization.Get("common_button_ability") : Localization.Get("common_button_trainingResult");
            base.Find<UILabel>("GroupButton/Number").text = ((int) this.buttonsState).ToString();
        }

        private enum ButtonsState
        {
            Reward = 1,
            Ability = 2
        }
    }
}
