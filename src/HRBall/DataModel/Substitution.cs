/*
 * Describes one substitution: a player id, an optional in-game position and a batting order, each
 * under a short JSON key.
 */
using Valvador.LitJson;

namespace HRBall.DataModel
{
    public class Substitution
    {
        [JsonProperty("pid")]
        public long playerId;

        [JsonProperty("pos")]
        public IngamePosition? position;

        [JsonProperty("bo")]
        public int battingOrder;
    }
}
