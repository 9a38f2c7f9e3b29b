/*
 * Shows the combo skills of a player origin as a scrolling list with a name and a description for
 * each. Open must store the origin before ShowLayer, because OnShow reads it. OnShow turns the
 * origin's skill ids into a list of skill data for the list to draw.
 */
using System.Collections.Generic;
using UnityEngine;
using HRBall.DataModel;
using Valvador.Data;
using Valvador.NGUI;
using Valvador.UI;


namespace HRBall.Popup
{
	public class PlayerBigCardComboSkillPopup : NGUIPopup
	{
		private PlayerOrigin origin;
		private Player player;

		public PlayerBigCardComboSkillPopup()
		{
		}


		public PopupState Open(PlayerOrigin origin)
		{
			this.origin = origin;

			ShowLayer();

			return state;
		}


		protected override void OnFirstShow()
		{
			base.OnFirstShow();

			// The draw callback is set once, on first show, before any data is assigned in OnShow.
			Find<DataScrollPanel>("Info/Scroll/Data").RenderItem = OnDrawComboSkill;
		}


		protected override void OnShow()
		{
			base.OnShow();

			var list = new List<SkillData>();
			foreach (var skillId in origin.comboSkills)
			{
				// Each id is looked up in the shared combo-skill table, and the list keeps the
				// origin's order.
				list.Add(CommonData.gameData.comboSkillData[skillId]);
			}

			Find<DataHolder>("Info/Scroll/Data").Data = list;
		}


		private void OnDrawComboSkill(GameObject go, object value)
		{
			SkillData skillData = value as SkillData;
			UIUtils.Find<UILabel>(go, "Name").text = skillData.skillName;
			// The description's two-character "\n" sequences are turned into real line breaks.
			UIUtils.Find<UILabel>(go, "Description").text = skillData.description.Replace("\\n", "\n");
		}
	}
}
