/*
 * Extends Team with a main player, an info type, the training center level, ranking grade and
 * rank, and AI team and new title flags; the inherited Team fields keep their own keys beside
 * these.
 */
using Valvador.LitJson;

namespace HRBall.DataModel
{
    public class TeamInfo : Team
    {

        [JsonProperty("mpl")]
        public Player mainPlayer;
        [JsonProperty("typ")]
        public TeamInfoType type;
        [JsonProperty("tcl")]
        public int trainingCenterLevel;
        [JsonProperty("rkg")]
        public int rankingGrade;
        [JsonProperty("rkr")]
        public long rankingRank;
        [JsonProperty("ait")]
        public bool aiTeam;
        [JsonProperty("ntt")]
        public bool newTitle;

    }
}
