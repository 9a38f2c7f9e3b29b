/*
 * Tuning values for the hit-timing windows, read from JSON under short keys, with defaults set by
 * the field initializers.
 */
using Valvador.LitJson;

namespace HRBall.DataModel
{
    public class HitTiming
    {
        [JsonProperty("hzl")]
        public double hitZoneLength = 3;

        [JsonProperty("gsc")]
        public double goodScale = 1;

        [JsonProperty("gma")]
        public double goodMinAvg = 0.4f;

        [JsonProperty("gth")]
        public double goodThreshold = 0.65f;

        [JsonProperty("psc")]
        public double perfectScale = 1;

        [JsonProperty("pma")]
        public double perfectMinAvg = 0.4f;

        [JsonProperty("pth")]
        public double perfectThreshold = 0.25f;

        public HitTiming()
        {
        }
    }
}
