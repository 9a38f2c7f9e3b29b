/*
 * Shows the training-center upgrade popup. Open stores the center, its upgrade cost data and the
 * max-level flag, then InitPopup fills the duration, cost, level, player count and reward labels.
 * The upgrade button is enabled only when gold covers the cost and the center is not at max level.
 * Clicking upgrade runs a coroutine that posts the upgrade request and then closes the popup.
 * OnResult reports that close as OK once the request has finished, so the caller can tell an
 * upgrade happened.
 */
using HRBall.DataModel;
using Valvador.Http;
using Valvador.NGUI;
using Valvador.UI;
using System.Collections;
using UnityEngine;

namespace HRBall.Popup
{
	public class TFTrainingCampPopup : NGUIPopup
	{
		TrainingCenter trainingCenter;
		TrainingCenterUpgradeCostProperty property;
		/// <summary>
		/// Set only after the upgrade request returns, and reset on every Open so an earlier
		/// upgrade does not carry over into the next showing.
		/// </summary>
		bool changeState;
		bool isMaxLevel;

		public PopupState Open(TrainingCenter trainingCenter, TrainingCenterUpgradeCostProperty property, bool isMaxLevel)
		{
			SoundManager.Instance.PlaySoundByKey("SHOW_TF");
			this.trainingCenter = trainingCenter;
			this.isMaxLevel = isMaxLevel;
			this.property = property;
			this.changeState = false;
			InitPopup();
			return ShowPopup();
		}
		
		protected override void OnFirstShow()
		{
			base.OnFirstShow();
			EventDelegate.Add(Find<UIButton>("UpgradeBtn").onClick, 
			                  new EventDelegate.Callback(OnClickUpgrade));
			
			EventDelegate.Add(Find<UIButton>("Frame/GuideBtn").onClick,
			                  new EventDelegate.Callback(OnClickGuideBtn));

		}
		
		void InitPopup()
		{
			// Splits buildTimeMin by 60, so 125 gives 2 and 5. A value under 60 uses the
			// seconds-only text, and everything else, including 0, uses the two-value text.
			long minutes = property.buildTimeMin / 60;
			long seconds = property.buildTimeMin % 60;
			string s = string.Empty;
			if(minutes == 0 && seconds != 0) {
				s = string.Format(Localization.Get("teamFacility_friend_common_training_text08"), seconds);
			} else {
				s = string.Format(Localization.Get("teamFacility_friend_common_training_text09"), minutes, seconds);
			}
			
			Find<UILabel>("Infos/TrainingCampInfo/Duration/Duration").text = isMaxLevel ? "-" : s;
			Find<UILabel>("Infos/TrainingCampInfo/Cost/Cost").text = isMaxLevel ? "-" : property.buildGoldCost.ToString("N0");
			
			Find<UILabel>("Infos/TrainingCampInfo/Level/Level").text = "Lv." + trainingCenter.trainingCenterLevel;
			
			Find<UILabel>("Infos/TrainingCampInfo/State/Count").text = trainingCenter.trainingPlayerCount.ToString();
			
			string s1 = Localization.Get("teamFacility_popup_stadium_text05");
			string s2 = Localization.Get("teamFacility_popup_stadium_text06");
			string s3 = Localization.Get("teamFacility_popup_stadium_text07");
			string s4 = Localization.Get("teamFacility_popup_stadium_text08");			
			Find<UILabel>("Infos/Reward/Item").text = string.Format("{0}\n{1}\n{2}\n{3}", s1, s2, s3, s4);

			// The same condition drives the glow effect, the button's enabled state and the grayed
			// label style, so all three always change together.
			Find<EffectManager>("UpgradeBtn").Set(CommonData.user.gold >= property.buildGoldCost && !isMaxLevel);
			Find<UIButton>("UpgradeBtn").isEnabled = CommonData.user.gold >= property.buildGoldCost && !isMaxLevel;
			LableStyles.ButtonGrayed3(Find<UILabel>("UpgradeBtn/Label"), CommonData.user.gold >= property.buildGoldCost && !isMaxLevel);

			Find<UILabel>("Infos/TrainingCampInfo/Upgrade").text =  isMaxLevel ? Localization.Get("teamFacility_popup_stadium_lvmax01") : Localization.Get("teamFacility_popup_stadium_text01");
		}

		IEnumerator PostTrainingCenterUpgrade()
		{
			HttpRequest request = null;
			try {
				Loading = true;
				yield return StartCoroutine(HttpApi.PostTeamFacilitiesTrainingCenterUpgrade(x => request = x));
				// Reached only if the request coroutine finishes. The finally block clears Loading
				// and closes the popup either way.
				changeState = true;
				
			} finally {
				Loading = false;
				Close();
			}
		}
		
		void OnClickUpgrade()
		{
			StartCoroutine("PostTrainingCenterUpgrade");
		}
		
		public void OnClickGuideBtn()
		{
			UIManager.Instance.Popup<GuidePopup>().Open("TFTrainingCamp");
		}

		protected override void OnResult(PopupResults result) {
			if (result == PopupResults.Close && changeState) {
				base.OnResult(PopupResults.OK);
			} else {
				base.OnResult(result);
			}
		}
	}
}
