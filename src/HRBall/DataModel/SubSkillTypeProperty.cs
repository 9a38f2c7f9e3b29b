/*
 * A sub skill table row; PropertyData indexes effectAbility by the skill's grade minus one.
 */
using System.Collections.Generic;
using Valvador.LitJson;

namespace HRBall.DataModel
{
    public class SubSkillTypeProperty
    {
        [JsonProperty("pgr")] public PositionGroup positionGroup;
        [JsonProperty("epa")] public List<PlayerGrowthType> effectedPlayerAbilityTypes;
        [JsonProperty("efa")] public int[] effectAbility;
    }
}
