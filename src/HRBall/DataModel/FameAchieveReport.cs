/*
 * Carries a fame value and an array of opened team facility slot numbers under short JSON keys.
 */
using Valvador.LitJson;

namespace HRBall.DataModel
{
    public class FameAchieveReport
    {
        [JsonProperty("fam")]
        public int fame;
        [JsonProperty("ofs")]
        public int[] opendTeamFacilitySlots;
    }
}
