using Valvador.LitJson;

namespace HRBall.DataModel
{
    /// <summary>
    /// Cost of building one facility level, and what is refunded when it is dismantled.
    /// </summary>
    public class TeamFacilityBuildCostProperty
    {
        // 시설 건설에 걸리는 시간 (분단위)
        [JsonProperty("btm")] public int buildTimeMin;

        // 시설 건설 골드 비용
        [JsonProperty("bgc")] public int buildGoldCost;

        // 시설 건설 비용 A
        [JsonProperty("pta")] public int partsAAmount;

        // 시설 건설 비용 B
        [JsonProperty("ptb")] public int partsBAmount;

        // 시설 건설 비용 C
        [JsonProperty("ptc")] public int partsCAmount;

        // 시설 건설 비용 D
        [JsonProperty("ptd")] public int partsDAmount;

        // 시설 건설 비용 E
        [JsonProperty("pte")] public int partsEAmount;

        // 시설 해체시 돌려받는 골드
        [JsonProperty("rgd")] public int refundGold;

        // 시설 해철시 돌려받는 파츠A
        [JsonProperty("rpa")] public int refundPartsAAmount;

        // 시설 해철시 돌려받는 파츠B
        [JsonProperty("rpb")] public int refundPartsBAmount;

        // 시설 해철시 돌려받는 파츠C
        [JsonProperty("rpc")] public int refundPartsCAmount;

        // 시설 해철시 돌려받는 파츠D
        [JsonProperty("rpd")] public int refundPartsDAmount;

        // 시설 해철시 돌려받는 파츠E
        [JsonProperty("rpe")] public int refundPartsEAmount;
    }
}
