/*
 * Shows a training center that is under construction. Open labels the current and the next level,
 * then starts a coroutine that rewrites the remaining build time, waits a second and reschedules
 * itself while BuildRemainSecond is still above zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Valvador.Http;
using Valvador.NGUI;
using Valvador.UI;
using HRBall.DataModel;
using HRBall.View;

namespace HRBall.Popup
{
	public class TFTrainingCenterPopup : NGUIPopup
	{
		TeamFacilitySlot slot;
		TeamFacility facility;

		public PopupState Open(TrainingCenter trainingCenter)
		{
			SoundManager.Instance.PlaySoundByKey("SHOW_TF");
			ShowLayer();
			Find<UILabel>("Info/Before").text = string.Format("Lv.{0}", trainingCenter.trainingCenterLevel);
			Find<UILabel>("Info/After").text = string.Format("Lv.{0}", trainingCenter.trainingCenterLevel + 1);
			
			StartCoroutine(TrainingBuildCounting(trainingCenter));
			return state;
		}
		
		private IEnumerator TrainingBuildCounting(TrainingCenter trainingCenter)
		{
			SetRemainSecond(Find<UILabel>("Info/Time"), trainingCenter.BuildRemainSecond);
			yield return new WaitForSeconds(1.0f);
			
			if (trainingCenter.BuildRemainSecond > 0) {
				// Each pass starts a new coroutine by name, so the label updates about once a
				// second until BuildRemainSecond is no longer positive after a wait.
				StartCoroutine("TrainingBuildCounting", trainingCenter);
			}
		}
		
		private void SetRemainSecond(UILabel label, long remainSecond)
		{
			string s = string.Empty;
			
			// Shows seconds when under a minute, whole minutes when under an hour (seconds
			// dropped), and hours and minutes otherwise. If the constants hold an hour and a
			// minute in seconds, 3725 gives 1 hour 2 minutes. A value of zero or less leaves only
			// the prefix and a space.
			if (remainSecond > 0) {
				long hour = remainSecond / CommonConstants.SECONDS_OF_HOUR;
				long minutes = remainSecond % CommonConstants.SECONDS_OF_HOUR / CommonConstants.SECONDS_OF_MINUTE;
				long seconds = remainSecond % CommonConstants.SECONDS_OF_HOUR % CommonConstants.SECONDS_OF_MINUTE;
				
				if (hour == 0 && minutes == 0) {
					s = string.Format(Localization.Get("teamFacility_friend_common_training_text07"), seconds);
					
				} else if (hour == 0 && minutes != 0) {
					s = string.Format(Localization.Get("teamFacility_friend_common_training_text08"), minutes);
					
				} else {
					s = string.Format(Localization.Get("teamFacility_friend_common_training_text09"), hour, minutes);
				}
			}
			
			label.text = string.Format("{0} {1}", Localization.Get("teamFacility_popup_underConstruction_text01"), s);
		}
	}
}
