/*
 * Pairs a list of in-game players with the LineupOrder of the starting pitcher, each under a short
 * JSON key.
 */
using Valvador.LitJson;
using System.Collections.Generic;

namespace HRBall.DataModel
{
    [JsonAutoDetect(Property = false)]
    public class SimpleIngameLineup
    {
        [JsonProperty("pls")]
        public List<IngamePlayer> players;

        [JsonProperty("stp")]
        public LineupOrder startingPitcher;
    }
}
