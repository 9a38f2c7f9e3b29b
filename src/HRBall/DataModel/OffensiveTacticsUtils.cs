/*
 * Maps each listed offensive tactic to its localized label through a fixed key; a value with no
 * case falls through to null.
 */
namespace HRBall.DataModel {
    public static class OffensiveTacticsUtils {
        public static string ToLocalization(this OffensiveTactics code) {
            switch (code) {
                case OffensiveTactics.AUTO: return Localization.Get("ingame_tactics_all01");
                case OffensiveTactics.PULL: return Localization.Get("ingame_tactics_batter02");
                case OffensiveTactics.PUSH: return Localization.Get("ingame_tactics_batter01");
                case OffensiveTactics.CONTACT: return Localization.Get("ingame_tactics_batter05");
                case OffensiveTactics.POWER: return Localization.Get("ingame_tactics_batter06");
                case OffensiveTactics.HNR: return Localization.Get("ingame_tactics_batter07");
                case OffensiveTactics.SB: return Localization.Get("ingame_tactics_batter08");
                case OffensiveTactics.BUNT: return Localization.Get("ingame_tactics_batter09");
            }
            // Reached only for a tactic missing from the switch, so callers that display the label
            // should handle null.
            return null;
        }
    }
}
