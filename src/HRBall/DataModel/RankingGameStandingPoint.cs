/*
 * One scoring line of a ranking game; ToLocalizedString gives the label for its type.
 */
using Valvador.LitJson;

namespace HRBall.DataModel
{
    public class RankingGameStandingPoint
    {
        [JsonProperty("typ")] public RankingGameStandingType type;
        [JsonProperty("cnt")] public int count;
        [JsonProperty("scr")] public int score;
    }
}
