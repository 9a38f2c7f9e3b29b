/*
 * Shows the reward for completing today's special attendance mission. Open stores the mission,
 * fills the title, mission name, item icon and reward text, and replays the stamp tween. When the
 * tween ends, the stamp effect is turned on and a sound plays. A null mission clears the labels
 * and icon, and the stamp is not replayed.
 */
namespace HRBall.Popup
{
    using DataModel;
    using Valvador.NGUI;
    using Valvador.UI;
    using UnityEngine;
    using Components;
    using Valvador.Resource;

    public class AttendanceSpecialRewardPopup : NGUIPopup
    {
        private SpecialAttendanceMission todayMission;

        public AttendanceSpecialRewardPopup() : base()
        {
        }

        public PopupState Open(SpecialAttendanceMission todayMission)
        {
            this.todayMission = todayMission;
            this.SetInfo();
            return this.ShowPopup();
        }

        private void SetInfo()
        {
            // Registered on every SetInfo call, so TweenEndStamp runs when the stamp tween
            // finishes.
            this.Find<UITweener>("Stamp").SetOnFinished(new EventDelegate.Callback(this.TweenEndStamp));
            if (this.todayMission != null)
            {
                // Uses the same reward text rule as the mission list: "Name 500" for ASSET rewards
                // and "Name x3" for other item types.
                string text1 = this.todayMission.rewardItemType != "ASSET" ? " x" : " ";
                this.Find<UILabel>("Title").text = string.Format(Localization.Get("dailySpecial_complete_title01"), this.todayMission.day);
                this.Find<UILabel>("MissionName").text = this.todayMission.msn;
                this.Find<UITexture>("Item/Icon").mainTexture = ResourceLoader.Instance.LoadFrom<Texture>("item", this.todayMission.missionReward.resourceInfo.imageSmallFileName);
                string itemstr = this.todayMission.rewardItemName + text1 + this.todayMission.rewardItemAmount;
                this.Find<UILabel>("Item/Value").text = string.Format(Localization.Get("dailySpecial_complete_text01"), itemstr);
                // Resetting before PlayForward makes the stamp animate again from the start each
                // time the popup opens.
                this.Find<UITweener>("Stamp").ResetToBeginning();
                this.Find<UITweener>("Stamp").PlayForward();
            }
            else
            {
                this.Find<UILabel>("Title").text = string.Empty;
                this.Find<UILabel>("MissionName").text = string.Empty;
                this.Find<UITexture>("Item/Icon").mainTexture = null;
                this.Find<UILabel>("Item/Value").text = string.Empty;
            }
        }

        private void TweenEndStamp()
        {
            this.Find<EffectManager>("Stamp").Set(true);
            Valvador.SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("TEST_MINI_MISSION_SUC");
        }
    }
}
