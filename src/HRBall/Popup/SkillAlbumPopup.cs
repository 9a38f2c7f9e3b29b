/*
 * Builds the skill album from CommonData.propertyData. Each main and sub skill entry becomes an
 * album row keyed by its id, each list is sorted by id, and both lists go to their scroll lists
 * after the popup is shown. OnFirstShow wires the row renderers, which look up icon and name by
 * skill id. It also wires the main skill tap, which opens SkillAlbumMainSkillPopup with the tapped
 * row; sub skill rows get no tap handler.
 */
using System.Collections.Generic;
using HRBall.DataModel;
using UnityEngine;
using Valvador.Data;
using Valvador.NGUI;
using Valvador.UI;

namespace HRBall.Popup
{
    /// <summary>
    /// The skill album, opened from the lobby and the menu: the main and sub skills of the game data
    /// (propertyData.mainSkillPropertyData and subSkillPropertyData, keyed by skill id); a main skill's tap
    /// shows its values in SkillAlbumMainSkillPopup.
    /// </summary>
    public class SkillAlbumPopup : NGUIPopup
    {
        public static PopupState Open()
        {
            return UIManager.Instance.Popup<SkillAlbumPopup>().Open(CommonData.propertyData);
        }

        private PopupState Open(PropertyData propertyData)
        {
            var mainSkills = new List<MainSkillAlbum>();
            foreach (var entry in propertyData.mainSkillPropertyData)
            {
                mainSkills.Add(new MainSkillAlbum { mainSkillId = entry.Key, positionGroup = entry.Value.positionGroup, effectedPlayerAbilityTypes = entry.Value.effectedPlayerAbilityTypes, effectAbility = entry.Value.effectAbility });
            }
            var subSkills = new List<SubSkillAlbum>();
            // A null subSkillPropertyData leaves the sub list empty while the main skills still
            // show; mainSkillPropertyData has no such check.
            if (propertyData.subSkillPropertyData != null)
            {
                foreach (var entry in propertyData.subSkillPropertyData)
                {
                    subSkills.Add(new SubSkillAlbum { subSkillId = entry.Key, positionGroup = entry.Value.positionGroup, effectAbility = entry.Value.effectAbility });
                }
            }
            // Dictionary enumeration order is not tied to the keys, so the ids are sorted; for
            // example, ids 12, 3, 7 become 3, 7, 12.
            mainSkills.Sort((x, y) => x.mainSkillId.CompareTo(y.mainSkillId));
            subSkills.Sort((x, y) => x.subSkillId.CompareTo(y.subSkillId));

            // The lists are filled after ShowPopup; the renderers they are drawn with are the ones
            // set in OnFirstShow.
            ShowPopup();
            Find<DataHolder>("MainSkill/Scroll/Data").Data = mainSkills;
            Find<DataHolder>("SubSkill/Scroll/Data").Data = subSkills;
            return state;
        }

        protected override void OnFirstShow()
        {
            Find<DataScrollPanel>("MainSkill/Scroll/Data").RenderItem = RenderMainSkill;
            Find<DataScrollPanel>("MainSkill/Scroll/Data").AddChildEventListener(new DataEvents { OnClick = OnClickMainSkill });
            Find<DataScrollPanel>("SubSkill/Scroll/Data").RenderItem = RenderSubSkill;
        }

        private void RenderMainSkill(GameObject go, object value)
        {
            var skill = (MainSkillAlbum)value;
            UIUtils.Find<UISprite>(go, "Icon").spriteName = I18nUtils.GetMainSkillIconName(skill.mainSkillId);
            UIUtils.Find<UILabel>(go, "Name").text = I18nUtils.GetMainSkillName(skill.mainSkillId);
        }

        private void RenderSubSkill(GameObject go, object value)
        {
            var skill = (SubSkillAlbum)value;
            UIUtils.Find<UISprite>(go, "Icon").spriteName = I18nUtils.GetSubSkillIconName(skill.subSkillId);
            UIUtils.Find<UILabel>(go, "Name").text = I18nUtils.GetSubSkillName(skill.subSkillId);
        }

        private void OnClickMainSkill(DataEventSource source)
        {
            // The event source is the tapped row's DataHolder, whose Data is the MainSkillAlbum
            // assigned in Open.
            UIManager.Instance.Popup<SkillAlbumMainSkillPopup>().Open((MainSkillAlbum)((DataHolder)source).Data);
        }
    }
}
