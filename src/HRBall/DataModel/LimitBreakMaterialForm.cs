/*
 * A per-grade limit break table row; PropertyData.GetLimitBreakPoint reads only materialPoint from
 * it.
 */
using Valvador.LitJson;

namespace HRBall.DataModel
{
    public class LimitBreakMaterialForm
    {
        [JsonProperty("mlc")] public int maxLimitCount;
        [JsonProperty("lpt")] public int limitPoint;
        [JsonProperty("mpt")] public int materialPoint;
        [JsonProperty("gld")] public int gold;
    }
}
