using Valvador.LitJson;

namespace HRBall.DataModel
{
    /// <summary>
    /// Upgrade cost for one training-center level, keyed by level in PropertyData.
    /// </summary>
    public class TrainingCenterUpgradeCostProperty
    {
        // 시설 건설에 걸리는 시간 (분단위)
        [JsonProperty("btm")] public int buildTimeMin;

        // 시설 건설 골드 비용
        [JsonProperty("bgc")] public int buildGoldCost;

        // 훈련장 업그레이드에 걸리는 시간 (분단위)
        [JsonProperty("ttm")] public int trainingTimeMin;

    }
}
