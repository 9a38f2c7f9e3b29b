using Valvador.LitJson;

namespace HRBall.DataModel
{
    /// <summary>
    /// The counters a league game's start reply hands on to the user (SingleLeagueReadyPopup). Kept on
    /// the client only.
    /// </summary>
    public partial class User
    {
        [JsonIgnore]
        public int todayGamePlay;

        [JsonIgnore]
        public int stageCurrentPoint;

        [JsonIgnore]
        public int stamina;

        /// <summary>
        /// The single league's record; win is the run of wins the start reply gives.
        /// </summary>
        [JsonIgnore]
        public AgainstRecord singlePlay = new AgainstRecord();

        [JsonIgnore]
        public bool singleLeagueWin;
    }
}
