/*
 * A count paired with its cost, both plain ints read from JSON.
 */
using Valvador.LitJson;

namespace HRBall.DataModel
{
    public class RankingChallengeCost
    {
        [JsonProperty("cnt")] public int count;
        [JsonProperty("cst")] public int cost;
    }
}
