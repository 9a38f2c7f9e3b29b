/*
 * Holds the owner's facility lobby from JSON: batter and pitcher facilities keyed by slot, the
 * training center, veteran batter and pitcher ids with slot numbers, a report list, and level and
 * condition values.
 */
using System.Collections.Generic;
using Valvador.LitJson;

namespace HRBall.DataModel
{
    public class TeamFacilityLobby
    {

        /// <summary>
        /// Keyed by TeamFacilitySlot, the same enum that TeamFacilitySlotUtils.IsBatter tests.
        /// </summary>
        [JsonProperty("btf")]
        public Dictionary<TeamFacilitySlot, TeamFacility> batterTeamFacilities;
        [JsonProperty("ptf")]
        public Dictionary<TeamFacilitySlot, TeamFacility> pitcherTeamFacilities;
        [JsonProperty("tct")]
        public TrainingCenter trainingCenter;
        [JsonProperty("vbi")]
        public long[] veteranBatterIds;
        [JsonProperty("vpi")]
        public long[] veteranPitcherIds;
        [JsonProperty("vbs")]
        public int veteranBatterSlot;
        [JsonProperty("vps")]
        public int veteranPitcherSlot;
        [JsonProperty("ntp")]
        public int needTeamFame;
        [JsonProperty("rpt")]
        public List<TeamFacilityReport> reports;
        [JsonProperty("clv")]
        public int currentLevel;
        [JsonProperty("tfc")]
        public int teamFameCondition;
        [JsonProperty("etc")]
        public string extendCondition;
        /// <summary>
        /// currentCount and conditionCount are separate integers, and nothing here ties them to
        /// currentLevel or maxLevel.
        /// </summary>
        [JsonProperty("crc")]
        public int currentCount;
        [JsonProperty("cdc")]
        public int conditionCount;
        [JsonProperty("mlv")]
        public bool maxLevel;
    }
}
