/*
 * Shows an empty facility slot with a title built from the slot and a construct button that leads
 * into the construction manager popup. Open stores the slot and facility before showing; OnShow
 * sets the title and, during the build tutorial, points the tutorial at the construct button.
 */
using UnityEngine;
using Valvador;
using Valvador.UI;
using Valvador.NGUI;
using Valvador.Http;
using DataModel = HRBall.DataModel;
using View = HRBall.View;

namespace HRBall.Popup
{
    public class TFPossibleConstructPopup : NGUIPopup
    {
        public PopupState Open(DataModel.TeamFacilitySlot slot, DataModel.TeamFacility facility)
        {
            SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("SHOW_TF");

            this.slot = slot;
            this.facility = facility;

            ShowLayer();
            return state;
        }

        protected override void OnFirstShow()
        {
            base.OnFirstShow();

            EventDelegate.Add(Find<UIButton>("ConstrcutBtn").onClick, OnClickConstrcut);
        }

        protected override void OnShow()
        {
            base.OnShow();

            SetInfo();
        }

        private void SetInfo()
        {
            Find<UILabel>("Frame/Title/Label").text = GetPossibiliyLocalization();

            if (CommonData.user.tutorialTriggers != null)
            {
                if (CommonData.user.tutorialTriggers.Contains(DataModel.TutorialTrigger.BUILD_TEAM_FACILITY))
                {
                    // The tutorial popup is opened only if it is not already active, then the
                    // construct button's collider is added as a touch target.
                    var popup = UIManager.Instance.Popup<TutorialPopup>();
                    if (TutorialPopup.IsActive == false)
                    {
                        popup.Open();
                    }
                    popup.AddTouch(Find<BoxCollider>("ConstrcutBtn"));
                }
            }
        }

        private string GetPossibiliyLocalization()
        {
            string text = string.Empty;
            if (DataModel.TeamFacilitySlotUtils.IsBatter(this.slot))
            {
                text = Localization.Get("teamFacility_batter_empty");
            }
            else
            {
                text = Localization.Get("teamFacility_pitcher_empty");
            }

            // The title number is the slot's integer value modulo 1000, so a slot valued 1003
            // shows 3.
            int index = (int)this.slot % 1000;

            return string.Format(text, index);
        }

        /// <summary>
        /// Fetches the inventory first, since the manager popup needs it to open.
        /// </summary>
        private void OnClickConstrcut()
        {
            TFConstructManagerPopup.GetTeamFacilitiesInventory(OnGetTeamFacilitiesInventory);
        }

        private void OnGetTeamFacilitiesInventory(DataModel.TeamFacilityInventory res)
        {
            var state = UIManager.Instance.Popup<TFConstructManagerPopup>().Open(this.slot, this.facility, res);
            // OK in the manager is passed on as this popup's OK result, and closing the manager
            // closes this popup too.
            state.OnOK = p =>
            {
                OnResult(PopupResults.OK);
            };
            state.OnClose = p =>
            {
                Close();
            };
        }

        DataModel.TeamFacilitySlot slot;
        DataModel.TeamFacility facility;
    }
}
