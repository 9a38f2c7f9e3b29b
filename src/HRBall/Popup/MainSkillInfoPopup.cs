namespace HRBall.Popup {
	using Valvador.UI;
	using HRBall.DataModel;

	/// <summary>
	/// One main skill of a player (PlayerBigCardPopup's main skill slot): icon, name, grade and effect; its upgrade
	/// button opens the material picker.
	/// </summary>
	public class MainSkillInfoPopup : Valvador.NGUI.NGUIPopup {

		MainSkill skill;
		Player player;

		public Valvador.UI.PopupState Open(MainSkill skill, Player player) {
			this.skill = skill;
			this.player = player;

			SpriteStyles.MainSkill(this.Find<UISprite>("Icon"), skill);
			this.Find<UILabel>("Name").text = I18nUtils.GetMainSkillName(skill.id);
			this.Find<UILabel>("Grade").text = skill.grade.ToLocalizedString ();
			this.Find<UILabel>("Des").text = I18nUtils.GetMainSkillDesc(skill);

			return ShowPopup();
		}

		protected override void OnFirstShow() {
			base.OnFirstShow();
			EventDelegate.Add(this.Find<UIButton>("UpgradeBtn").onClick, OnClickUpgradeBtn);
		}

		void OnClickUpgradeBtn() {
			UIManager.Instance.Popup<MainSkillMaterialPopup>().Open(skill, player);
		}
	}
}
