using HRBall.Common;
using Valvador.LitJson;

namespace HRBall.DataModel
{
    /// <summary>
    /// The tutorial step and the sound switches the ready popup hands on at a game's start. A reply
    /// without them keeps the user's step and the device's switches.
    /// </summary>
    public partial class SingleLeagueGameOverview
    {
        [JsonProperty("ttr")]
        public TutorialStep tutorialStep = CommonData.user.tutorialStep;

        public bool bgmOn = DeviceLocalSetting.bgmOn;

        public bool sfxOn = DeviceLocalSetting.sfxOn;
    }
}
