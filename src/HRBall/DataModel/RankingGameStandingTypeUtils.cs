/*
 * Maps each ranking game standing type to its localized label by passing a fixed key to
 * Localization.Get. The key suffix numbers do not follow the order of the cases, so each pairing
 * has to be checked on its own when editing. Win, bonus and item types use score-info keys, while
 * draw and loss use play-text keys.
 */
using Valvador.LitJson;

namespace HRBall.DataModel
{
    public static class RankingGameStandingTypeUtils
    {
        public static string ToLocalizedString(this RankingGameStandingType type)
        {
            switch (type) {
            case RankingGameStandingType.QS:
                return Localization.Get("rankMatch_scoreInfo_factor01");
            case RankingGameStandingType.QS_PLUS:
                return Localization.Get("rankMatch_scoreInfo_factor02");
            case RankingGameStandingType.CG:
                return Localization.Get("rankMatch_scoreInfo_factor03");
            case RankingGameStandingType.SHO:
                return Localization.Get("rankMatch_scoreInfo_factor04");
            case RankingGameStandingType.NO_HIT_NO_RUN:
                return Localization.Get("rankMatch_scoreInfo_factor23");
            case RankingGameStandingType.PERFECT_GAME:
                return Localization.Get("rankMatch_scoreInfo_factor24");
            case RankingGameStandingType.HLD:
                return Localization.Get("rankMatch_scoreInfo_factor05");
            case RankingGameStandingType.SV:
                return Localization.Get("rankMatch_scoreInfo_factor06");
            case RankingGameStandingType.SO:
                return Localization.Get("rankMatch_scoreInfo_factor18");
            case RankingGameStandingType.DP:
                return Localization.Get("rankMatch_scoreInfo_factor20");
            case RankingGameStandingType.TP:
                return Localization.Get("rankMatch_scoreInfo_factor21");
            case RankingGameStandingType.ZERO_ER:
                return Localization.Get("rankMatch_scoreInfo_factor07");
            case RankingGameStandingType.UNDER_THREE_ER:
                return Localization.Get("rankMatch_scoreInfo_factor08");
            case RankingGameStandingType.SCORE_DIFF:
                return Localization.Get("rankMatch_scoreInfo_factor09");
            case RankingGameStandingType.CS:
                return Localization.Get("rankMatch_scoreInfo_factor19");
            case RankingGameStandingType.R:
                return Localization.Get("rankMatch_scoreInfo_factor10");
            case RankingGameStandingType.BB_HBP:
                return Localization.Get("rankMatch_scoreInfo_factor11");
            case RankingGameStandingType.SH:
                return Localization.Get("rankMatch_scoreInfo_factor12");
            case RankingGameStandingType.H1:
                return Localization.Get("rankMatch_scoreInfo_factor13");
            case RankingGameStandingType.H2:
                return Localization.Get("rankMatch_scoreInfo_factor14");
            case RankingGameStandingType.H3:
                return Localization.Get("rankMatch_scoreInfo_factor15");
            case RankingGameStandingType.HR:
                return Localization.Get("rankMatch_scoreInfo_factor16");
            case RankingGameStandingType.SB:
                return Localization.Get("rankMatch_scoreInfo_factor17");
            case RankingGameStandingType.WIN:
                return Localization.Get("rankMatch_scoreInfo_factor22");
            case RankingGameStandingType.DRAW:
                return Localization.Get("rankMatch_play_text12");
            case RankingGameStandingType.LOSS:
                return Localization.Get("rankMatch_play_text11");
            case RankingGameStandingType.WIN_BONUS:
                return Localization.Get("rankMatch_scoreInfo_factor26");
            case RankingGameStandingType.INGAME_ITEM:
                return Localization.Get("rankMatch_scoreInfo_factor25");
            // Any type not listed returns null rather than a string, so callers must handle a
            // missing label.
            default:
                return null;
            }
        }
    }
}
