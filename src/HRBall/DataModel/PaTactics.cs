/*
 * Offensive and defensive tactic results chosen for a plate appearance, serialized under short
 * JSON keys.
 */
using System.Collections.Generic;
using Valvador.LitJson;

namespace HRBall.DataModel {
    public class PaTactics {
        [JsonProperty("o")] public List<OffensiveTacticResult> offensiveTacticResults;
        [JsonProperty("d")] public List<DefensiveTacticResult> defensiveTacticResults;
        /// <summary>
        /// True when both lists are null or empty; one non-empty list is enough to make it false.
        /// </summary>
        [JsonIgnore] public bool IsEmpty {
            get { return (offensiveTacticResults != null && offensiveTacticResults.Count > 0) == false && (defensiveTacticResults != null && defensiveTacticResults.Count > 0) == false; }
        }
    }
    
}
