/*
 * Shows a sub skill's icon, grade, name and description for a player, either with an overwrite
 * action or read-only. Open stores the player and skill, fills the labels, then shows the layer.
 * The overwrite button passes the same player and the skill's slot to the equip popup.
 */
using Valvador.NGUI;
using Valvador.UI;
using HRBall.DataModel;

namespace HRBall.Popup {
    public class SubSkillInfoPopup : NGUIPopup {

        private SubSkill subSkill;
        private Player player;

        public PopupState Open(Player player, SubSkill subSkill, bool isInfo=false) {
            this.subSkill = subSkill;
            this.player = player;
            SetInfo(isInfo);
            ShowLayer();
            return state;
        }

        protected override void OnFirstShow() {
            base.OnFirstShow();
            EventDelegate.Add(Find<UIButton>("Equip/OverwriteBtn").onClick, OnClickOverwrite);
        }

        private void SetInfo(bool isInfo) {
            // When isInfo is true, only the read-only group is shown, which hides the overwrite
            // button.
            Find("Equip").SetActive(!isInfo);
            Find("ReadOnly").SetActive(isInfo);

            NGUIUtils.SpriteName(Find<UISprite>("Info/Icon"),
                                 I18nUtils.GetSubSkillIconName(subSkill.id));
            Find<UILabel>("Info/SkillGrade").text = string.Format(Localization.Get("common_subSkill_grade"),
                                                                  subSkill.grade);
            Find<UILabel>("Info/SkillName").text = I18nUtils.GetSubSkillName(subSkill.id);
            // Grade counts from 1 here: grade 2 reads effectAbility[1], so grade must be at least
            // 1.
            Find<UILabel>("Info/SkillDescription").text = string.Format(I18nUtils.GetSubSkillDesc(subSkill.id),
                CommonData.propertyData.subSkillPropertyData[subSkill.id].effectAbility[subSkill.grade - 1]);
        }

        private void OnClickOverwrite() {
            SubSkillEquipPopup.Open(player, subSkill.slot);
            Close();
        }
    }
}
