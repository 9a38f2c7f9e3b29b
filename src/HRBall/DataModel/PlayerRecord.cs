/*
 * Holds one player's batting and pitching statistics from JSON. Counts are ints, while averages,
 * percentages, ERA and innings pitched are doubles. Both batting and pitching fields exist on
 * every record.
 */
using Valvador.LitJson;

namespace HRBall.DataModel
{
    public class PlayerRecord
    {
        [JsonProperty("g")] public int game;
        [JsonProperty("avg")] public double battingAverage;
        [JsonProperty("h")] public int hits;
        [JsonProperty("hr")] public int homeruns;
        [JsonProperty("rbi")] public int runBattedIn;
        [JsonProperty("sb")] public int stolenBase;
        [JsonProperty("obp")] public double onBasePercentage;
        [JsonProperty("slg")] public double sluggingAverage;
        [JsonProperty("era")] public double earnedRunAverage;
        [JsonProperty("ip")] public double inningsPitched;
        [JsonProperty("w")] public int win;
        [JsonProperty("l")] public int loss;
        [JsonProperty("hp")] public int holdPoints;
        [JsonProperty("sv")] public int save;
        [JsonProperty("so")] public int strikeout;
    }
}
