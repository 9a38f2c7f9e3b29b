/*
 * Two JSON-mapped table rows with the same shape, one for combo skills and one for order skills.
 * Each row holds a condition code, a lineup target, the player ability types it affects and the
 * effect amount. PropertyData keeps both kinds in dictionaries keyed by int.
 */
using System.Collections.Generic;
using Valvador.LitJson;

namespace HRBall.DataModel
{
    public class ComboSkillProperty
    {
        [JsonProperty("cdt")] public int condition;

        [JsonProperty("tgt")]
        public LineupSkillTarget lineupSkillTarget;

        [JsonProperty("eat")]
        public List<PlayerAbilityType> effectAbilityTypes;

        [JsonProperty("eab")] public int effectAbility;
    }

    public class OrderSkillProperty
    {
        [JsonProperty("cdt")] public int condition;

        [JsonProperty("tgt")]
        public LineupSkillTarget lineupSkillTarget;

        [JsonProperty("eat")]
        public List<PlayerAbilityType> effectAbilityTypes;

        [JsonProperty("eab")] public int effectAbility;
    }
}
