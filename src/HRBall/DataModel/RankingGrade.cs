/*
 * A ranking grade table row: the stars required, a penalty, and the daily star and ranking coin
 * bonuses.
 */
using Valvador.LitJson;

namespace HRBall.DataModel
{
    public class RankingGrade
    {
        [JsonProperty("grd")] public int grade;
        [JsonProperty("rqs")] public int requiredStar;
        [JsonProperty("pnt")] public int penalty;
        [JsonProperty("dbs")] public int dailyBonusStar;
        [JsonProperty("dbc")] public int dailyBonusRankingCoin;
    }
}
