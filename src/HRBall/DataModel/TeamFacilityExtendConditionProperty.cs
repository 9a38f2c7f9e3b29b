/*
 * A facility slot extension condition, read from PropertyData keyed by slot.
 */
using Valvador.LitJson;

namespace HRBall.DataModel
{
    public class TeamFacilityExtendConditionProperty
    {
        // 구단 명성치
        [JsonProperty("ntf")] public int needTeamFame;

        // 퀘스트 코드
        [JsonProperty("ecd")] public string extendCondition;
    }
}
