/*
 * Shows a sub skill in the shared skill popup layout. Open stores the sub skill and delegates to
 * the base Open with the widget, and OnShow fills the icon, name, level and description from the
 * stored sub skill.
 */
using UnityEngine;
using HRBall.DataModel;
using Valvador.UI;
using Valvador.NGUI;

namespace HRBall.Popup
{
    public class PlayerSubSkillPopup : PlayerSkillPopup
    {
        SubSkill subSkill;

        public PopupState Open(SubSkill subSkill, UIWidget widget)
        {
            this.subSkill = subSkill;
            return Open(widget);
        }

        protected override void OnShow()
        {

            SpriteStyles.SubSkill(Icon, subSkill);
            Name = I18nUtils.GetSubSkillName(subSkill.id);
            // The grade is shown as the level, e.g. grade 3 displays "Lv.3".
            Level = string.Format("Lv.{0}", subSkill.grade);
            Description = I18nUtils.GetSubSkillDesc(subSkill);
        }
    }

}
