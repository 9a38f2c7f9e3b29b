/*
 * Fills the shared skill tooltip for a main skill. Open stores the skill and lets the base class
 * position and show the popup, and OnShow writes the skill's icon, localized name, grade and
 * description.
 */
using Valvador.NGUI;
using Valvador.UI;
using UnityEngine;

namespace HRBall.Popup
{
    using DataModel;

    public class PlayerMainSkillPopup : PlayerSkillPopup
    {
        private MainSkill mainSkill;

        public PopupState Open(MainSkill mainSkill, UIWidget widget)
        {
            // Set before calling the base Open so the skill is in place when OnShow reads it.
            this.mainSkill = mainSkill;
            return Open(widget);
        }

        protected override void OnShow()
        {
            SpriteStyles.MainSkill(Icon, mainSkill);
            this.Name = I18nUtils.GetMainSkillName(mainSkill.id);
            this.Level = mainSkill.grade.ToLocalizedString();
            this.Description = I18nUtils.GetMainSkillDesc(mainSkill);
        }
    }
}
