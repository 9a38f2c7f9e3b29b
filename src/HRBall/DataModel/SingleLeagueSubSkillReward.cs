/*
 * Describes one sub skill reward for a player id: its status, the sub skill type and grade as
 * plain integers, and the stat type and position group involved.
 */
using Valvador.LitJson;

namespace HRBall.DataModel
{
    public class SingleLeagueSubSkillReward
    {
        [JsonProperty("pid")]
        public long playerId;
        [JsonProperty("sts")]
        public SingleLeagueSubSkillRewardStatus status;
        [JsonProperty("sst")]
        public int subSkillType;
        [JsonProperty("ssg")]
        public int subSkillGrade;
        [JsonProperty("stt")]
        public PlayerStatType statType;
        [JsonProperty("psg")]
        public PositionGroup positionGroup;
    }
}
