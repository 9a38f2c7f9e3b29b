/*
 * Pairs a list of slot numbers with a buffed PlayerAbility, each under a short JSON key.
 */
using Valvador.LitJson;
using System.Collections.Generic;

namespace HRBall.DataModel
{
    public class TriggeredSubSkills
    {
        [JsonProperty("slt")]
        public List<int> slots;

        [JsonProperty("buf")]
        public PlayerAbility buffedAbility;
    }
}
