/*
 * Serializes one batting record to JSON under short keys: batter id, swing and an optional
 * fielding position.
 */
using Valvador.LitJson;

namespace HRBall.DataModel
{
    public class Batting
    {
        [JsonProperty("pid")]
        public long playerId;
        [JsonProperty("s")]
        public Swing swing;
        [JsonProperty("f")]
        public IngamePosition? fielder;
    }
}
