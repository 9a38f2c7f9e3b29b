/*
 * Shows why an empty facility slot cannot be built yet: Open stores the slot and the batter flag,
 * fills in the title and the slot's extension requirements, then shows the layer.
 */
using HRBall.DataModel;
using Valvador.UI;
using Valvador.NGUI;

namespace HRBall.Popup
{
    /// <summary>
    /// チーム施設拡張説明ポップアップ
    /// </summary>
    public class TFImpossibleConstructPopup : NGUIPopup
    {
        /// <summary>
        /// スロット
        /// </summary>
        TeamFacilitySlot slot;
        /// <summary>
        /// 野手か
        /// </summary>
        bool isBatter = true;

        /// <summary>
        /// ポップアップを開く
        /// </summary>
        public PopupState Open(TeamFacilitySlot slot, bool isBatter)
        {
            SoundManager.Instance.PlaySoundByKey("SHOW_ERR_TF");
            this.slot = slot;
            this.isBatter = isBatter;
            SetInfo();
            ShowLayer();
            
            return state;
        }

        /// <summary>
        /// 情報をセットする
        /// </summary>
        void SetInfo()
        {
            // Keeps the last three digits of the enum value as the slot number, so 2005 gives 5.
            int slotNo = (int)slot % 1000;
            string title = isBatter ? Localization.Get("teamFacility_batter_empty") : Localization.Get("teamFacility_pitcher_empty");
            Find<UILabel>("Frame/Title/Label").text = string.Format(title, slotNo);

            // The fame needed uses N0 grouping, so 12000 shows as 12,000 where the culture groups
            // with commas. The slot must be a key in facilitySlotExtendCondition.
            Find<UILabel>("Info/NeedFame").text = CommonData.propertyData.facilitySlotExtendCondition[slot].needTeamFame.ToString("N0");
            Find<UILabel>("Info/Condition").text = CommonData.propertyData.facilitySlotExtendCondition[slot].extendCondition;
        }

    }
}
