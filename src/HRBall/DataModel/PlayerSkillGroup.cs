/*
 * Skill group categories, each tied to the localization key of a button label.
 */
namespace HRBall.DataModel
{
    public enum PlayerSkillGroup
    {
        [Localization("common_button_ability")]
        Ability,
        [Localization("common_button_combinationSkill")]
        ComboSkill,
        [Localization("common_button_orderSkill")]
        OrderSkill,
        [Localization("common_button_mainSkill")]
        MainSkill,
        [Localization("common_button_subSkill")]
        SubSkill
    }
}
