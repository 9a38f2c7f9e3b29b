using System.Collections.Generic;
using Valvador.LitJson;

namespace HRBall.DataModel
{
    /// <summary>
    /// Pre-game data for both teams, with home and away fields mirrored by key prefix h and a.
    /// </summary>
    public class RankingGameOverview
    {
        [JsonProperty("mtp")] public MatchType matchType;
        [JsonProperty("iit")] public List<IngameItem> ingameItems;
        [JsonProperty("hti")] public long homeTeamId;
        [JsonProperty("htn")] public string homeTeamName;
        [JsonProperty("hpt")] public TeamOrigin homePreferedTeam;
        [JsonProperty("hbp")] public int homeBatterTeamPower;
        [JsonProperty("hpp")] public int homePitcherTeamPower;
        /// <summary>
        /// Player id, which is different from the player origin id below it.
        /// </summary>
        [JsonProperty("hsi")] public long homeStartPitcherPlayerId;

        // 선수 원본
        [JsonProperty("hso")]
        public long homeStartPitcherPlayerOriginId;

        // 선발투수 능력치
        [JsonProperty("hsa")]
        public PlayerAbility homeStartPitcherPlayerAbility;

        [JsonProperty("ati")] public long awayTeamId;
        [JsonProperty("atn")] public string awayTeamName;
        [JsonProperty("apt")] public TeamOrigin awayPreferedTeam;
        [JsonProperty("abp")] public int awayBatterTeamPower;
        [JsonProperty("app")] public int awayPitcherTeamPower;
        [JsonProperty("asi")] public long awayStartPitcherPlayerId;

        // 선수 원본
        [JsonProperty("aso")]
        public long awayStartPitcherPlayerOriginId;

        // 선발투수 능력치
        [JsonProperty("asa")]
        public PlayerAbility awayStartPitcherPlayerAbility;

        [JsonProperty("sim")] public bool skipInterruptMode;
        [JsonProperty("gid")] public long gameId;
        [JsonProperty("lgt")] public LeagueType leagueGameType;
        [JsonProperty("cid")] public long comId;
        [JsonProperty("atd")] public RankingGameTeamData awayTeamData;
        [JsonProperty("htd")] public RankingGameTeamData homeTeamData;
    }

    /// <summary>
    /// A side of a ranking game as the start call takes it back: its deck (the players it plays with).
    /// </summary>
    public class RankingGameTeamData
    {
        [JsonProperty("dck")] public List<long> deck;
    }

    /// <summary>
    /// The stamina a side plays a ranking game with.
    /// </summary>
    public enum Stamina
    {
        HARD
    }
}
