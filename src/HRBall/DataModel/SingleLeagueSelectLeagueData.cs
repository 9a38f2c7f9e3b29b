/*
 * Bundles the offered difficulties with each difficulty's mission list and mission completion
 * reward; no field here has a JsonProperty key.
 */
using System.Collections.Generic;


namespace HRBall.DataModel
{
    public class SingleLeagueSelectLeagueData
    {
        public List<SingleLeagueDifficulty> difficulties;
        public Dictionary<SingleLeagueDifficultyEnum, List<SingleLeagueMissionData>> singleLeagueMissions;
        public Dictionary<SingleLeagueDifficultyEnum, SingleLeagueMissionCompleteReward> singleLeagueMissionCompleteRewards;
    }
}
