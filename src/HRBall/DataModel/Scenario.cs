/*
 * Declares the scenario mode's data: a board of slots with a current position, the scenario
 * definitions tied to each slot, the shapes for starting a game, throwing the dice and reading a
 * game result, and the point shop. ScenarioMap adds the slots, position and status on top of the
 * point totals in ScenarioBase. Each ScenarioSlot lists its ScenarioData entries, which Apply
 * replaces wholesale. ScenarioItem extends Item and is reused for the dice reward, the map clear
 * reward, and the cooltime reset item in both the lineup and the start request.
 */
using System.Collections.Generic;
using Valvador.LitJson;
using System;

namespace HRBall.DataModel
{
    /// <summary>
    /// One scenario on a slot, with a difficulty, two teams, a long dtm, texts and
    /// clearPlayerOriginId. Its possibleGame uses the key psg, which ScenarioOrigin maps to
    /// positionGroup of another type.
    /// </summary>
    public class ScenarioData
    {
        [JsonProperty("dif")]
        public ScenarioDifficulty difficulty;
        [JsonProperty("dcs")]
        public ScenarioDecision decision;
        [JsonProperty("htm")]
        public TeamOrigin homeTeam;
        [JsonProperty("atm")]
        public TeamOrigin awayTeam;
        [JsonProperty("dtm")]
        public long dtm;
        [JsonProperty("nme")]
        public string name;
        [JsonProperty("dsc")]
        public string description;
        [JsonProperty("cpo")]
        public long clearPlayerOriginId;
        [JsonProperty("psg")]
        public bool possibleGame;
    }

    /// <summary>
    /// Reply to a dice throw: an int move count plus a ScenarioItem reward.
    /// </summary>
    public class ScenarioDiceResult
    {
        [JsonProperty("mvc")]
        public int moveCount;
        [JsonProperty("psr")]
        public ScenarioItem passStartSlotReward;
    }

    public partial class ScenarioGameResult
    {
        [JsonProperty("tdc")]
        public ScenarioDecision totalDecision;
        [JsonProperty("fsp")]
        public int fromStagePoint;
        [JsonProperty("stp")]
        public int stagePoint;
        [JsonProperty("scp")]
        public int stageClearPoint;
        [JsonProperty("rtc")]
        public int retryCount;
        [JsonProperty("mrc")]
        public int maxRetryCount;
        [JsonProperty("srw")]
        public List<ScenarioStarReward> scenarioStarRewards;
        [JsonProperty("bcs")]
        public int ballCost;
        /// <summary>
        /// Nullable, so a reply without a cleared slot is told apart from slot number 0.
        /// </summary>
        [JsonProperty("csn")]
        public int? clearSlotNum;
        [JsonProperty("mcr")]
        public ScenarioItem mapClearReward;
        [JsonProperty("gpt")]
        public int gamePoint;
        [JsonProperty("stg")]
        public int stage;
        [JsonProperty("ncp")]
        public int nextClearPoint;
        /// <summary>
        /// A bool under the key str, while ScenarioBase maps the same key to an int star count, so
        /// the two values cannot be copied between each other.
        /// </summary>
        [JsonProperty("str")]
        public bool star;
        [JsonProperty("mhl")]
        public string newsMainHeadline;
        [JsonProperty("shl")]
        public string newsSubHeadline;
    }

    public class ScenarioGameStartParam
    {
        [JsonProperty("soi")]
        public int scenarioOriginId;
        [JsonProperty("dif")]
        public ScenarioDifficulty difficulty;
        [JsonProperty("pid")]
        public long playerId;
        /// <summary>
        /// The player cooltime reset item the game is played with (none when null).
        /// </summary>
        [JsonProperty("pcr")]
        public ScenarioItem pcrItem;
    }

    public class ScenarioGuide
    {
        [JsonProperty("seq")]
        public int seq;
        [JsonProperty("txt")]
        public string text;
    }

    public class ScenarioItem : Item
    {
        [JsonProperty("sni")]
        public ScenarioItemEnum scenarioItemEnum;
        /// <summary>
        /// Nullable, so an item can carry no team origin at all.
        /// </summary>
        [JsonProperty("sct")]
        public TeamOrigin? scenarioTeamOrigin;
        [JsonProperty("sca")]
        public ScenarioItemAction scenarioItemAction;
    }

    public class ScenarioLineup : Lineup
    {
        [JsonProperty("sps")]
        public List<ScenarioPlayer> scenarioPlayers;
        /// <summary>
        /// Same key pcr and same type as ScenarioGameStartParam.pcrItem, so the lineup's reset item
        /// can be assigned to the start request as it is.
        /// </summary>
        [JsonProperty("pcr")]
        public ScenarioItem playerCooltimeResetItem;
    }

    public class ScenarioPlayer
    {
        [JsonProperty("pid")]
        public long playerId;
        [JsonProperty("ctc")]
        public int coolTimeSlotCount;
        [JsonProperty("pnt")]
        public double penalty;
    }

    /// <summary>
    /// Point totals inherited by ScenarioMap. ScenarioGameResult declares its own fields under
    /// several of the same keys (stg, stp, scp, str).
    /// </summary>
    public class ScenarioBase
    {
        [JsonProperty("stg")]
        public int stage;
        [JsonProperty("str")]
        public int star;
        [JsonProperty("ttp")]
        public int totalPoint;
        [JsonProperty("stp")]
        public int stagePoint;
        [JsonProperty("shp")]
        public int shopPoint;
        [JsonProperty("tdc")]
        public bool threwDice;
        [JsonProperty("scp")]
        public int stageClearPoint;
    }

    public class ScenarioMap : ScenarioBase
    {
        [JsonProperty("bcs")]
        public int ballCost;
        [JsonProperty("sls")]
        public List<ScenarioSlot> slots;
        /// <summary>
        /// An int position here, while ScenarioSlot uses the same key cps for a bool flag on the
        /// slot itself.
        /// </summary>
        [JsonProperty("cps")]
        public int currentPosition;
        [JsonProperty("ses")]
        public ScenarioEventStatus status;
        /// <summary>
        /// Nullable, so a map with no market close time leaves it null instead of
        /// DateTime.MinValue.
        /// </summary>
        [JsonProperty("mct")]
        public DateTime? marketCloseDtm;
    }

    /// <summary>
    /// Definition of a scenario, with ScenarioPaOrigin entries that repeat its scenarioOriginId and
    /// difficulty keys.
    /// </summary>
    public class ScenarioOrigin
    {
        [JsonProperty("soi")]
        public int scenarioOriginId;
        [JsonProperty("dif")]
        public ScenarioDifficulty difficulty;
        [JsonProperty("htm")]
        public TeamOrigin homeTeam;
        [JsonProperty("atm")]
        public TeamOrigin awayTeam;
        [JsonProperty("dtm")]
        public long dtm;
        [JsonProperty("nme")]
        public string name;
        [JsonProperty("dsc")]
        public string description;
        [JsonProperty("rea")]
        public bool real;
        [JsonProperty("spo")]
        public List<ScenarioPaOrigin> scenarioPaOrigins;        
        [JsonProperty("tog")]
        public TeamOrigin teamOrigin;
        [JsonProperty("psg")]
        public PositionGroup positionGroup;
    }

    /// <summary>
    /// Game state for one entry of a scenario: inning, scores, the three bases held as ints,
    /// strikes, balls, outs, the side on offense, and goal and ingame texts.
    /// </summary>
    public class ScenarioPaOrigin
    {
        [JsonProperty("soi")]
        public int scenarioOriginId;
        [JsonProperty("dif")]
        public ScenarioDifficulty difficulty;
        [JsonProperty("itn")]
        public int interruptionNumber;
        [JsonProperty("hsc")]
        public int homeScore;
        [JsonProperty("asc")]
        public int awayScore;
        [JsonProperty("ofs")]
        public HomeAway offense;
        [JsonProperty("inn")]
        public int inning;
        [JsonProperty("fbs")]
        public int firstBase;
        [JsonProperty("sbs")]
        public int secondBase;
        [JsonProperty("tbs")]
        public int thirdBase;
        [JsonProperty("str")]
        public int strike;
        [JsonProperty("bal")]
        public int ball;
        [JsonProperty("out")]
        public int outCount;
        [JsonProperty("gms")]
        public string goalMsg;
        [JsonProperty("igt")]
        public string ingameText;
    }

    /// <summary>
    /// Shop entry built on Item: two yes/no flags, int limit and purchase counts, and an int price.
    /// </summary>
    public class ScenarioPointMarket : Item
    {
        [JsonProperty("pyn")]
        public bool periodYn;
        [JsonProperty("lyn")]
        public bool limitYn;
        [JsonProperty("lmt")]
        public int limitCount;
        [JsonProperty("pcc")]
        public int purchaseCount;
        [JsonProperty("prc")]
        public int price;
    }

    public class ScenarioPointMarketList
    {
        public int scenarioShopPoint;
        public DateTime eventMarketCloseDtm;
        public List<ScenarioPointMarket> scenarioPointMarkets;
    }

    public class ScenarioSlot
    {
        [JsonProperty("sln")]
        public int slotNum;
        [JsonProperty("soi")]
        public int scenarioOriginId;
        [JsonProperty("sds")]
        public List<ScenarioData> scenarioDatas;
        [JsonProperty("cps")]
        public bool currentPosition;
        [JsonProperty("tog")]
        public TeamOrigin teamOrigin;
        [JsonProperty("pog")]
        public PositionGroup positionGroup;
        [JsonProperty("rea")]
        public bool real;
        /// <summary>
        /// Nullable, so a slot with no link stays null instead of pointing at slot 0.
        /// </summary>
        [JsonProperty("lsn")]
        public int? linkedSlotNum;

        /// <summary>
        /// Takes the slot's scenarios as a retry's reply gives them.
        /// </summary>
        public void Apply(ScenarioSelectClearedSlotInfo info)
        {
            // Replaces only scenarioDatas and leaves every other field as it was; a null info
            // throws NullReferenceException.
            scenarioDatas = info.scenarioDatas;
        }
    }

    /// <summary>
    /// Item carrying star and maxStar counts. ScenarioStarRewardList pairs a list of these with a
    /// single star value.
    /// </summary>
    public class ScenarioStarReward : Item
    {
        [JsonProperty("str")]
        public int star;
        [JsonProperty("mst")]
        public int maxStar;
    }

    public class ScenarioStarRewardList
    {
        public int star;
        public List<ScenarioStarReward> items;
    }
}
