/*
 * Records a level, a count and a usingCount, each under a short JSON key.
 */
using Valvador.LitJson;

namespace HRBall.DataModel
{
    public class TeamFacilityItem
    {
        [JsonProperty("lvl")]
        public int level;
        [JsonProperty("cnt")]
        public int count;
        [JsonProperty("uct")]
        public int usingCount;
    }

}
