
/*
 * Defines three rubric entries, numbered 1 to 3, for each of four batting tactics: power, push,
 * pull and contact. Each member carries a localization key for its label and an attribute naming
 * its parent tactic, which the rubric helpers read back through reflection.
 */
namespace HRBall.DataModel
{
    /// <summary>
    /// Each new member needs the OffensiveTaticsRubric attribute, since reading its tactic
    /// dereferences the attribute without a null check.
    /// </summary>
    public enum OffensiveTaticsRubric
    {
        [Localization("ingame_tactics_batter10")]
        [OffensiveTaticsRubric(Tatics = OffensiveTactics.POWER)]
        POWER_1,

        [Localization("ingame_tactics_batter11")]
        [OffensiveTaticsRubric(Tatics = OffensiveTactics.POWER)]
        POWER_2,

        [Localization("ingame_tactics_batter12")]
        [OffensiveTaticsRubric(Tatics = OffensiveTactics.POWER)]
        POWER_3,

        /// <summary>
        /// PUSH_1, PULL_1 and CONTACT_1 reuse the keys that the plain PUSH, PULL and CONTACT
        /// tactics use in ToLocalization, so they show the same label.
        /// </summary>
        [Localization("ingame_tactics_batter01")]
        [OffensiveTaticsRubric(Tatics = OffensiveTactics.PUSH)]
        PUSH_1,

        [Localization("ingame_tactics_batter18")]
        [OffensiveTaticsRubric(Tatics = OffensiveTactics.PUSH)]
        PUSH_2,

        [Localization("ingame_tactics_batter19")]
        [OffensiveTaticsRubric(Tatics = OffensiveTactics.PUSH)]
        PUSH_3,

        [Localization("ingame_tactics_batter02")]
        [OffensiveTaticsRubric(Tatics = OffensiveTactics.PULL)]
        PULL_1,

        [Localization("ingame_tactics_batter06")]
        [OffensiveTaticsRubric(Tatics = OffensiveTactics.PULL)]
        PULL_2,

        [Localization("ingame_tactics_batter23")]
        [OffensiveTaticsRubric(Tatics = OffensiveTactics.PULL)]
        PULL_3,

        [Localization("ingame_tactics_batter05")]
        [OffensiveTaticsRubric(Tatics = OffensiveTactics.CONTACT)]
        CONTACT_1,

        [Localization("ingame_tactics_batter24")]
        [OffensiveTaticsRubric(Tatics = OffensiveTactics.CONTACT)]
        CONTACT_2,

        [Localization("ingame_tactics_batter25")]
        [OffensiveTaticsRubric(Tatics = OffensiveTactics.CONTACT)]
        CONTACT_3
    }
}
