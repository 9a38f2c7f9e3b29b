/*
 * Core team record from JSON: the owner's user id, name, level, preferred origin, power, fame, a
 * training flag and a title.
 */
using Valvador.LitJson;

namespace HRBall.DataModel {
    public class Team {
        [JsonProperty("uid")]
        public long userId;
        [JsonProperty("nme")]
        public string name;
        [JsonProperty("lvl")]
        public int level;
        /// <summary>
        /// This field is nullable, so an unset origin reads as null; TeamOrigin values start at 1,
        /// and 0 names no team.
        /// </summary>
        [JsonProperty("ptm")]
        public TeamOrigin? preferedTeam;
        [JsonProperty("pwr")]
        public int power;
        [JsonProperty("fme")]
        public int fame;
        [JsonProperty("tav")]
        public bool trainingAvailable;
        [JsonProperty("tit")]
        public Title title;
    }
}
