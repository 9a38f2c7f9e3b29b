/*
 * Shows the outcome of a finished mini-game. Open plays a sound, stores the selection, the server
 * result and the play info, and fills the title, score board, player panel and up to three reward
 * rows before showing the popup. The reward rows start dimmed; after TweenEnd_Info is called,
 * ShowAcquireEffect stamps each row in turn, waits for TweenEnd_Stamp between rows, and lights up
 * the rewards that were received. Confirm returns to the lobby through the loading scene.
 */
using System.Collections;
using System.Collections.Generic;
using HRBall.DataModel;
using Valvador;
using Valvador.NGUI;
using Valvador.Data;
using Valvador.UI;
using UnityEngine;
using UI = Valvador.UI.UIUtils;

namespace HRBall.Popup
{
	public class MiniGameResultPopup : NGUIPopup
	{		
		private MiniGameSelectLobbyData stageData;	// Play Data
		private MiniGameResultRespone result;
		private MiniGamePlayInfo info;

		/// <summary>
		/// Set by TweenEnd_Stamp; ShowAcquireEffect clears it before each stamp tween and waits
		/// until it is set again.
		/// </summary>
		private bool bTweenEndStamp = false;
		
		public MiniGameResultPopup()
		{
		}
		
		public PopupState Open(MiniGameSelectLobbyData stageData, MiniGameResultRespone result, MiniGamePlayInfo info)
		{
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("TEST_SHOW_MINI_REWARD");

			this.stageData = stageData;
			this.result = result;
			this.info = info;
			
			SetInfo();
			ShowLayer();
			return state;
		}
		
		protected override void OnFirstShow ()
		{
			base.OnFirstShow ();
		
			EventDelegate.Add(Find<UIButton>("ComfrimBtn").onClick, OnClickConfirm);

			Find<UITexture>("Frame/BGTexture").mainTexture = Valvador.SingletonMonoBehaviour<Valvador.Resource.ResourceLoader>.Instance.LoadFrom<Texture>("background", "com_bg_004");
		}	
		
		private void SetInfo()
		{
			if (stageData.mode == MiniGameMode.BATTER) {
				Find<UILabel>("TopInfo/Title/Label").text = Localization.Get("mini_score_title02");
			}else {
				Find<UILabel>("TopInfo/Title/Label").text = Localization.Get("mini_score_title03");
			}
			SetScoreBoard();
			SetPlayerInfo();
			SetItemInfo();
		}
		
		private void SetScoreBoard()
		{
			// Normal stages show the server score; a BONUS stage shows the play's bonus success
			// count under a mode-specific caption sprite.
			if (stageData.stage.difficulty != MiniGameDifficultyEnum.BONUS) {
				Find<UISprite>("TopInfo/ScoreBoard/ScoreImg").spriteName = "txt_score";
				Find<UILabel>("TopInfo/ScoreBoard/Score").text = result.score.ToString("N0");
			}else {
				Find<UISprite>("TopInfo/ScoreBoard/ScoreImg").spriteName = (stageData.mode == MiniGameMode.BATTER)? "txt_driving_distance" : "txt_strike";
				Find<UILabel>("TopInfo/ScoreBoard/Score").text = info.bonusDiffSuccessCount.ToString();
			}
			// Resizes the sprite to match the image just set.
			Find<UISprite>("TopInfo/ScoreBoard/ScoreImg").MakePixelPerfect();
		}
		
		private void SetPlayerInfo()
		{
			GameObject player = Find("Info/Player");
			// All three badges are hidden first, then only Stage and Diff (normal stages) or Bonus
			// (BONUS stages) are shown, so no badge is left over from the last game.
			UI.Find(player, "Stage").SetActive(false);
			UI.Find(player, "Diff").SetActive(false);
			UI.Find(player, "Bonus").SetActive(false);
			
			if (stageData.stage.difficulty != MiniGameDifficultyEnum.BONUS) {
				UI.Find(player, "Stage").SetActive(true);
				UI.Find(player, "Diff").SetActive(true);
			
				UI.Find<UILabel>(player, "Stage/Label").text = stageData.stage.stageNumber.ToString();
				
				UI.Find<UILabel>(player, "Diff").text = MiniGameDifficultyEnumUtils.ToLocalizedString(stageData.stage.difficulty);
			}else {
				UI.Find(player, "Bonus").SetActive(true);
			}
				UI.Find<DataHolder>(player, "Card").Data = stageData.myPlayer;
				UI.Find<UILabel>(player, "Name").text = stageData.myPlayer.DisplayName;
				UI.Find<UILabel>(player, "PP").text = stageData.myPlayer.currentAbility.Total.ToString();
			
		}
		
		private void SetItemInfo()
		{
			// Each of the three rows starts dimmed. Rows that have a reward are filled in, and
			// rows past rewards.Count keep only the dim settings. The stamp sprite is chosen here,
			// but ShowAcquireEffect plays it.
			for(int i = 0; i < 3; i++)
			{
				GameObject item = Find("Info/Item_{0}", i);
				UI.Find<UISprite>(item, "BG").spriteName = "MissionPannel_off";
				UI.Find<UITexture>(item, "Enable/Item/Icon").alpha = 0.3f;
				UI.Find<UILabel>(item, "Enable/Item/Amount").alpha = 0.3f;
				
				if(i < result.rewards.Count)
				{
					UI.Find<UITexture>(item, "Enable/Item/Icon").mainTexture = Valvador.SingletonMonoBehaviour<Valvador.Resource.ResourceLoader>.Instance.LoadFrom<Texture>("item", result.rewards[i].item.resourceInfo.imageSmallFileName);
					// Normal stages show the target score in the reward text; BONUS stages show a
					// fixed mode-specific text.
					if(stageData.stage.difficulty != MiniGameDifficultyEnum.BONUS) {
						UI.Find<UILabel>(item, "Enable/Targetscore").text = string.Format(Localization.Get("mini_reward_text16"), result.rewards[i].targetScore.ToString("N0"));
					}else {
						UI.Find<UILabel>(item, "Enable/Targetscore").text = (stageData.mode == MiniGameMode.BATTER)? Localization.Get("mini_reward_text14") : Localization.Get("mini_reward_text18");
					}
					UI.Find<UILabel>(item, "Enable/Name").text = result.rewards[i].item.resourceInfo.itemNameJp;
					UI.Find<UILabel>(item, "Enable/Desc").text = result.rewards[i].item.resourceInfo.description;
					UI.Find<UILabel>(item, "Enable/Item/Amount").text = result.rewards[i].item.amount.ToString();
					
					if(result.rewards[i].received)
					{
						UI.Find<UISprite>(item, "Enable/Stamp/Sprite").spriteName = "mission_clear";						
					} else {
						UI.Find<UISprite>(item, "Enable/Stamp/Sprite").spriteName = "mission_failed";						
					}
				}
			}
		}
		
		/// <summary>
		/// After a one-second wait, plays each reward row's stamp tween and its success or fail
		/// sound. It then stays on that row until TweenEnd_Stamp sets the flag, so the stamps
		/// appear one after another.
		/// </summary>
		private IEnumerator ShowAcquireEffect()
		{
			yield return new WaitForSeconds(1.0f);
			
			for (int i = 0; i < 3; i++)
			{
				GameObject parent = Find("Info/Item_{0}", i);
				if (i < result.rewards.Count)
				{		
					// Cleared before the tween starts, so a flag left from the previous row does
					// not skip the wait.
					bTweenEndStamp = false;
					
					UI.Find<UITweener>(parent, "Enable/Stamp").Play(true);
					if (result.rewards[i].received)
					{
						SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("TEST_MINI_MISSION_SUC");
					}
					else
					{
						SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("TEST_MINI_MISSION_FAIL");
					}
					while (!bTweenEndStamp)
					{
						yield return null;
					}
					
					// Only received rewards get full alpha, the on panel and the effects; failed
					// ones stay dimmed.
					if (result.rewards[i].received) {
						UI.Find<UISprite>(parent, "BG").spriteName = "MissionPannel_on";
						UI.Find<UITexture>(parent, "Enable/Item/Icon").alpha = 1.0f;
						UI.Find<UILabel>(parent, "Enable/Item/Amount").alpha = 1.0f;

						UI.Find<EffectManager>(parent, "Enable/Stamp").Set(true);
						UI.Find<EffectManager>(parent, "Enable/Item/Icon").Set(true);
					}
				}
				
			}
		}
		
		private void OnClickConfirm()
		{
            // Returns to the lobby through the loading scene with the modes, the played mode and
            // the player.
            MiniGameLobbyParam sendData = new MiniGameLobbyParam();
            sendData.modes = stageData.modes;
            sendData.selectMode = stageData.mode;
            sendData.selectedPlayer = stageData.myPlayer;
            sendData.bIntoLobby = true;
            UIManager.Instance.LoadLevel("LoadingScene", sendData);
		}
		
		public void TweenEnd_Info()
		{
			// Starts the stamp sequence in ShowAcquireEffect.
			StartCoroutine(ShowAcquireEffect());
		}
		
		public void TweenEnd_Stamp()
		{
			bTweenEndStamp = true;
		}
	}
}
