/*
 * Fills a popup with one main skill's album entry and then shows it. Open finds child widgets by
 * path and sets the icon, name and description from the skill id. It uses blue styling when the
 * position group is batter and red styling for every other group.
 */
using HRBall.DataModel;
using Valvador.NGUI;
using Valvador.UI;
using UnityEngine;

namespace HRBall.Popup
{
    public class SkillAlbumMainSkillPopup : NGUIPopup
    {
        public PopupState Open(MainSkillAlbum mainSkill)
        {
            Find<UISprite>("SkillIcon").spriteName = I18nUtils.GetMainSkillIconName(mainSkill.mainSkillId);
            Find<UILabel>("Title").text = I18nUtils.GetMainSkillName(mainSkill.mainSkillId);
            Find<UILabel>("Position").text = mainSkill.positionGroup == PositionGroup.BATTER ? string.Format(Localization.Get("common_position_batter")) : string.Format(Localization.Get("common_position_pitcher"));
            Find<UILabel>("Position").color = mainSkill.positionGroup == PositionGroup.BATTER ? new Color32(0x00, 0xB0, 0xFF, 0xFF) : new Color32(0xFA, 0x2D, 0x71, 0xFF);
            // Formatting with a null argument turns any {0} placeholder into empty text, and the
            // full-width plus and minus signs are then removed.
            Find<UILabel>("Describe").text = string.Format(I18nUtils.GetMainSkillDesc(mainSkill.mainSkillId), (object)null).Replace("＋", string.Empty).Replace("－", string.Empty).Trim();

            var color = mainSkill.positionGroup == PositionGroup.BATTER ? "blue" : "red";
            // Each MainSkillGrade value needs a child sprite under Table named after that grade.
            foreach (MainSkillGrade grade in System.Enum.GetValues(typeof(MainSkillGrade)))
            {
                Find<UISprite>("Table/{0}", grade.ToString()).spriteName = string.Format("table_{0}_2", color);
            }
            Find<UISprite>("SkillGrade").spriteName = string.Format("table_{0}_1", color);
            Find<UISprite>("IncreasesStats").spriteName = string.Format("table_{0}_1", color);

            // Each ability value needs a matching Value/i child, and effectAbility must not be
            // null.
            for (var i = 0; i < mainSkill.effectAbility.Length; i++)
            {
                Find<UISprite>("Value/{0}", i).spriteName = mainSkill.positionGroup == PositionGroup.BATTER ? "table_blue_2" : "table_red_2";
                Find<UILabel>("Value/{0}/Label", i).text = mainSkill.effectAbility[i].ToString();
            }
            return ShowPopup();
        }
    }
}
