/*
 * Confirms removal of a facility from a slot, showing the gold and parts refunded for its level.
 * Open stores the slot, facility and inventory and fills the labels before showing the layer. The
 * remove button starts a coroutine that sends the delete request and reloads the facilities data
 * through CommonData.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Valvador;
using Valvador.UI;
using Valvador.NGUI;
using Valvador.Http;
using DataModel = HRBall.DataModel;
using View = HRBall.View;

namespace HRBall.Popup
{
    public class TFRemovePopup : NGUIPopup
    {
        public PopupState Open(DataModel.TeamFacilitySlot slot, DataModel.TeamFacility teamFacility, DataModel.TeamFacilityInventory teamFacilityInventory)
        {
            SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("SHOW_TF");

            this.slot = slot;
            this.teamFacility = teamFacility;
            this.teamFacilityInventory = teamFacilityInventory;
            view = UIManager.Instance.CurrentView as View.TeamFacilitiesView;

            SetInfo();
            ShowLayer();
            return state;
        }

        protected override void OnFirstShow()
        {
            base.OnFirstShow();

            EventDelegate.Add(Find<UIButton>("RemoveBtn").onClick, OnClickRemvoe);
        }

        private void SetInfo()
        {
            // The facility's integer level is cast to TeamFacilityLevel to look up its build cost
            // entry, which holds the refund amounts.
            DataModel.TeamFacilityLevel level = (DataModel.TeamFacilityLevel)this.teamFacility.level;
            // The format groups thousands with no decimals, so a refund of 12345 shows as 12,345
            // after the localized prefix, and 0 shows as 0.
            Find<UILabel>("Frame/Gold/Gold").text = string.Format("{0} {1:##,##0}", Localization.Get("teamFacility_popup_destroy_text01"), CommonData.propertyData.facilityBuildCost[level].refundGold);
            SetPartsInfo(this.teamFacility.type, CommonData.propertyData.facilityBuildCost[level]);
        }

        /// <summary>
        /// The item cells are updated only if the inventory holds parts for this type; otherwise
        /// they keep whatever the prefab or an earlier open set. The counts shown are refund
        /// amounts from the level's cost entry, not the owned parts.
        /// </summary>
        private void SetPartsInfo(DataModel.TeamFacilityType type, DataModel.TeamFacilityBuildCostProperty property)
        {
            DataModel.TeamFacilityParts parts = this.teamFacilityInventory.GetParts(type);
            if (parts != null)
            {
                foreach (DataModel.TeamFacilityPartsType pt in System.Enum.GetValues(typeof(DataModel.TeamFacilityPartsType)))
                {
                    int count = 0;

                    DataModel.TeamFacilityLevel level = (DataModel.TeamFacilityLevel)this.teamFacility.level;
                    // Each of the five part types reads its own refund field; a value outside A to
                    // E leaves count at 0.
                    switch (pt)
                    {
                        case DataModel.TeamFacilityPartsType.A:
                            count = CommonData.propertyData.facilityBuildCost[level].refundPartsAAmount;
                            break;
                        case DataModel.TeamFacilityPartsType.B:
                            count = CommonData.propertyData.facilityBuildCost[level].refundPartsBAmount;
                            break;
                        case DataModel.TeamFacilityPartsType.C:
                            count = CommonData.propertyData.facilityBuildCost[level].refundPartsCAmount;
                            break;
                        case DataModel.TeamFacilityPartsType.D:
                            count = CommonData.propertyData.facilityBuildCost[level].refundPartsDAmount;
                            break;
                        case DataModel.TeamFacilityPartsType.E:
                            count = CommonData.propertyData.facilityBuildCost[level].refundPartsEAmount;
                            break;
                    }

                    // Cells are found by the part's name, so the prefab needs one Item child per
                    // part type.
                    Find<UITexture>("Item/{0}/Texture", DataModel.TeamFacilityPartsTypeUtils.GetPartsName(pt)).mainTexture = SingletonMonoBehaviour<Valvador.Resource.ResourceLoader>.Instance.LoadFrom<Texture>("item", DataModel.TeamFacilityTypeUtils.GetPartsIconName(type, pt));
                    Find<UILabel>("Item/{0}/Label", DataModel.TeamFacilityPartsTypeUtils.GetPartsName(pt)).text = count.ToString();
                }
            }
        }

        private void OnClickRemvoe()
        {
            // Started by method name, which lets Unity stop it by the same name.
            StartCoroutine("DeleteTeamFacilities");
        }

        /// <summary>
        /// Loading is always cleared and the popup always closed, whether the request succeeds,
        /// fails or the coroutine stops. A removal loads the facilities screen again; a failure
        /// goes to the game's error handling.
        /// </summary>
        IEnumerator DeleteTeamFacilities()
        {
            Loading = true;
            try
            {
                // The request is disposed only after the nested load coroutine has finished, since
                // the yield waits for it inside the using block.
                using (HttpRequest request = HttpApi.DeleteTeamFacilities(slot))
                {
                    yield return StartCoroutine(CommonData.LoadTeamFacilities(request));
                }
            }
            finally
            {
                Loading = false;
                Close();
            }
        }

        DataModel.TeamFacilitySlot slot;
        DataModel.TeamFacility teamFacility;
        DataModel.TeamFacilityInventory teamFacilityInventory;
        View.TeamFacilitiesView view;
    }
}
