/*
 * Shows a mission-complete popup with a title, a mission line and a reward line. Both Open
 * overloads call ShowPopup before filling the labels. A daily mission shows its content as both
 * title and body, plus its reward. For weekly missions the reward type chooses the texts and a
 * multiplier, and the reward entry of that type is found and its amount multiplied. ASSET rewards
 * show the bare amount, and other rewards show it with an "x" prefix.
 */
using System.Collections.Generic;
using Valvador.UI;
using UnityEngine;
using HRBall.DataModel;

namespace HRBall.Popup
{
	public class MissionCompletePopup : Valvador.NGUI.NGUIPopup
	{
		public MissionCompletePopup()
		{
		}
		
		public PopupState Open(DailyMissionState mission)
		{	
			ShowPopup ();
			RenderPopup (mission);

			return state;
		}

		public PopupState Open(WeeklyMissionStateData weeklyMissionData, WeeklyMissionRewardType type) {
			ShowPopup ();
			RenderPopup (weeklyMissionData, type);

			return state;		
		}

		protected override void OnFirstShow()
		{

		}

		protected override void OnShow()
		{
		}

		private void RenderPopup(DailyMissionState mission) {
			this.Find<UILabel> ("Title").text = mission.missionContent;
			this.Find<UILabel> ("Mission").text = mission.missionContent;
			
			// The daily reward amount is shown as it is, with no multiplier.
			Valvador.NGUI.NGUIUtils.Text (this.Find<UILabel> ("Reward"),
				"{0}{1} {2}", 
				Localization.Get("mission_daily_text09"),
				mission.reward.resourceInfo.itemNameJp,
				(mission.reward.itemType=="ASSET") ? mission.reward.amount.ToString() : string.Format("x{0}",mission.reward.amount));
		}

		private void RenderPopup(WeeklyMissionStateData weeklyMissionData, WeeklyMissionRewardType type) {
			List<WeeklyMissionReward> rewards = weeklyMissionData.missionWeeklyRewards;
			
			// The count is filled only for ACHIEVE; num multiplies the reward amount for every
			// type.
			int count = 0;
			int num = 0;
			switch(type) {
			case WeeklyMissionRewardType.ACHIEVE:
				this.Find<UILabel> ("Title").text = Localization.Get("mission_complete_popup01");
				
				// This counts how many of the first nine states are achieved but not yet
				// collected; with three such states the text shows 3 and the reward is tripled.
				for(int j = 0; j < 9; j++) {
					MissionState state = weeklyMissionData.weeklyMissionStates[j];
					if(state.isAchieved && !state.hasReceivedReward) count ++;
				}
				Valvador.NGUI.NGUIUtils.Text (this.Find<UILabel> ("Mission"), Localization.Get("mission_complete_popup02"), count);
				num = count;
				break;
			case WeeklyMissionRewardType.BINGO_LINE:
				this.Find<UILabel> ("Title").text = Localization.Get("mission_complete_popup05");
				// Bingo line rewards use the data's gainable count as both the shown number and
				// the multiplier.
				Valvador.NGUI.NGUIUtils.Text (this.Find<UILabel> ("Mission"), Localization.Get("mission_complete_popup06"), weeklyMissionData.gainableBingoLineRewardCount);
				num = weeklyMissionData.gainableBingoLineRewardCount;
				break;
			case WeeklyMissionRewardType.BINGO_ALL:
				this.Find<UILabel> ("Title").text = Localization.Get("mission_complete_popup07");
				this.Find<UILabel> ("Mission").text = Localization.Get("mission_complete_popup08");
				// A full bingo pays the reward once.
				num = 1;
				break;
			}
			
			
			// The first reward entry of the matching type is used, so the data must contain one.
			WeeklyMissionReward reward = rewards.Find(p => { return p.type == type; });
			Valvador.NGUI.NGUIUtils.Text (this.Find<UILabel> ("Reward"),
				"{0}{1} {2}", 
				Localization.Get("mission_daily_text09"),
				reward.resourceInfo.itemNameJp,
				(reward.itemType=="ASSET") ? (reward.amount*num).ToString() : string.Format("x{0}",reward.amount*num));
		}
	}
}
