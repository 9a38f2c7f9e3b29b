/*
 * Pairs a friend's team name with a build assist status, each under a short JSON key.
 */
using Valvador.LitJson;

namespace HRBall.DataModel
{
    public class BuildAssistProgress
    {
        [JsonProperty("tnm")]
        public string friendTeamName;
        [JsonProperty("bas")]
        public BuildAssistStatus status;
    }
}
