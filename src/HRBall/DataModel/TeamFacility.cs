/*
 * Holds one facility's type, level, build state and assist counts, and turns remainSecond into a
 * live countdown.
 */
using Valvador.LitJson;
using System;

namespace HRBall.DataModel
{
    public class TeamFacility
    {

        [JsonProperty("tft")]
        public TeamFacilityType type;
        [JsonProperty("lvl")]
        public int level;
        [JsonProperty("bst")]
        public BuildingStatus buildingStatus;
        [JsonProperty("rms")]
        public long remainSecond;
        [JsonProperty("bac")]
        public int buildAssistedCount;
        [JsonProperty("asr")]
        public bool assistRequested;

        public int maxbuildAssistedCount = 3;

        /// <summary>
        /// Baseline for BuildRemainSecond, set when the object is constructed. Call RefreshTimer
        /// whenever remainSecond is reassigned so the countdown starts from that moment.
        /// </summary>
        private DateTime realtime = DateTime.Now;

        public TeamFacility()
        {
        }

        [JsonIgnore]
        public long BuildRemainSecond
        {
            // Subtracts the time elapsed since the baseline. With remainSecond 120, read 30
            // seconds after the baseline, this gives 90; the cast drops any fraction, and the
            // value turns negative once time is up.
            get { return (long)(realtime.AddSeconds(remainSecond) - DateTime.Now).TotalSeconds; }
        }

        public void RefreshTimer()
        {
            realtime = DateTime.Now;
        }
    }
}
