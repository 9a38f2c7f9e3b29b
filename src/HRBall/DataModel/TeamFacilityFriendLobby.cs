/*
 * Holds a friend's facility lobby from JSON: batter and pitcher facilities keyed by slot, the
 * training center, the friend's team and main player details, training state and a title. Its
 * training time counts down the same way TeamFacility counts down build time.
 */
using System;
using System.Collections.Generic;
using Valvador.LitJson;

namespace HRBall.DataModel
{
    public class TeamFacilityFriendLobby
    {
        [JsonProperty("btf")]
        public Dictionary<TeamFacilitySlot, TeamFacility> batterTeamFacilities;
        [JsonProperty("ptf")]
        public Dictionary<TeamFacilitySlot, TeamFacility> pitcherTeamFacilities;
        [JsonProperty("tct")]
        public TrainingCenter trainingCenter;
        [JsonProperty("fst")]
        public bool friendStamped;
        [JsonProperty("pid")]
        public long playerId;
		[JsonProperty("tnm")]
		public string friendTeamName;
		[JsonProperty("fmp")]
        public long friendMainPlayerId;
        [JsonProperty("fmo")]
        public long friendMainPlayerOriginId;
        [JsonProperty("fpt")]
        public TeamOrigin friendPreferedTeam;
        [JsonProperty("rms")]
        public long trainingRemainSecond;
        [JsonProperty("tps")]
        public bool trainingPossible;
        [JsonProperty("iba")]
        public bool invalideBuildAssistRequested;
        [JsonProperty("tit")]
        public Title title;

        /// <summary>
        /// Baseline for TrainingRemainSecond, taken at construction until RefreshTimer resets it.
        /// Call RefreshTimer after any new trainingRemainSecond is assigned.
        /// </summary>
        private DateTime realtime = DateTime.Now;

        public long TrainingRemainSecond
        {
            // With trainingRemainSecond 60, read 15 seconds after the baseline, this gives 45; the
            // value goes below zero once time runs out.
            get { return (long)(realtime.AddSeconds(trainingRemainSecond) - DateTime.Now).TotalSeconds; }
        }

        public void RefreshTimer()
        {
            realtime = DateTime.Now;
        }
    }
}
