/*
 * The JSON-read outcome of one ranking game: the record against the opponent, per-player pitching
 * and batting stats for the user's team in dictionaries keyed by long ids, scoring lines,
 * experience gains, and star, streak, score and coin totals.
 */
using System.Collections.Generic;
using Valvador.LitJson;

namespace HRBall.DataModel
{
    public class RankingGameResult
    {
        [JsonProperty("oag")] public AgainstRecord otherAgainst;

        [JsonProperty("mpr")]
        public Dictionary<long, RankingPlayerStats> myTeamPitcherRecords;

        [JsonProperty("mbr")]
        public Dictionary<long, RankingPlayerStats> myTeamBatterRecords;

        [JsonProperty("sps")]
        public List<RankingGameStandingPoint> standingPoint;

        [JsonProperty("peg")]
        public List<PlayerExpDataAfterGame> playerExpDataAfterGames;

        [JsonProperty("str")] public int streak;
        [JsonProperty("sbs")] public int streakBonusStar;
        [JsonProperty("scr")] public int score;
        [JsonProperty("gms")] public int gameStar;
        [JsonProperty("rci")] public int rankingCoin;

        /// <summary>
        /// The JSON keys begin with digits, which C# field names cannot, so the fields spell the
        /// star counts out.
        /// </summary>
        [JsonProperty("3sp")] public int starThreeStandingPoint;
        [JsonProperty("2sp")] public int starTwoStandingPoint;
        [JsonProperty("1sp")] public int starOneStandingPoint;
    }
}
