/*
 * Shows a player training at a friend's training center. Open looks up the player by id, shows the
 * popup and starts a coroutine that rewrites the remaining-time label every second. OnShow binds
 * the player to the Selection holder, and the countdown binds it again once the time runs out so
 * that view can refresh.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Valvador.Http;
using Valvador.NGUI;
using Valvador.UI;
using Valvador.Data;
using HRBall.DataModel;
using HRBall.View;

namespace HRBall.Popup
{
	public class TFTrainingPopup : NGUIPopup
	{
		Player player;
		long friendUserId;

		public PopupState Open(long playerId, long friendUserId, TrainingCenter trainingCenter)
		{
			SoundManager.Instance.PlaySoundByKey("SHOW_TF");
			this.player = CommonData.FindPlayer(playerId);
			this.friendUserId = friendUserId;
			ShowLayer();
			
			StartCoroutine(TrainingBuildCounting(trainingCenter));
			return state;
		}
		
		protected override void OnShow()
		{
			Find<DataHolder>("Selection").Data = player;
		}
		
		private IEnumerator TrainingBuildCounting(TrainingCenter trainingCenter)
		{
			SetRemainSecond(Find<UILabel>("OngoingUI/Time"), trainingCenter.BuildRemainSecond);
			yield return new WaitForSeconds(1.0f);
			
			if (trainingCenter.BuildRemainSecond > 0) {
				// Restarts with a new enumerator while time remains. The else branch runs once,
				// after a wait in which the remaining time dropped to zero or below.
				StartCoroutine(TrainingBuildCounting(trainingCenter));
			} else {
				Find<DataHolder>("Selection").Data = player;
			}
		}
		
		private void SetRemainSecond(UILabel label, long remainSecond)
		{
			string s = string.Empty;
			
			// Same split as the training center countdown: seconds under a minute, minutes under
			// an hour, otherwise hours and minutes. Input of zero or less shows only the prefix.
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
			
			label.text = string.Format("{0} {1}", Localization.Get("teamFacility_friend_popup_help_player_text02"), s);
		}
		
		public void OnClickStopTrainingBtn()
		{
			StartCoroutine("StopTraining");
		}
		
		IEnumerator StopTraining()
		{
			HttpRequest request = null;
			try {
				yield break;
			} finally {
				Loading = false;
			}
		}
	}
}
