/*
 * Holds the client-side data model for trades, training, campaign settings and players, mostly as
 * plain field holders mapped to short JSON keys. Trade and UserCampaignConfig turn a seconds value
 * into a live countdown by subtracting the local time that has passed since a stored timestamp.
 * Player looks up its PlayerOrigin and whether it is owned through CommonData. It builds lineup
 * abilities by summing the origin's default ability, scaled by a position penalty, with level-up,
 * lineup-skill and facility bonuses, and caches each result. PlayerAbility offers arithmetic that
 * changes the object in place and returns it for chaining. The static utility classes map pitch
 * types to directions and ability-type enums to fields, and read grade and growth-type metadata
 * from attributes on enum fields by reflection.
 */
namespace HRBall.DataModel {
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using Valvador.Data;
    using Valvador.LitJson;
    using UnityEngine;

    /// <summary>
    /// Only pairs a label with the trade it belongs to; nothing in this class reads the trade or
    /// writes to the label.
    /// </summary>
    public class TradeRemainSecond
    {
        public UILabel label;

        public Trade tradeInfo;
    }

    /// <summary>
    /// Seller and buyer sides each carry a released player and a scouted player, both as an
    /// instance id and as an origin id.
    /// </summary>
    public class Trade
    {
        [JsonProperty("id")]
        public long id;

        [JsonProperty("stt")]
        public TradeStatus status;

        [JsonProperty("stn")]
        public string sellerTeamName;

        [JsonProperty("sri")]
        public long sellerReleasePlayerId;

        [JsonProperty("sro")]
        public long sellerReleasePlayerOriginId;

        [JsonProperty("ssi")]
        public long sellerScoutPlayerId;
        
        [JsonProperty("sso")]
        public long sellerScoutPlayerOriginId;
        
        [JsonProperty("slp")]
        public int sellerReleasePlayerLimitPassCount;
        
        [JsonProperty("btn")]
        public string buyerTeamName;
        
        [JsonProperty("bri")]
        public long buyerReleasePlayerId;
        
        [JsonProperty("bro")]
        public long buyerReleasePlayerOriginId;
        
        [JsonProperty("bsi")]
        public long buyerScoutPlayerId;
        
        [JsonProperty("bso")]
        public long buyerScoutPlayerOriginId;

        [JsonProperty("spo")]
        public long[] wishPlayerOriginIds;

        [JsonProperty("rms")]
        public long remainSecond;
        
        [JsonProperty("tvl")]
        public TradeVolume tradeVolume;
        
        /// <summary>
        /// Local start moment for the remainSecond countdown. It is set when the object is created
        /// and again by ResetTimer, so it must be moved whenever remainSecond changes, or the two
        /// fall out of step.
        /// </summary>
        private DateTime realtime = DateTime.Now;
        
        /// <summary>
        /// Defaults cover the case where JSON leaves fields out; any value set after construction
        /// replaces them.
        /// </summary>
        public Trade()
        {
            this.id = 0L;
            this.status = TradeStatus.CANCELED;
            // 0x15180 is 86400, so a default Trade counts down from 86400 seconds.
            this.remainSecond = 0x15180L;
        }

        /// <summary>
        /// Starts from realtime, adds remainSecond and subtracts the current time. Example:
        /// remainSecond 600 read 90.3 seconds after the last reset gives 509.7, which the cast
        /// truncates to 509. The result goes negative once the time has passed and is never clamped
        /// at zero.
        /// </summary>
        public long RemainSecond {
            get {
                return (long)(this.realtime.AddSeconds((double)this.remainSecond) - DateTime.Now).TotalSeconds;
            }
        }

        /// <summary>
        /// Call this right after remainSecond is given a fresh value, so the elapsed time is
        /// measured from that moment and not from object creation.
        /// </summary>
        public void ResetTimer()
        {
            this.realtime = DateTime.Now;
        }

    }

    /// <summary>
    /// A trade record holds origin ids and limit pass counts for both players, but no instance ids.
    /// </summary>
    public class TradeRecord
    {
        [JsonProperty("poi")]
        public long releasePlayerOriginId;

        [JsonProperty("pto")]
        public long scoutPlayerOriginId;
        
        [JsonProperty("plc")]
        public int releasePlayerLimitPassCount;
        
        [JsonProperty("slc")]
        public int scoutPlayerLimitPassCount;
        
        [JsonProperty("ptn")]
        public string otherTeamName;
        
        [JsonProperty("cdt")]
        public DateTime createDtm;
        
    }

    /// <summary>
    /// Inherits every Player field and lookup, and adds only the buyer team name.
    /// </summary>
    public class TradeConfirmWaitPlayer: Player
    {
        [JsonProperty("bpn")]
        public string buyerTeamName;
        
    }

    /// <summary>
    /// Payload with one owned player instance id to release and the list of origin ids it names as
    /// wanted.
    /// </summary>
    public class TradeRegisterParam
    {
        [JsonProperty("rpi")]
        public long releasePlayerId;

        [JsonProperty("wpo")]
        public long[] wishPlayerOriginIds;

    }

    /// <summary>
    /// Extends Item with a single string code read from the ttk key.
    /// </summary>
    public class TradeTicket: Item
    {
        [JsonProperty("ttk")]
        public string tradeTicketEnum;

    }

    public class TrainingCenterReward
    {
        [JsonProperty("trt")]
        public TrainingCenterRewardType type;

        [JsonProperty("amt")]
        public int amount;

    }

    /// <summary>
    /// trainingRemainSecond is kept as a raw number; unlike Trade, there is no local timestamp or
    /// countdown property here.
    /// </summary>
    public class TrainingPlayer
    {
        [JsonProperty("fui")]
        public long friendUserId;
        
        [JsonProperty("tpi")]
        public long trainingPlayerId;
        
        [JsonProperty("ftl")]
        public int friendTeamLevel;
        
        [JsonProperty("ftn")]
        public string friendTeamName;
        
        [JsonProperty("ftc")]
        public int friendTrainingCenterLevel;
        
        [JsonProperty("trs")]
        public long trainingRemainSecond;
    }

    public class TrainingReward
    {
        [JsonProperty("itm")]
        public Item item;
        
        [JsonProperty("pid")]
        public long playerId;

        [JsonProperty("exp")]
        public int exp;

    }

    /// <summary>
    /// Works like Trade's countdown: remainFreeGachaDtm is treated as a number of seconds counted
    /// from realtime, despite its name.
    /// </summary>
    public class UserCampaignConfig
    {
        [JsonProperty("pnt")]
        public int point;
        
        [JsonProperty("npg")]
        public int nextPointGoal;
        
        [JsonProperty("cnt")]
        public int count;
        
        [JsonProperty("bc")]
        public int buckCount;
        
        [JsonProperty("bsc")]
        public int bucksCount;
        
        [JsonProperty("cid")]
        public int campaignId;
        
        [JsonProperty("rfg")]
        public long remainFreeGachaDtm;
        
        /// <summary>
        /// JsonIgnore keeps this field out of JSON in both directions, so it always starts at 80 on
        /// each new object.
        /// </summary>
        [JsonIgnore]
        public long remainTest = 80;

        private DateTime realtime = DateTime.Now;
        
        /// <summary>
        /// Same math as Trade.RemainSecond. Example: remainFreeGachaDtm 120 read 30 seconds after
        /// the reset gives 90. It is marked JsonIgnore so the computed value is never serialized.
        /// </summary>
        [JsonIgnore]
        public long FreeRemainSecond {
            get {
                return (long)(this.realtime.AddSeconds((double)this.remainFreeGachaDtm) - DateTime.Now).TotalSeconds;
            }
        }
        
        /// <summary>
        /// Must follow each update of remainFreeGachaDtm, for the same reason as Trade.ResetTimer.
        /// </summary>
        public void ResetTimer()
        {
            this.realtime = DateTime.Now;
        }

    }

    public class InitialPlayer
    {
        [JsonProperty("poi")]
        public long playerOriginId;

        [JsonProperty("ogn")]
        public TeamOrigin teamOrigin;

        [JsonProperty("pos")]
        public Position mainPosition;

        [JsonProperty("pgd")]
        public PlayerGrade grade;

        [JsonProperty("ssn")]
        public Season seasonName;
        
        [JsonProperty("nme")]
        public string playerName;
    }

    [Obsolete]
    public class InitialPlayers
    {
        [JsonProperty("bps")]
        public List<InitialPlayer> batters;

        [JsonProperty("pps")]
        public List<InitialPlayer> pitchers;

        [JsonProperty("mps")]
        public List<InitialPlayer> mainPlayers;

        /// <summary>
        /// List.Find returns the first entry whose teamOrigin matches, or null when none does. It
        /// throws if mainPlayers was never filled.
        /// </summary>
        public InitialPlayer GetMainPlayer(TeamOrigin team)
        {
            return this.mainPlayers.Find((InitialPlayer p) => (p.teamOrigin == team));
        }
    }

    public static class PitchTypeUtils
    {
        /// <summary>
        /// Extension method that gives the screen direction of a pitch's break. Handed pitches
        /// mirror for left-handers: any hand other than RIGHT uses the left-hand branch. Example: a
        /// SLIDER is LEFT for a right-hander and RIGHT otherwise, and a CURVEBALL is LEFT_DOWN
        /// versus RIGHT_DOWN.
        /// </summary>
        public static PitchTypeDirection GetDirection(this PitchType type, PitchHand hand)
        {
            // Any PitchType not listed in the switch falls through and keeps this UP default.
            var pitchTypeDirection = PitchTypeDirection.UP;
            switch (type) {
                case PitchType.FASTBALL:
                case PitchType.TWO_SEAMER:
                case PitchType.V_TWO_SEAMER:
                    pitchTypeDirection = PitchTypeDirection.UP;
                    break;
                case PitchType.SHUUTO:
                case PitchType.H_SHUUTO:
                    pitchTypeDirection = hand == PitchHand.RIGHT ? PitchTypeDirection.RIGHT : PitchTypeDirection.LEFT;
                    break;
                case PitchType.SINKER:
                case PitchType.H_SINKER:
                case PitchType.CIRCLE_CHANGEUP:
                case PitchType.SCREWBALL:
                case PitchType.H_SCREWBALL:
                    // Sinker-family pitches break to the arm side and down, the opposite of the
                    // curveball group below.
                    pitchTypeDirection = hand == PitchHand.RIGHT ? PitchTypeDirection.RIGHT_DOWN : PitchTypeDirection.LEFT_DOWN;
                    break;
                case PitchType.CURVEBALL:
                case PitchType.SLOW_CURVE:
                case PitchType.D_CURVE:
                case PitchType.KNUCKLE_CURVE:
                    pitchTypeDirection = hand == PitchHand.RIGHT ? PitchTypeDirection.LEFT_DOWN : PitchTypeDirection.RIGHT_DOWN;
                    break;
                case PitchType.SLIDER:
                case PitchType.CUTTER:
                case PitchType.H_SLIDER:
                    pitchTypeDirection = hand == PitchHand.RIGHT ? PitchTypeDirection.LEFT : PitchTypeDirection.RIGHT;
                    break;
                case PitchType.CHANGEUP:
                case PitchType.FORKBALL:
                case PitchType.KNUCKLEBALL:
                case PitchType.PALMBALL:
                case PitchType.V_SLIDER:
                case PitchType.SPLITTER:
                    // These pitches drop straight down whatever the hand, so hand is ignored for
                    // them.
                    pitchTypeDirection = PitchTypeDirection.DOWN;
                    break;
            }
            return pitchTypeDirection;
        }
    }

    [Serializable]
    public class PitchingAbility
    {
        [JsonProperty("typ")]
        [JsonEnum(Option = JsonEnumOptions.UseAlias)]
        public PitchType type;

        [JsonProperty("vlc")]
        public int velocity;
        
        [JsonProperty("pag")]
        public int page;
    }

    /// <summary>
    /// A player instance owned by some team. Raw stats arrive as separate bonus parts, and the
    /// combined abilities are computed lazily on first access.
    /// </summary>
    [JsonAutoDetect(Property = false)]
    public class Player : IKeyedItem<long>
    {
        [JsonProperty("id")]
        public long id;

        [JsonProperty("lvl")]
        public int level;

        [JsonProperty("cex")]
        public int currentExp;

        [JsonProperty("nex")]
        public int needExp;

        [JsonProperty("lpe")]
        public int limitPassExp;

        [JsonProperty("lpc")]
        public int limitPassCount;

        [JsonProperty("gtp")]
        public PlayerGrowthType growthType;

        [JsonProperty("msk")]
        public List<MainSkill> mainSkills;

        [JsonProperty("ssk")]
        public List<SubSkill> subSkillTypes;

        [JsonProperty("lat")]
        public PlayerAbility addedAbilityLevelUp;

        [JsonProperty("msa")]
        public PlayerAbility addedAbilityMainLineupSkill;

        [JsonProperty("esa")]
        public PlayerAbility addedAbilityEventLineupSkill ;

        [JsonProperty("fat")]
        public PlayerAbility addedAbilityTeamFacility;

        [JsonProperty("sbr")]
        public BatterRecord singleLeagueBatterRecord;

        [JsonProperty("spr")]
        public PitcherRecord singleLeaguePitcherRecord;

        [JsonProperty("rbr")]
        public BatterRecord rankingBattleBatterRecord;

        [JsonProperty("rpr")]
        public PitcherRecord rankingBattlePitcherRecord;

        [JsonProperty("lck")]
        public bool locked;

        [JsonProperty("mpl")]
        public bool mainPlayer;

        [JsonProperty("hlt")]
        public double health;

        [JsonProperty("cdt")]
        public DateTime createDtm;

        [JsonProperty("mvl")]
        public int maxLevel;

        [JsonProperty("rga")]
        public int releaseGoldAmount;

        [JsonProperty("lut")]
        public LineupType? lineupType;

        [JsonProperty("stt")]
        public PlayerStatus status;

        [JsonProperty("ita")]
        public bool tradable;

        [JsonProperty("crb")]
        public string createReasonBadge;

        [JsonProperty("crn")]
        public PlayerCreateReason createReason;

        [JsonProperty("fpo")]
        public bool firstPlayerOrigin;

        /// <summary>
        /// A penalty of exactly 1 means no scaling; CalcDefaultAbility skips the copy-and-multiply
        /// step for that value.
        /// </summary>
        [JsonProperty("mpn")]
        public double mainLineupPositionPenalty = 1d;

        [JsonProperty("epn")]
        public double eventLineupPositionPenalty = 1d;

        [JsonProperty("poi")]
        public long playerOriginId;

        /// <summary>
        /// Cache filled by the PlayerOrigin property. Note that IsLimitBreakable reads this field
        /// directly on other players.
        /// </summary>
        private PlayerOrigin playerOrigin;

        /// <summary>
        /// The three ability caches are computed once and never cleared, so later changes to
        /// bonuses, penalties or the origin are not reflected in them.
        /// </summary>
        private PlayerAbility _currentAbility;

        private PlayerAbility _mainLineupAbility;

        private PlayerAbility _eventLineupAbility;

        /// <summary>
        /// Null until IsMyPlayer first runs; after that it holds the answer, including false.
        /// </summary>
        private bool? myPlayer;

        long IKeyedItem<long>.ItemKey {
            get {
                return this.id;
            }
        }

        /// <summary>
        /// Sums default, level-up, main lineup skill and facility bonuses with a penalty of 1, so
        /// the main position penalty is not applied here, unlike GetLineupAbility(MAIN).
        /// </summary>
        public PlayerAbility currentAbility {
            get {
                return this._currentAbility ?? (this._currentAbility = CalcLineupAbility (this.addedAbilityMainLineupSkill));
            }
        }

        /// <summary>
        /// A null lineupType matches only NONE. ALL matches MAIN, EVENT or ALL. Example: lineupType
        /// MAIN gives true for MAIN only. A stored value outside these cases, such as NONE itself,
        /// makes every query false.
        /// </summary>
        public bool IsInLineup(LineupType lineupType)
        {
            if (this.lineupType == null) {
                return lineupType == LineupType.NONE;
            }
            switch (this.lineupType) {
                case LineupType.MAIN:
                    return lineupType == LineupType.MAIN;
                case LineupType.EVENT:
                    return lineupType == LineupType.EVENT;
                case LineupType.ALL:
                    return lineupType != LineupType.NONE;
            }
            return false;
        }

        /// <summary>
        /// At penalty 1 this returns the origin's own defaultAbility object, not a copy, so a
        /// caller that changes it changes the shared origin data. Any other penalty works on a
        /// copy, scaled and floored per stat, e.g. 0.5 turns contact 55 into 27.
        /// </summary>
        private PlayerAbility CalcDefaultAbility(double positionPenalty)
        {
            if (positionPenalty == 1d)
            {
                return PlayerOrigin.defaultAbility;
            }
            return this.PlayerOrigin.defaultAbility.Copy().MultiplyBy((float)positionPenalty);
        }

        /// <summary>
        /// Null entries add nothing in Sum. When the lineup skill is null, the team facility bonus
        /// is left out too, so an unplaced player gets only default plus level-up.
        /// </summary>
        private PlayerAbility CalcLineupAbility(PlayerAbility addedAbilityLineupSkill, double positionPenalty = 1d)
        {
            if (addedAbilityLineupSkill == null)
            {
                return PlayerAbility.Sum(new PlayerAbility[]
                {
                    this.CalcDefaultAbility(positionPenalty),
                    this.addedAbilityLevelUp
                });
            }
            return PlayerAbility.Sum(new PlayerAbility[]
            {
                this.CalcDefaultAbility(positionPenalty),
                this.addedAbilityLevelUp,
                addedAbilityLineupSkill,
                this.addedAbilityTeamFacility
            });
        }

        /// <summary>
        /// Picks the skill bonus and penalty that belong to the lineup; for NONE or ALL that means
        /// a null skill and penalty 1.
        /// </summary>
        private PlayerAbility CalcLineupAbility(LineupType lineupType)
        {
            return this.CalcLineupAbility(this.GetAddedAbilityLineupSkill(lineupType), this.GetPositionPenalty(lineupType));
        }

        /// <summary>
        /// Only MAIN and EVENT have their own penalty; NONE and ALL fall back to 1.
        /// </summary>
        public double GetPositionPenalty(LineupType lineupType)
        {
            if (lineupType == LineupType.MAIN)
            {
                return this.mainLineupPositionPenalty;
            }
            if (lineupType != LineupType.EVENT)
            {
                return 1d;
            }
            return this.eventLineupPositionPenalty;
        }

        /// <summary>
        /// Returns null for anything but MAIN or EVENT, which leads CalcLineupAbility to leave out
        /// the facility bonus.
        /// </summary>
        public PlayerAbility GetAddedAbilityLineupSkill(LineupType lineupType)
        {
            if (lineupType == LineupType.MAIN)
            {
                return this.addedAbilityMainLineupSkill;
            }
            if (lineupType != LineupType.EVENT)
            {
                return null;
            }
            return this.addedAbilityEventLineupSkill;
        }

        /// <summary>
        /// May return the origin's shared instance when the penalty is 1; see CalcDefaultAbility.
        /// </summary>
        public PlayerAbility GetDefaultAbility(LineupType lineupType)
        {
            return this.CalcDefaultAbility(this.GetPositionPenalty(lineupType));
        }

        /// <summary>
        /// Caches a separate result for MAIN and for EVENT and returns null for any other lineup,
        /// so callers must check for null.
        /// </summary>
        public PlayerAbility GetLineupAbility(LineupType lineupType)
        {
            if (lineupType == LineupType.MAIN)
            {
                return this._mainLineupAbility ?? (this._mainLineupAbility = this.CalcLineupAbility(lineupType));
            }
            if (lineupType != LineupType.EVENT)
            {
                return null;
            }
            return this._eventLineupAbility ?? (this._eventLineupAbility = this.CalcLineupAbility(lineupType));
        }
        /// <summary>
        /// Cached only once the lookup returns non-null; a null result is looked up again on the
        /// next access.
        /// </summary>
        public PlayerOrigin PlayerOrigin {
            get {
                return this.playerOrigin ?? (this.playerOrigin = CommonData.FindPlayerOrigin(this.playerOriginId));
            }
        }

        /// <summary>
        /// A player is shown as anonymous only when its origin has a non-empty alias and it is not
        /// one of the user's own players.
        /// </summary>
        public bool IsAnonymous {
            get {
                return !string.IsNullOrEmpty(this.PlayerOrigin.alias) && !this.IsMyPlayer;
            }
        }

        /// <summary>
        /// Falls back to the alias exactly when IsAnonymous is true.
        /// </summary>
        public string DisplayName {
            get {
                return (!this.IsAnonymous) ? this.PlayerOrigin.name : this.PlayerOrigin.alias;
            }
        }

        public bool IsBatter {
            get {
                return PositionUtils.IsBatter(PlayerOrigin.mainPosition);
            }
        }

        /// <summary>
        /// True when any lineup value has been set, including NONE, because only null counts as not
        /// playing.
        /// </summary>
        public bool IsPlaying {
            get {
                return this.lineupType != null;
            }
        }

        /// <summary>
        /// Owned means CommonData can find a player with this id, or the status is BEFORE_CREATED.
        /// The first answer is cached, so a player added to CommonData later still reports the
        /// earlier result.
        /// </summary>
        public bool IsMyPlayer {
            get {
                if (!this.myPlayer.HasValue) {
                    this.myPlayer = new bool?(CommonData.FindPlayer(this.id) != null || this.status == PlayerStatus.BEFORE_CREATED);
                }
                return this.myPlayer.Value;
            }
        }

        /// <summary>
        /// Compares the pass count with the maximum for the origin's grade. The grade must have an
        /// entry in limitbreakMaterialForm, or the lookup fails.
        /// </summary>
        public bool MaxLimitBreaked {
            get {
                return this.limitPassCount >= CommonData.propertyData.limitbreakMaterialForm [this.PlayerOrigin.grade].maxLimitCount;
            }
        }

        /// <summary>
        /// Needs another owned player with the same personCode and a different id, not
        /// BEFORE_CREATED and with a non-anonymous origin. This player itself must also not be
        /// registered for trade or waiting for trade confirmation.
        /// </summary>
        public bool IsLimitBreakable {
            get {
                if (this.MaxLimitBreaked) {
                    return false;
                }
                long personCode = this.PlayerOrigin.personCode;
                return CommonData.players.Find((Player p) => p.PlayerOrigin.personCode == personCode && p.id != this.id && p.status != PlayerStatus.BEFORE_CREATED && !p.playerOrigin.IsAnonymous && this.status != PlayerStatus.TRADE_REGISTERED && this.status != PlayerStatus.TRADE_CONFIRM_WAIT) != null;
            }
        }

        /// <summary>
        /// Every check must pass: NORMAL status, not locked, not the main player, no lineup value,
        /// and not found in the lineup view.
        /// </summary>
        public bool IsReleasable {
            get {
                return this.status == PlayerStatus.NORMAL && !this.locked && !this.mainPlayer && !this.IsPlaying && View.LineupView.GetPlayerLineupType(this.id) == null;
            }
        }
    }

    [Serializable]
    [JsonAutoDetect(Property = false)]
    public class PlayerAbility
    {
        [JsonProperty("ctt")]
        public int contact;

        [JsonProperty("pwr")]
        public int power;

        [JsonProperty("eye")]
        public int eye;

        [JsonProperty("rng")]
        public int running;

        [JsonProperty("fld")]
        public int fielding;

        [JsonProperty("ctr")]
        public int control;
        [JsonProperty("mvn")]
        public int movement;

        [JsonProperty("osd")]
        public int offspeed;
        [JsonProperty("mtl")]
        public int mental;

        [JsonProperty("stm")]
        public int stamina;

        /// <summary>
        /// Sums all ten stats without regard to position.
        /// </summary>
        public int Total {
            get {
                return this.contact + this.power + this.eye + this.running + 
                    this.fielding + this.control + this.movement + 
                    this.offspeed + this.mental + this.stamina;
            }
        }

        /// <summary>
        /// Changes this object and returns it. Each listed type is read and written back through
        /// the PlayerAbilityTypeUtils extensions, so a repeated type is added twice and a type
        /// outside the switch is left unchanged.
        /// </summary>
        public PlayerAbility Add(List<PlayerAbilityType> types, int ability)
        {
            foreach (var type in types) {
                type.SetValue(this, type.GetValue(this) + ability);
            }
            return this;
        }

        /// <summary>
        /// New object with only the five batting stats copied; the pitching stats stay 0, so its
        /// Total counts batting alone.
        /// </summary>
        public PlayerAbility BatterAbility {
            get {
                var playerAbility = new PlayerAbility();
                playerAbility.contact = this.contact;
                playerAbility.power = this.power;
                playerAbility.eye = this.eye;
                playerAbility.running = this.running;
                playerAbility.fielding = this.fielding;
                return playerAbility;
            }
        }

        /// <summary>
        /// The counterpart of BatterAbility: only the five pitching stats are copied, and the
        /// batting stats stay 0.
        /// </summary>
        public PlayerAbility PitcherAbility {
            get {
                var playerAbility = new PlayerAbility();
                playerAbility.control = this.control;
                playerAbility.movement = this.movement;
                playerAbility.offspeed = this.offspeed;
                playerAbility.mental = this.mental;
                playerAbility.stamina = this.stamina;
                return playerAbility;
            }
        }

        /// <summary>
        /// A null argument is ignored, which lets Sum take bonus parts that were never set.
        /// </summary>
        public PlayerAbility Add(PlayerAbility value)
        {
            if (value != null) {
                this.contact += value.contact;
                this.power += value.power;
                this.eye += value.eye;
                this.running += value.running;
                this.fielding += value.fielding;
                this.control += value.control;
                this.movement += value.movement;
                this.offspeed += value.offspeed;
                this.mental += value.mental;
                this.stamina += value.stamina;
            }
            return this;
        }

        /// <summary>
        /// Like Add, changes this object; a null argument leaves it unchanged.
        /// </summary>
        public PlayerAbility Subtract(PlayerAbility value)
        {
            if (value != null)
            {
                this.contact -= value.contact;
                this.power -= value.power;
                this.eye -= value.eye;
                this.running -= value.running;
                this.fielding -= value.fielding;
                this.control -= value.control;
                this.movement -= value.movement;
                this.offspeed -= value.offspeed;
                this.mental -= value.mental;
                this.stamina -= value.stamina;
            }
            return this;
        }

        /// <summary>
        /// Integer scaling of every stat in place; nothing here guards against overflow.
        /// </summary>
        public PlayerAbility MultiplyBy(int factor)
        {
            this.contact *= factor;
            this.power *= factor;
            this.eye *= factor;
            this.running *= factor;
            this.fielding *= factor;
            this.control *= factor;
            this.movement *= factor;
            this.offspeed *= factor;
            this.mental *= factor;
            this.stamina *= factor;
            return this;
        }

        /// <summary>
        /// Each product is floored, which rounds toward negative infinity: 0.5 turns 55 into 27 and
        /// -3 into -2.
        /// </summary>
        public PlayerAbility MultiplyBy(float factor)
        {
            this.contact = Mathf.FloorToInt(factor * this.contact);
            this.power = Mathf.FloorToInt(factor * this.power);
            this.eye = Mathf.FloorToInt(factor * this.eye);
            this.running = Mathf.FloorToInt(factor * this.running);
            this.fielding = Mathf.FloorToInt(factor * this.fielding);
            this.control = Mathf.FloorToInt(factor * this.control);
            this.movement = Mathf.FloorToInt(factor * this.movement);
            this.offspeed = Mathf.FloorToInt(factor * this.offspeed);
            this.mental = Mathf.FloorToInt(factor * this.mental);
            this.stamina = Mathf.FloorToInt(factor * this.stamina);
            return this;
        }

        /// <summary>
        /// Integer division truncates toward zero, e.g. 7 / 2 gives 3. A divisor of 0 throws
        /// DivideByZeroException.
        /// </summary>
        public PlayerAbility DivideBy(int divisor)
        {
            this.contact /= divisor;
            this.power /= divisor;
            this.eye /= divisor;
            this.running /= divisor;
            this.fielding /= divisor;
            this.control /= divisor;
            this.movement /= divisor;
            this.offspeed /= divisor;
            this.mental /= divisor;
            this.stamina /= divisor;
            return this;
        }

        /// <summary>
        /// MemberwiseClone copies each int field, so the copy can change without touching the
        /// original.
        /// </summary>
        public PlayerAbility Copy()
        {
            return (PlayerAbility)this.MemberwiseClone();
        }

        /// <summary>
        /// Always returns a new object and leaves the inputs unchanged; null entries are skipped,
        /// and a null list throws.
        /// </summary>
        public static PlayerAbility Sum(List<PlayerAbility> values)
        {
            var playerAbility = new PlayerAbility();
            for (int i = 0; i < values.Count; i++) {
                playerAbility.Add(values[i]);
            }
            return playerAbility;
        }

        /// <summary>
        /// Params overload used by Player's ability calculation; it behaves like the list version.
        /// </summary>
        public static PlayerAbility Sum(params PlayerAbility[] values)
        {
            var playerAbility = new PlayerAbility();
            for (int i = 0; i < values.Length; i++) {
                playerAbility.Add(values[i]);
            }
            return playerAbility;
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class PlayerAbilityTypeAttribute : Attribute
    {
        public PlayerAbilityType AbilityType { get; private set; }

        public PlayerAbilityTypeAttribute(PlayerAbilityType abilityName)
        {
            this.AbilityType = abilityName;
        }

        /// <summary>
        /// Finds the enum field named by enumValue.ToString() and returns its attribute's
        /// AbilityType, or null when the field has no attribute. A value that names no field makes
        /// GetField return null, and GetCustomAttribute then throws.
        /// </summary>
        public static PlayerAbilityType? GetPlayerAbilityType<T>(T enumValue)
        {
            var attribute = Attribute.GetCustomAttribute(typeof(T).GetField(enumValue.ToString()), typeof(PlayerAbilityTypeAttribute)) as PlayerAbilityTypeAttribute;
            return attribute != null ? attribute.AbilityType : (PlayerAbilityType?)null;
        }
    }

    public static class PlayerAbilityTypeUtils
    {
        /// <summary>
        /// Both arrays are built once when the class is initialized and are shared by every caller.
        /// </summary>
        public static readonly PlayerAbilityType[] BatterAbilities = BatterAttribute.Select<PlayerAbilityType>(null);

        public static readonly PlayerAbilityType[] PitcherAbilities = PitcherAttribute.Select<PlayerAbilityType>(null);

        /// <summary>
        /// Returns the shared static array itself, so changing its elements changes it for all
        /// callers.
        /// </summary>
        public static PlayerAbilityType[] AllAbilities(Position position)
        {
            return (!PositionUtils.IsBatter(position)) ? PlayerAbilityTypeUtils.PitcherAbilities : PlayerAbilityTypeUtils.BatterAbilities;
        }

        /// <summary>
        /// Linear search in BatterAbilities.
        /// </summary>
        public static bool IsBatterAbility(this PlayerAbilityType name)
        {
            return Array.IndexOf<PlayerAbilityType>(PlayerAbilityTypeUtils.BatterAbilities, name) >= 0;
        }

        public static bool IsPitcherAbility(this PlayerAbilityType name)
        {
            return Array.IndexOf<PlayerAbilityType>(PlayerAbilityTypeUtils.PitcherAbilities, name) >= 0;
        }

        public static string GetText(this PlayerAbilityType name)
        {
            return TextAttribute.GetText<PlayerAbilityType>(name);
        }

        /// <summary>
        /// Gives 0 for any type not listed, with no error.
        /// </summary>
        public static int GetValue(this PlayerAbilityType name, PlayerAbility ability)
        {
            PlayerAbilityType playerAbilityType = name;
            switch (playerAbilityType)
            {
                case PlayerAbilityType.CONTACT:
                    return ability.contact;
                case PlayerAbilityType.POWER:
                    return ability.power;
                case PlayerAbilityType.EYE:
                    return ability.eye;
                case PlayerAbilityType.RUNNING:
                    return ability.running;
                case PlayerAbilityType.FIELDING:
                    return ability.fielding;
                case PlayerAbilityType.CONTROL:
                    return ability.control;
                case PlayerAbilityType.MOVEMENT:
                    return ability.movement;
                case PlayerAbilityType.OFFSPEED:
                    return ability.offspeed;
                case PlayerAbilityType.MENTAL:
                    return ability.mental;
                case PlayerAbilityType.STAMINA:
                    return ability.stamina;
            }
            return 0;
        }

        /// <summary>
        /// A type not listed is silently ignored.
        /// </summary>
        public static void SetValue(this PlayerAbilityType name, PlayerAbility ability, int value)
        {
            PlayerAbilityType playerAbilityType = name;
            switch (playerAbilityType)
            {
                case PlayerAbilityType.CONTACT:
                    ability.contact = value;
                    break;
                case PlayerAbilityType.POWER:
                    ability.power = value;
                    break;
                case PlayerAbilityType.EYE:
                    ability.eye = value;
                    break;
                case PlayerAbilityType.RUNNING:
                    ability.running = value;
                    break;
                case PlayerAbilityType.FIELDING:
                    ability.fielding = value;
                    break;
                case PlayerAbilityType.CONTROL:
                    ability.control = value;
                    break;
                case PlayerAbilityType.MOVEMENT:
                    ability.movement = value;
                    break;
                case PlayerAbilityType.OFFSPEED:
                    ability.offspeed = value;
                    break;
                case PlayerAbilityType.MENTAL:
                    ability.mental = value;
                    break;
                case PlayerAbilityType.STAMINA:
                    ability.stamina = value;
                    break;
            }
        }

        /// <summary>
        /// Same mapping as SetValue, but adds to the field; an unknown type changes nothing.
        /// </summary>
        public static void AddValue(this PlayerAbilityType name, PlayerAbility ability, int value)
        {
            PlayerAbilityType playerAbilityType = name;
            switch (playerAbilityType)
            {
                case PlayerAbilityType.CONTACT:
                    ability.contact += value;
                    break;
                case PlayerAbilityType.POWER:
                    ability.power += value;
                    break;
                case PlayerAbilityType.EYE:
                    ability.eye += value;
                    break;
                case PlayerAbilityType.RUNNING:
                    ability.running += value;
                    break;
                case PlayerAbilityType.FIELDING:
                    ability.fielding += value;
                    break;
                case PlayerAbilityType.CONTROL:
                    ability.control += value;
                    break;
                case PlayerAbilityType.MOVEMENT:
                    ability.movement += value;
                    break;
                case PlayerAbilityType.OFFSPEED:
                    ability.offspeed += value;
                    break;
                case PlayerAbilityType.MENTAL:
                    ability.mental += value;
                    break;
                case PlayerAbilityType.STAMINA:
                    ability.stamina += value;
                    break;
            }
        }

        /// <summary>
        /// Receiver-first form of GetValue, so code can write ability.GetValue(type).
        /// </summary>
        public static int GetValue(this PlayerAbility ability, PlayerAbilityType name)
        {
            return name.GetValue(ability);
        }
    }

    /// <summary>
    /// Holds one player together with four separate records; nothing here fills or links them.
    /// </summary>
    public class PlayerDetailData
    {
        public Player player;

        public PlayerRecord originRecord;

        public PlayerRecord singleRecord;

        public PlayerRecord rankingRecord;

        public PlayerRecord clanBattleRecord;
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class PlayerGradeInfoAttribute : Attribute
    {
        public int MaxLevel;

        public int SubSkillSlot;
        public int MaxSubSkillGrade;

        /// <summary>
        /// Returns null when the enum field has no PlayerGradeInfoAttribute, and PlayerGradeUtils
        /// then fails on member access.
        /// </summary>
        public static PlayerGradeInfoAttribute GetAttribute<T>(T enumValue)
        {
            return Attribute.GetCustomAttribute(typeof(T).GetField(enumValue.ToString()), typeof(PlayerGradeInfoAttribute)) as PlayerGradeInfoAttribute;
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class PlayerGradeEffectAttribute : Attribute
    {
        public string effectName { get; private set; }

        public PlayerGradeEffectAttribute(string text)
        {
            effectName = text;
        }

        /// <summary>
        /// Returns null instead of throwing when the attribute is missing.
        /// </summary>
        public static string GetEffectName<T>(T enumValue)
        {
            var attribute = Attribute.GetCustomAttribute(typeof(T).GetField(enumValue.ToString()), typeof(PlayerGradeEffectAttribute)) as PlayerGradeEffectAttribute;
            return attribute != null ? attribute.effectName : null;
        }
    }

    public static class PlayerGradeUtils
    {
        public static string GetCode(this PlayerGrade grade)
        {
            return CodeAttribute.GetCode<PlayerGrade>(grade);
        }
        public static string GetText(this PlayerGrade grade)
        {
            return TextAttribute.GetText<PlayerGrade>(grade);
        }
        /// <summary>
        /// Every PlayerGrade passed to these three methods must carry PlayerGradeInfoAttribute, or
        /// they throw NullReferenceException.
        /// </summary>
        public static int GetMaxLevel(this PlayerGrade grade)
        {
            return PlayerGradeInfoAttribute.GetAttribute(grade).MaxLevel;
        }

        public static int GetSubSkillSlot(this PlayerGrade grade)
        {
            return PlayerGradeInfoAttribute.GetAttribute(grade).SubSkillSlot;
        }

        public static int GetMaxSubSkillGrade(this PlayerGrade grade)
        {
            return PlayerGradeInfoAttribute.GetAttribute(grade).MaxSubSkillGrade;
        }

        public static string GetEffectGrade(this PlayerGrade grade)
        {
            return PlayerGradeEffectAttribute.GetEffectName<PlayerGrade>(grade);
        }
    }

    public static class PlayerGrowthTypeUtils
    {
        public static readonly PlayerGrowthType[] BatterGrowthTypes = BatterAttribute.Select<PlayerGrowthType>(null);

        public static readonly PlayerGrowthType[] PitcherGrowthTypes = PitcherAttribute.Select<PlayerGrowthType>(null);

        public static bool IsBatterGrowthType(this PlayerGrowthType type)
        {
            return Array.IndexOf<PlayerGrowthType>(BatterGrowthTypes, type) >= 0;
        }

        public static bool IsPitcherGrowthType(this PlayerGrowthType type)
        {
            return Array.IndexOf<PlayerGrowthType>(PitcherGrowthTypes, type) >= 0;
        }

        /// <summary>
        /// Calls .Value on the lookup, so a growth type without PlayerAbilityTypeAttribute throws
        /// InvalidOperationException.
        /// </summary>
        public static PlayerAbilityType GetPlayerAbilityType(this PlayerGrowthType type)
        {
            return PlayerAbilityTypeAttribute.GetPlayerAbilityType<PlayerGrowthType>(type).Value;
        }
    }
}
