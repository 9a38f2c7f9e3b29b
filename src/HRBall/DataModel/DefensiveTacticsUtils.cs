/*
 * Gives localized text for a defensive tactic; only AUTO has one, and every other value yields
 * null.
 */
namespace HRBall.DataModel
{
    public static class DefensiveTacticsUtils
    {
        public static string ToLocalization(this DefensiveTactics code)
        {
            switch (code)
            {
                case DefensiveTactics.AUTO:
                    return Localization.Get("ingame_tactics_all01");
            }
            return null;
        }
    }
}
