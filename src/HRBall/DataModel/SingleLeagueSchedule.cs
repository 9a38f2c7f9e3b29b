/*
 * Holds the state of one single league run as read from JSON: the league, rank, win, loss and tie
 * counts, the difficulty, game lists for each phase, round counters, stat leaders, rewards, events
 * and processing data. Every field except isPostSeason maps to a short JSON key.
 */
using System.Collections.Generic;
using Valvador.LitJson;

namespace HRBall.DataModel
{
    public class SingleLeagueSchedule
    {
        [JsonProperty("lgu")]
        public League league;
        [JsonProperty("rnk")]
        public int rank;
        [JsonProperty("win")]
        public int win;
        [JsonProperty("los")]
        public int lose;
        [JsonProperty("tie")]
        public int tie;
        [JsonProperty("dif")]
        public SingleLeagueDifficultyEnum difficulty;
        [JsonProperty("gts")]
        public List<GameTeam> gameTeams;
        [JsonProperty("lms")]
        public List<SingleLeagueMissionProgress> singleLeagueMissions;
        /// <summary>
        /// Games sit in five lists by phase (regular, pre-round regular, sub play-off, play-off and
        /// Japan series), all of the same SingleLeagueGame type. Only the list a game is in tells
        /// its phase.
        /// </summary>
        [JsonProperty("rgs")]
        public List<SingleLeagueGame> regularGames;
        [JsonProperty("pgs")]
        public List<SingleLeagueGame> preRoundRegularGames;
        /// <summary>
        /// currentRound and totalRound are plain integers; nothing here keeps the current round
        /// within the total.
        /// </summary>
        [JsonProperty("crd")]
        public int currentRound;
        [JsonProperty("trd")]
        public int totalRound;
        [JsonProperty("sps")]
        public List<SingleLeagueGame> subPlayOffGames;
        [JsonProperty("pos")]
        public List<SingleLeagueGame> playOffGames;
        [JsonProperty("jss")]
        public List<SingleLeagueGame> japanSeriesGames;
        [JsonProperty("pgi")]
        public long progressGameId;
        [JsonProperty("spg")]
        public bool stopedGame;
        [JsonProperty("tgb")]
        public List<PlayerAbilityBuff> todayGrowthTypeBuff;
        [JsonProperty("tpl")]
        public Dictionary<PlayerStatType, SingleLeagueStatTopPlayer> topPlayers;
        [JsonProperty("tst")]
        public List<SingleLeagueTeamStats> teamStats;
        [JsonProperty("rrd")]
        public List<Item> roundRewards;
        [JsonProperty("srd")]
        public List<SingleLeagueSubSkillReward> subSkillRewards;
        [JsonProperty("mtb")]
        public List<SingleLeagueTopPlayer> mySingleLeagueTopBatters;
        [JsonProperty("mtp")]
        public List<SingleLeagueTopPlayer> mySingleLeagueTopPitchers;
        [JsonProperty("lsv")]
        public string lastView;
        [JsonProperty("uli")]
        public long userLeagueId;
        [JsonProperty("fif")]
        public SingleLeagueFinishInfo finishInfo;
        /// <summary>
        /// JsonIgnore means deserialization never fills this field and serialization leaves it out.
        /// It stays false until client code sets it.
        /// </summary>
        [JsonIgnore]
        public bool isPostSeason;
        /// <summary>
        /// processingData and processingFinishData share the SingleLeagueProcessingData type under
        /// separate keys.
        /// </summary>
        [JsonProperty("pcd")]
        public SingleLeagueProcessingData processingData;
        [JsonProperty("fpd")]
        public SingleLeagueProcessingData processingFinishData;
        [JsonProperty("sle")]
        public List<SingleLeagueEvent> singleLeagueEvents;
    }
}
