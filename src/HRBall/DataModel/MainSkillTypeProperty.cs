/*
 * A main skill table row; PropertyData.GetSkillAbility indexes effectAbility directly by the
 * skill's grade.
 */
using System.Collections.Generic;
using Valvador.LitJson;

namespace HRBall.DataModel
{
    public class MainSkillTypeProperty
    {
        [JsonProperty("pgr")] public PositionGroup positionGroup;
        [JsonProperty("epa")] public List<PlayerGrowthType> effectedPlayerAbilityTypes;
        [JsonProperty("efa")] public int[] effectAbility;
    }
}
