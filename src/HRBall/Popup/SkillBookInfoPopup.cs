/*
 * Shows a scrolling help list with one row per player grade whose value is below 8, each row
 * giving the grade's name sprite and the highest sub-skill grade that grade allows.
 */
using HRBall.DataModel;
using Valvador.NGUI;
using Valvador.UI;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace HRBall.Popup
{
    public class SkillBookInfoPopup : NGUIPopup
    {
        private Player player;

        public SkillBookInfoPopup()
      : base()
    {
    }

        public Valvador.UI.PopupState Open(Player player)
        {
            this.player = player;

            ShowLayer();

            return state;
        }

        protected override void OnFirstShow()
        {
            base.OnFirstShow();

            Find<Valvador.NGUI.DataScrollPanel>("ScrollList/Scroll/Data").RenderItem = new Valvador.Data.DataPanel.RenderItemDelegate(this.OnDrawComboSkill);
        }

        protected override void OnShow()
        {
            base.OnShow();

            List<PlayerGrade> list = new List<PlayerGrade>();

            foreach (PlayerGrade value in Enum.GetValues(typeof(PlayerGrade)))
            {
                // Grades are kept by numeric value, so only enum members below 8 become rows.
                if ((int)value < 8)
                    list.Add(value);
            }

            Find<Valvador.Data.DataHolder>("ScrollList/Scroll/Data").Data = list;
        }

        private void OnDrawComboSkill(GameObject go, object value)
        {
            PlayerGrade grade = (PlayerGrade)value;

            // Spaces are removed from the grade's text to build the sprite name.
            go.Find<UISprite>("Grade").spriteName = string.Format("grade_fullname_{0}", grade.GetText().Replace(" ", string.Empty));
            // The grade's maximum sub-skill grade fills the localized help template.
            go.Find<UILabel>("Info").Text(Localization.Get("bigCard_popup_subskill_help_text03"), grade.GetMaxSubSkillGrade());
        }
    }
}
