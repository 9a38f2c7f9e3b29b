/*
 * Fills and shows a reward table for a mini game. Open stores the mode and takes the stage list
 * from the data: batter mode reads homerun derby stages, and any other mode reads strike derby
 * stages. It fills the labels, then calls ShowLayer. Each non-bonus stage fills its own Stage{n}
 * node with one row per reward, and a bonus stage fills the single BONUS node. The two fill
 * methods differ only in their title and bonus text keys, and in the stage label that SetInfo_HR
 * also writes.
 */
using System.Collections.Generic;
using HRBall.DataModel;
using UnityEngine;
using Valvador.UI;

namespace HRBall.Popup {
	public class MiniGameRewardPopup : Valvador.NGUI.NGUIPopup
	{
		private MiniGameData data;
		/// <summary>
		/// Only the list that matches the mode passed to Open is assigned; the other keeps whatever
		/// value it had.
		/// </summary>
		private List<HomerunDerbyGameStage> hrStages;
		private List<StrikeDerbyGameStage> soStages;

		private MiniGameMode mode;

		public MiniGameRewardPopup() {
        }
        
		/// <summary>
		/// Labels are filled before ShowLayer, and the popup's state object is returned so the
		/// caller can follow it.
		/// </summary>
		public PopupState Open(MiniGameMode mode, MiniGameData data) {
			this.mode = mode;
			if(mode == MiniGameMode.BATTER) {
				this.hrStages = (data as HomerunDerbyGameData).stages; 
				SetInfo_HR();
			} else {
				this.soStages = (data as StrikeDerbyGameData).stages; 
				SetInfo_SO();
			}

			ShowLayer();

			return this.state;
		}

		private void SetInfo_HR() {
			GameObject info = Find("Info");
			int index = 0;
			
			info.Find<UILabel>("Title").text = Localization.Get("mini_reward_title01");

			foreach(HomerunDerbyGameStage stage in hrStages) {
				if(stage.difficulty != MiniGameDifficultyEnum.BONUS) {
					// Row numbers restart for each stage, so a stage with three rewards fills
					// Score_0, Score_1 and Score_2 under its own Stage{n} node.
					index = 0;
					// For stageNumber 2 the label reads the localized stage text followed by " 2".
					info.Find<UILabel>("Stage{0}/Sprite/Label", stage.stageNumber).text = string.Format("{0} {1}", Localization.Get("mini_stage_text02"), stage.stageNumber);
					info.Find<UILabel>("Stage{0}/Sprite/Diff", stage.stageNumber).text = MiniGameDifficultyEnumUtils.ToLocalizedString(stage.difficulty);

					foreach(MinigameReward reward in stage.minigameRewards) {
						// "N0" gives a whole number with the culture's group separators, e.g.
						// 12500 becomes "12,500" in an en-US culture.
						info.Find<UILabel>("Stage{0}/Score_{1}/Score", stage.stageNumber, index).text = reward.targetScore.ToString("N0");
						// With name "Ball" and amount 3 the row reads "Ballx3"; an amount of zero
						// or less shows the name alone.
						if(reward.item.amount > 0) {
							info.Find<UILabel>("Stage{0}/Score_{1}/ItemName", stage.stageNumber, index).text = reward.item.resourceInfo.itemNameJp + "x" + reward.item.amount;
						} else {
							info.Find<UILabel>("Stage{0}/Score_{1}/ItemName", stage.stageNumber, index).text = reward.item.resourceInfo.itemNameJp;	
						}
						index ++;
					}
				} else {
					// The bonus row shows only the stage's first reward, placed in a localized
					// format string, so a bonus stage needs at least one reward.
					info.Find<UILabel>("BONUS/Score_0/ItemName").text = string.Format(Localization.Get("mini_reward_text13"), stage.minigameRewards[0].item.resourceInfo.itemNameJp);
					info.Find<UILabel>("BONUS/Sprite/Diff").text = MiniGameDifficultyEnumUtils.ToLocalizedString(stage.difficulty);	
				}
			}
		}

		private void SetInfo_SO() {
			GameObject info = Find("Info");
			int index = 0;
			
			info.Find<UILabel>("Title").text = Localization.Get("mini_reward_title02");

			foreach(StrikeDerbyGameStage stage in soStages) {
				if(stage.difficulty != MiniGameDifficultyEnum.BONUS) {
					index = 0;
					// Unlike SetInfo_HR, no stage number label is written here, only the
					// difficulty.
					info.Find<UILabel>("Stage{0}/Sprite/Diff", stage.stageNumber).text = MiniGameDifficultyEnumUtils.ToLocalizedString(stage.difficulty);

					foreach(MinigameReward reward in stage.minigameRewards) {
						info.Find<UILabel>("Stage{0}/Score_{1}/Score", stage.stageNumber, index).text = reward.targetScore.ToString("N0");
						if(reward.item.amount > 0) {
							info.Find<UILabel>("Stage{0}/Score_{1}/ItemName", stage.stageNumber, index).text = reward.item.resourceInfo.itemNameJp + "x" + reward.item.amount;
						} else {
							info.Find<UILabel>("Stage{0}/Score_{1}/ItemName", stage.stageNumber, index).text = reward.item.resourceInfo.itemNameJp;	
						}
						index ++;
					}
				} else {
					info.Find<UILabel>("BONUS/Score_0/ItemName").text = string.Format(Localization.Get("mini_reward_text17"), stage.minigameRewards[0].item.resourceInfo.itemNameJp);
					info.Find<UILabel>("BONUS/Sprite/Diff").text = MiniGameDifficultyEnumUtils.ToLocalizedString(stage.difficulty);	
				}
			}
		}
	}
}
