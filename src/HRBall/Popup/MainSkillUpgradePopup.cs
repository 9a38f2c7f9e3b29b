/*
 * Shows a main skill's grade before and after an upgrade of upgradeCount grades, with its name,
 * icon and description at the new grade.
 */
namespace HRBall.Popup {
	using UnityEngine;
	using Valvador.UI;
	using HRBall.DataModel;

	public class MainSkillUpgradePopup : Valvador.NGUI.NGUIPopup {

		public Valvador.UI.PopupState Open(MainSkill skill, int upgradeCount) {
			this.Find<UILabel>("Before").text = skill.grade.ToLocalizedString ();

			// Raises the grade on the passed skill object itself, so Before must be read first.
			skill.grade = skill.grade + upgradeCount;

			SpriteStyles.MainSkill(this.Find<UISprite>("Icon"), skill);

			this.Find<UILabel>("Name").text = I18nUtils.GetMainSkillName(skill.id);
			this.Find<UILabel>("Des").text = string.Format(I18nUtils.GetMainSkillDesc(skill.id), CommonData.propertyData.mainSkillPropertyData[skill.id].effectAbility[(int)skill.grade]);

			this.Find<UILabel>("After").text = skill.grade.ToLocalizedString ();

			return ShowPopup();
		}
	}
}
