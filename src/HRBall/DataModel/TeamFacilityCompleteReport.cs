/*
 * Identifies a team facility by slot number, type and level, each under a short JSON key.
 */
using Valvador.LitJson;

namespace HRBall.DataModel
{
    public class TeamFacilityCompleteReport
    {
        [JsonProperty("tfs")]
        public int teamFacilitySlot;
        [JsonProperty("typ")]
        public TeamFacilityType type;
        [JsonProperty("lvl")]
        public int level;
    }
}
