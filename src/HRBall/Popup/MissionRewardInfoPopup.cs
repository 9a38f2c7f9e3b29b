/*
 * Shows three weekly-mission rewards, each in its own label. Open fills the labels first and only
 * then shows the popup. Each line is a localized prefix, the reward's item name and an amount.
 */
using UnityEngine;
using System.Collections.Generic;
using HRBall.DataModel;
using Valvador.NGUI;
using Valvador.UI;


namespace HRBall.Popup
{
	public class MissionRewardInfoPopup : NGUIPopup
	{

		public MissionRewardInfoPopup()
		{
		}



		public PopupState Open(List<WeeklyMissionReward> rewards)
		{
			RenderPopup(rewards);

			return ShowPopup();
		}


		protected override void OnFirstShow()
		{
		}


		protected override void OnShow()
		{		
		}


		private void RenderPopup(List<WeeklyMissionReward> rewards)
		{
			// The list must hold at least three entries, or the List indexer throws. Entry 0 goes
			// to AchievedReward, 1 to BingoReward and 2 to AllReward. An "ASSET" item shows its
			// bare amount, and any other type gets an "x" prefix: amount 5 shows "5" for ASSET and
			// "x5" otherwise.
			NGUIUtils.Text(Find<UILabel>("AchievedReward"), "{0}{1} {2}", Localization.Get("mission_complete_popup03"), rewards[0].resourceInfo.itemNameJp, rewards[0].itemType == "ASSET" ? rewards[0].amount.ToString() : string.Format("x{0}", rewards[0].amount));
			NGUIUtils.Text(Find<UILabel>("BingoReward"), "{0}{1} {2}", Localization.Get("mission_complete_popup03"), rewards[1].resourceInfo.itemNameJp, rewards[1].itemType == "ASSET" ? rewards[1].amount.ToString() : string.Format("x{0}", rewards[1].amount));
			NGUIUtils.Text(Find<UILabel>("AllReward"), "{0}{1} {2}", Localization.Get("mission_complete_popup03"), rewards[2].resourceInfo.itemNameJp, rewards[2].itemType == "ASSET" ? rewards[2].amount.ToString() : string.Format("x{0}", rewards[2].amount));
		}
	}
}
