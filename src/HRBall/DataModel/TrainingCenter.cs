/*
 * Holds the training center's level, build state and trainee count, and turns buildRemainSecond
 * into a live countdown.
 */
using Valvador.LitJson;
using System;

namespace HRBall.DataModel
{
    public class TrainingCenter
    {
        [JsonProperty("tcl")]
        public int trainingCenterLevel;
        [JsonProperty("brs")]
        public long buildRemainSecond;
        [JsonProperty("tpc")]
        public int trainingPlayerCount;
        [JsonProperty("bst")]
        public BuildingStatus buildingStatus;

        public int maxTrainingPlayer = 30;

        /// <summary>
        /// Baseline for BuildRemainSecond, set at construction. Call ResetTimer after each new
        /// buildRemainSecond so the countdown starts from that moment.
        /// </summary>
        private DateTime realtime = DateTime.Now;


        public TrainingCenter()
        {
        }

        [JsonIgnore]
        public long BuildRemainSecond
        {
            get { return (long)(realtime.AddSeconds(buildRemainSecond) - DateTime.Now).TotalSeconds; }
        }

        public void ResetTimer()
        {
            realtime = DateTime.Now;
        }
    }
}
