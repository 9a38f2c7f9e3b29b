/*
 * Gathers the single-league mode's data classes together with campaign chances, purchase replies,
 * item and buff definitions, game results with per-player records and experience, season and
 * mission progress, and rankings. Fields map to short JSON keys through JsonProperty, except in
 * SingleLeagueRankingUser, SingleLeagueSeasonRanking and SingleLeagueReadyPopupParam, which carry
 * none. PlayerExpDataAfterGame is the one class with logic, summing its experience parts.
 * SingleGameResult and SingleLeagueFinishInfo nest several of the other types.
 */
using System;
using System.Collections.Generic;
using Valvador.LitJson;

namespace HRBall.DataModel
{
    /// <summary>
    /// Chance, held as a float, for one player origin within one campaign, together with that
    /// player's grade.
    /// </summary>
    public class CampaignPlayerChance
    {
        [JsonProperty("cid")]
        public int campaignId;
        [JsonProperty("poi")]
        public long playerOriginId;
        [JsonProperty("chc")]
        public float chance;
        [JsonProperty("pg")]
        public PlayerGrade playerGrade;
    }

    /// <summary>
    /// Reply entry for one market product, with its status and message kept as raw strings.
    /// </summary>
    public class IapPaymentRepairResult
    {
        [JsonProperty("mpi")]
        public string marketProductId;
        [JsonProperty("rem")]
        public string resultStatus;
        [JsonProperty("rmg")]
        public string resultMessage;
    }

    public class PurchasableStatus
    {
        [JsonProperty("pst")]
        public string purchasableStatus;
        [JsonProperty("msg")]
        public string message;
    }

    /// <summary>
    /// Win, loss and draw counts; the keys differ from RankingTeam's w, d and l.
    /// </summary>
    public class AgainstRecord
    {
        [JsonProperty("win")]
        public int win;
        [JsonProperty("los")]
        public int loss;
        [JsonProperty("drw")]
        public int draw;
    }

    public partial class GameTeam
    {
        [JsonProperty("tem")]
        public Team team;
        [JsonProperty("mty")]
        public MatchType matchType;
        [JsonProperty("rnk")]
        public int rank;
        [JsonProperty("frk")]
        public int finalRank;

    }

    public class IngameItem : Item
    {
        [JsonProperty("eft")]
        public IngameItemEffectType effectType;
        [JsonProperty("gms")]
        public List<GameMode> gameModes;
    }

    public class IngameItemEffectRange
    {
        [JsonProperty("frm")]
        public int from;
        [JsonProperty("to")]
        public int to;
    }

    /// <summary>
    /// Two independent buffs, each an ability type paired with an int amount, one for batters and
    /// one for pitchers. Lists of these serve as RankingOverview.todayBuff and
    /// SingleLeagueGameOverview.todayGrowthTypeBuff.
    /// </summary>
    public class PlayerAbilityBuff
    {
        [JsonProperty("bgt")]
        public PlayerAbilityType batterBuffGrowthType;
        [JsonProperty("bba")]
        public int batterBuffAbility;
        [JsonProperty("pgt")]
        public PlayerAbilityType pitcherBuffGrowthType;
        [JsonProperty("pba")]
        public int pitcherBuffAbility;
    }

    public class PlayerExpDataAfterGame
    {
        [JsonProperty("pid")]
        public long playerId;
        [JsonProperty("bfe")]
        public int beforeExp;
        [JsonProperty("gme")]
        public int gameExp;
        [JsonProperty("eve")]
        public int eventExp;
        [JsonProperty("iie")]
        public int ingameItemExp;
        [JsonProperty("apa")]
        public PlayerAbility addedPlayerAbility;
        [JsonProperty("tre")]
        public int trainingRewardExtraExp;

        /// <summary>
        /// Adds the four gains and leaves beforeExp out, so the result is the amount earned, not
        /// the new total. Example: gameExp 100, eventExp 20, ingameItemExp 0 and
        /// trainingRewardExtraExp 5 give 125. With beforeExp 400, the caller must add it to reach
        /// 525.
        /// </summary>
        public int TotalAcquireExp()
        {
            return gameExp + eventExp + ingameItemExp + trainingRewardExtraExp;
        }
    }

    public class RankRewardInfo
    {
        [JsonProperty("rnk")]
        public int rank;
        [JsonProperty("rri")]
        public Item rewardItem;
    }

    /// <summary>
    /// Result of one game: pitcher and batter records for both sides keyed by long, other teams'
    /// results, rewards and the experience entries.
    /// </summary>
    public class SingleGameResult
    {
        [JsonProperty("oag")]
        public AgainstRecord otherAgainst;
        [JsonProperty("rwd")]
        public List<SingleLeagueReward> rewards;
        [JsonProperty("mpr")]
        public Dictionary<long, SingleLeaguePlayerStats> myTeamPitcherRecords;
        [JsonProperty("opr")]
        public Dictionary<long, SingleLeaguePlayerStats> otherAgainstTeamPitcherRecords;
        [JsonProperty("mbr")]
        public Dictionary<long, SingleLeaguePlayerStats> myTeamBatterRecords;
        [JsonProperty("obr")]
        public Dictionary<long, SingleLeaguePlayerStats> otherAgainstBatterRecords;
        [JsonProperty("ogr")]
        public List<SingleLeagueGameResultSummary> otherTeamGameResults;
        [JsonProperty("peg")]
        public List<PlayerExpDataAfterGame> playerExpDataAfterGames;
        /// <summary>
        /// Both mom fields start at -1, which stays when nothing assigns them; momPlayerIndex is an
        /// int while momPlayerId is a long.
        /// </summary>
        [JsonProperty("mom")]
        public long momPlayerId = -1;
        [JsonProperty("mpi")]
        public int momPlayerIndex = -1;
    }

    public class SingleLeagueDifficulty
    {
        [JsonProperty("dft")]
        public SingleLeagueDifficultyEnum difficultyEnum;
        [JsonProperty("cdt")]
        public string conditionDescription;
        [JsonProperty("opd")]
        public bool opened;
    }

    /// <summary>
    /// Event with a double value and a time window held as long numbers, unlike SingleLeagueSeason,
    /// whose bounds are DateTime.
    /// </summary>
    public class SingleLeagueEvent
    {
        [JsonProperty("evt")]
        public SingleLeagueEventType eventType;
        [JsonProperty("evv")]
        public double eventValue;
        [JsonProperty("sdt")]
        public long startDtm;
        [JsonProperty("edt")]
        public long endDtm;
    }

    /// <summary>
    /// Finish summary: the regular and post-season records, each with a double win rate, the series
    /// as a string, mission progress entries, two rank rewards and a fame amount.
    /// </summary>
    public class SingleLeagueFinishInfo
    {
        [JsonProperty("rlr")]
        public int regularLeagueRank;
        [JsonProperty("rlw")]
        public int regularLeagueWin;
        [JsonProperty("rll")]
        public int regularLeagueLoss;
        [JsonProperty("rlt")]
        public int regularLeagueTie;
        [JsonProperty("rwr")]
        public double regularWinRate;
        [JsonProperty("srs")]
        public string series;
        [JsonProperty("psr")]
        public int postSeasonRank;
        [JsonProperty("psw")]
        public int postSeasonWin;
        [JsonProperty("psl")]
        public int postSeasonLoss;
        [JsonProperty("pst")]
        public int postSeasonTie;
        [JsonProperty("pwr")]
        public double postSeasonWinRate;
        [JsonProperty("pgs")]
        public List<SingleLeagueMissionProgress> progresses;
        [JsonProperty("rrr")]
        public Item regularRankReward;
        [JsonProperty("prr")]
        public Item postSeasonRankReward;
        [JsonProperty("tfr")]
        public int teamFameReward;
    }

    public partial class SingleLeagueGameOverview
    {
        /// <summary>
        /// Pre-game overview: from/to pairs for experience and gold, the start pitcher rotation and
        /// this game's starter, the item list and three event flags.
        /// </summary>
        [JsonProperty("gid")]
        public long gameId;
        [JsonProperty("iis")]
        public List<IngameItem> ingameItems;
        [JsonProperty("tgb")]
        public List<PlayerAbilityBuff> todayGrowthTypeBuff;
        [JsonProperty("fep")]
        public int fromExp;
        [JsonProperty("tep")]
        public int toExp;
        [JsonProperty("fgd")]
        public int fromGold;
        [JsonProperty("tgd")]
        public int toGold;
        [JsonProperty("sim")]
        public bool skipInterruptMode;
        [JsonProperty("bcs")]
        public int ballCost;
        [JsonProperty("spl")]
        public List<StartPitcherRotation> startPitcherRotations;
        [JsonProperty("tsp")]
        public LineupOrder thisStartPitcher;
        [JsonProperty("eev")]
        public bool expEvent;
        [JsonProperty("gev")]
        public bool goldEvent;
        [JsonProperty("bev")]
        public bool ballCostEvent;
    }

    /// <summary>
    /// One rotation entry: a player, its lineup slot and remainGameCountOnBench as an int count.
    /// </summary>
    public class StartPitcherRotation
    {
        [JsonProperty("pid")]
        public long playerId;
        [JsonProperty("lod")]
        public LineupOrder lineupOrder;
        [JsonProperty("rcb")]
        public int remainGameCountOnBench;
    }

    public class SingleLeagueMissionCompleteReward
    {
        [JsonProperty("cpt")]
        public bool completed;
        [JsonProperty("itm")]
        public Item item;
    }

    public class SingleLeagueMissionData
    {
        [JsonProperty("typ")]
        public string type;
        [JsonProperty("rwd")]
        public SingleLeagueMissionReward reward;
        [JsonProperty("tle")]
        public string missionTitle;
        [JsonProperty("cpd")]
        public bool completed;
        /// <summary>
        /// Local selection state only; JsonIgnore keeps it out of the JSON mapping.
        /// </summary>
        [JsonIgnore]
        public bool isSelected;
    }

    /// <summary>
    /// Adds target and current values as doubles. Nothing here derives achieved from comparing the
    /// two; it is taken as sent.
    /// </summary>
    public class SingleLeagueMissionProgress : SingleLeagueMissionData
    {
        [JsonProperty("tgv")]
        public double targetValue;
        [JsonProperty("cvl")]
        public double currentValue;
        [JsonProperty("acv")]
        public bool achieved;
    }

    public class SingleLeagueMissionReward
    {
        [JsonProperty("itm")]
        public Item item;
    }

    public class SingleLeagueAwardReward
    {
        [JsonProperty("fct")]
        public SingleLeagueSeasonRewardFactorType factorType;
		[JsonProperty("itm")]
		public Item item;
        [JsonProperty("tfa")]
        public int teamFameAmount;
    }

    /// <summary>
    /// Processing state with a finish flag, a string series, an int condition, and an Item reward
    /// with its receive flag.
    /// </summary>
    public class SingleLeagueProcessingData
    {
        [JsonProperty("fdt")]
        public bool finishData;
        [JsonProperty("srs")]
        public string series;
        [JsonProperty("cdt")]
        public int condition;
        [JsonProperty("rwd")]
        public Item reward;
        [JsonProperty("rrc")]
        public bool rewardRecieve;
    }

    /// <summary>
    /// Season window held as DateTime values, with isCurrent set on the running season.
    /// </summary>
    public class SingleLeagueSeason
    {
        [JsonProperty("sid")]
        public long seasonId;
        [JsonProperty("crt")]
        public bool isCurrent;
        [JsonProperty("sdt")]
        public DateTime startDtm;
        [JsonProperty("edt")]
        public DateTime endDtm;
    }

    /// <summary>
    /// One ranked player entry: the value is a double for the ranked field within a season and
    /// difficulty, and the rank is a long.
    /// </summary>
    public class SingleLeagueRankedPlayer
    {
        [JsonProperty("uid")]
        public long userId;
        [JsonProperty("sid")]
        public long season;
        [JsonProperty("dfc")]
        public SingleLeagueDifficultyEnum difficulty;
        [JsonProperty("fld")]
        public PlayerStatType field;
        [JsonProperty("rk")]
        public long rank;
        [JsonProperty("pid")]
        public long playerId;
        [JsonProperty("poi")]
        public long playerOriginId;
        [JsonProperty("vlu")]
        public double value;
        [JsonProperty("tpwr")]
        public int teamPower;
        [JsonProperty("tnm")]
        public string teamName;
    }

    public class SingleLeagueRankingUser
    {
        public List<SingleLeagueRankedPlayer> singleLeagueUserRankingRankedPlayers;
        public SingleLeagueRankedPlayer singleLeagueUserRankingTopPlayer;
    }

    /// <summary>
    /// Plain lists without JsonProperty keys, one per difficulty under the names HARD, NORMAL and
    /// EASY, plus the current season number as an int.
    /// </summary>
    public class SingleLeagueSeasonRanking
    {
        public int currentSeason;
        public List<SingleLeagueRankedPlayer> HARD;
        public List<SingleLeagueRankedPlayer> NORMAL;
        public List<SingleLeagueRankedPlayer> EASY;
    }

    /// <summary>
    /// Parameters for a ready popup, without JSON keys: the game id, the round and both GameTeam
    /// sides.
    /// </summary>
    public class SingleLeagueReadyPopupParam
    {
        public long gameId;
        public int round;
        public GameTeam awayGameTeam;
        public GameTeam homeGameTeam;
    }
}
