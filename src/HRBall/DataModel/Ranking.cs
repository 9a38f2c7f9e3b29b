/*
 * Describes the ranking mode's server payloads as plain classes whose fields map to short JSON
 * keys through JsonProperty attributes. RankingSchedule gathers a RankingOverview, RankingReward
 * and RankingReport into one reply. RankingTeam is the per-team record used inside the overview,
 * the reward and RankingStandingData. RankingOverview is the one class here with behaviour: it
 * keeps a local base time so its two remaining-second fields can be read as live countdowns, and
 * RefreshTimer has to be called whenever new remaining-second values are assigned.
 */
using System.Collections.Generic;
using Valvador.LitJson;
using System;

namespace HRBall.DataModel
{
    public class RankingOverview
    {
        [JsonProperty("tbf")]
        public List<PlayerAbilityBuff> todayBuff;
        /// <summary>
        /// Base time for both countdown properties. The field initializer sets it when the instance
        /// is created, and only RefreshTimer moves it, so the raw second counts are read as offsets
        /// from this moment.
        /// </summary>
        private DateTime realtime = System.DateTime.Now;
        [JsonProperty("rtm")]
        public RankingTeam rankingTeam;
        [JsonProperty("sbn")]
        public int streakBonus;
        [JsonProperty("rgt")]
        public List<RankingGrade> rankingGradeTable;
        [JsonProperty("rct")]
        public List<RankingChallengeCost> rankingChallengeCostTable;
        [JsonProperty("rrt")]
        public List<RankingRankReward> rankingRankRewardTable;
        [JsonProperty("rsg")]
        public int remainStarForNextGrade;
        [JsonProperty("bfr")]
        public int beforeRank;
        [JsonProperty("bfg")]
        public int beforeGrade;
        [JsonProperty("wst")]
        public int willStar;
        [JsonProperty("wrc")]
        public int willRankingCoin;
		[JsonProperty("dmc")]
		public int diamonCost;
		[JsonProperty("rrs")]
		public long rankingRemainSecond;
		/// <summary>
		/// Live value of rankingRemainSecond: it adds the raw seconds to realtime, subtracts the
		/// current time and truncates toward zero. Example: with realtime 10:00:00 and
		/// rankingRemainSecond 120, a read at 10:00:30.7 gives 89.3 seconds, returned as 89. Once
		/// that moment has passed, the result turns negative.
		/// </summary>
		[JsonIgnore]
		public long RankingRemainSecond
		{
			get
			{
				return (long)((realtime.AddSeconds(rankingRemainSecond)) - DateTime.Now).TotalSeconds;
			}
		}
        [JsonProperty("grs")]
        public long nextGameRemainSecond;
		/// <summary>
		/// Same countdown as RankingRemainSecond, applied to nextGameRemainSecond with the same
		/// base time.
		/// </summary>
		[JsonIgnore]
		public long NextGameRemainSecond
		{
			get
			{
				return (long)((realtime.AddSeconds(nextGameRemainSecond)) - DateTime.Now).TotalSeconds;
			}
		}
        [JsonProperty("rgc")]
        public int remainGameCount;
        [JsonProperty("ifg")]
        public bool freeGame;
        [JsonProperty("fgc")]
        public int freeGameCount;
        [JsonProperty("agc")]
        public int additionalGameCount;
		/// <summary>
		/// Resets the countdown base to now. Call it together with assigning fresh remaining-second
		/// values, because calling it alone restarts both countdowns from their old values.
		/// </summary>
		public void RefreshTimer()
		{
			realtime = System.DateTime.Now;			
		}
    }

    /// <summary>
    /// Adds no members to LeaguePlayerStats and only gives the ranking mode its own type name.
    /// </summary>
    public class RankingPlayerStats : LeaguePlayerStats
    {

    }

    public class RankingRankReward
    {
        [JsonProperty("frk")]
        public int fromRank;
        [JsonProperty("trk")]
        public int toRank;
        [JsonProperty("rrd")]
        public List<Item> rankRewards;
    }

    public class RankingReport
    {
        [JsonProperty("rdt")]
        public string reportedDate;
        [JsonProperty("rgd")]
        public int reportedGrade;
        [JsonProperty("w")]
        public int w;
        [JsonProperty("d")]
        public int d;
        [JsonProperty("l")]
        public int l;
        [JsonProperty("wst")]
        public int wStar;
        [JsonProperty("dls")]
        public int dlStar;
        [JsonProperty("rgm")]
        public int remainGame;
        [JsonProperty("rgs")]
        public int remainGameStar;
        [JsonProperty("gbs")]
        public int gradeBonusStar;
        [JsonProperty("gbc")]
        public int gradeBonusRankingCoin;
        [JsonProperty("rst")]
        public int resultStar;
        [JsonProperty("rrc")]
        public int resultRankingCoin;
    }

    public class RankingRewardItem : Item
    {
        [JsonProperty("grp")]
        public int group;
    }

    public class RankingReward
    {
        [JsonProperty("rkt")]
        public RankingTeam rankingTeam;
        [JsonProperty("rrw")]
        public List<RankingRewardItem> rankRewards;
        [JsonProperty("arw")]
        public List<RankingRewardItem> achieveRewards;
        [JsonProperty("tfm")]
        public int teamFame;
    }

    public class RankingSchedule
    {
        [JsonProperty("ovv")]
        public RankingOverview overView;
        [JsonProperty("rwd")]
        public RankingReward reward;
        [JsonProperty("rpt")]
        public RankingReport report;
        [JsonProperty("stt")]
        public RankingStatus status;
        [JsonProperty("igm")]
        public SimpleIngame ingame;
        [JsonProperty("gov")]
        public RankingGameOverview gameOverview;
        [JsonProperty("icc")]
        public bool calculating;
        [JsonProperty("mkp")]
        public bool marketOpen;
    }

    /// <summary>
    /// Unlike the other classes here, these fields carry no JsonProperty attribute. The four
    /// entries split the standings into the own team, the top teams, the teams around the own rank
    /// and the friends' teams.
    /// </summary>
    public class RankingStandingData
    {
        public RankingTeam myRankingTeam;
        public List<RankingTeam> topRankingTeams;
        public List<RankingTeam> myRankAroundTeams;
        public List<RankingTeam> friendRankingTeams;
    }

    public class RankingTeam
    {
        [JsonProperty("tid")]
        public long teamId;
        [JsonProperty("rnk")]
        public int rank;
        [JsonProperty("sta")]
        public int star;
        [JsonProperty("g")]
        public int game;
        [JsonProperty("r")]
        public int r;
        [JsonProperty("er")]
        public int er;
        [JsonProperty("dif")]
        public int diff;
        [JsonProperty("grd")]
        public int grade;
        [JsonProperty("img")]
        public bool maxGrade;
        [JsonProperty("w")]
        public int win;
        [JsonProperty("d")]
        public int draw;
        [JsonProperty("l")]
        public int lose;
        [JsonProperty("str")]
        public int streak;
        [JsonProperty("pft")]
        public TeamOrigin preferedTeam;
        [JsonProperty("tnm")]
        public string teamName;
        [JsonProperty("tlv")]
        public int teamLevel;
        [JsonProperty("tpw")]
        public int teamPower;
        [JsonProperty("mpi")]
        public long mainPlayerId;
        [JsonProperty("mpo")]
        public long mainPlayerOriginId;
        [JsonProperty("tit")]
        public Title title;
    }
}
