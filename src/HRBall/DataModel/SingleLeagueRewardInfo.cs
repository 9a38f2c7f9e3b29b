/*
 * Groups single league reward tables read from JSON; most are dictionaries keyed by difficulty
 * that hold strings, rank reward lists or integer lists.
 */
using System.Collections.Generic;
using Valvador.LitJson;

namespace HRBall.DataModel
{
    public class SingleLeagueRewardInfo
    {
        [JsonProperty("rfr")]
        public List<string> roundFinishReward;
        [JsonProperty("rrr")]
        public Dictionary<SingleLeagueDifficultyEnum, List<RankRewardInfo>> regularRankReward;
        [JsonProperty("rtr")]
        public Dictionary<SingleLeagueDifficultyEnum, string> regularTopPlayerRewar;
        /// <summary>
        /// Unlike its neighbours, this table is keyed by PlayerStatType rather than by difficulty.
        /// </summary>
        [JsonProperty("rth")]
        public Dictionary<PlayerStatType, TopPlayerRewardInfo> regularTopPlayerRewardHardDifficulty;
        [JsonProperty("prr")]
        public Dictionary<SingleLeagueDifficultyEnum, List<RankRewardInfo>> postseasonRankReward;
        [JsonProperty("tfr")]
        public Dictionary<SingleLeagueDifficultyEnum, List<int>> teamfameReward;
    }
}
