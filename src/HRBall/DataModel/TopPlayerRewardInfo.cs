/*
 * A value string and a reward name string, under short JSON keys.
 */
using Valvador.LitJson;

namespace HRBall.DataModel
{
    public class TopPlayerRewardInfo
    {
        [JsonProperty("vle")]
        public string value;
        [JsonProperty("rnm")]
        public string rewardName;
        
    }
}
