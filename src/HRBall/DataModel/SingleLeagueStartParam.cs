/*
 * Carries the chosen difficulty and a list of mission strings for starting a single league, both
 * under short JSON keys.
 */
using System.Collections.Generic;
using Valvador.LitJson;

namespace HRBall.DataModel
{
    public class SingleLeagueStartParam
    {
        [JsonProperty("dft")]
        public SingleLeagueDifficultyEnum difficulty;
        [JsonProperty("mss")]
        public List<string> missions;
    }
}
