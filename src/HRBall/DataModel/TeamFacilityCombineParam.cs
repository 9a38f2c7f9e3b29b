/*
 * Pairs a team facility type with a level under short JSON keys.
 */
using Valvador.LitJson;

namespace HRBall.DataModel
{
    public class TeamFacilityCombineParam
    {
        [JsonProperty("lvl")]
        public int level;
        [JsonProperty("tft")]
        public TeamFacilityType teamFacilityType;
    }
}
