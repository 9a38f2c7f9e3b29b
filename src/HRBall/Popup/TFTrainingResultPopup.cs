/*
 * Shows the outcome of bringing a player back from training at a friend's facility. The static
 * Open looks up the player before the request, posts the return call and, on response, opens the
 * popup with the reward and that earlier player. InitPopup looks the player up again, compares
 * both to show level and ability gains, centers the score and level rows, and fills in the reward
 * item. Closing the popup in any way opens the friend's facility view.
 */
using Valvador;
using Valvador.Http;
using Valvador.NGUI;
using Valvador.Resource;
using Valvador.UI;
using HRBall.DataModel;
using System;
using UnityEngine;
using HRBall.View;
			
namespace HRBall.Popup
{
	public class TFTrainingResultPopup : NGUIPopup
	{		
		/// <summary>
		/// Captured once in OnFirstShow; InitPopup offsets from these, so repeated opens do not
		/// drift.
		/// </summary>
		Vector3 scorePosition,
				valuePosition;
		
		long friendUserId;
		
		float spaceX = 10.0f;
		public static void PostTeamFacilitiesReturnTraining(
		System.Action<TrainingReward> onResponse, long friendUserId)
		{
			UIManager.Instance.WaitForResponse<TrainingReward>(
			HttpApi.PostTeamFacilitiesReturnTraining(friendUserId),
			onResponse);
		}
		public static void Open(long playerId, long friendUserId)
		{
			// Looked up before the request is sent, so InitPopup can compare it with the player it
			// finds after the response.
			Player beforePlayer = CommonData.FindPlayer(playerId);
			PostTeamFacilitiesReturnTraining(
			(res) => {
				UIManager.Instance.Popup<TFTrainingResultPopup>().Open(res, beforePlayer, friendUserId);
			}, friendUserId);
		}
		public void Open(TrainingReward trainingReward, Player beforePlayer, long friendUserId)
		{
			this.friendUserId = friendUserId;
			SoundManager.Instance.PlaySoundByKey("SHOW_TF_COMPLETE_TRANING");
			ShowLayer();
			InitPopup(trainingReward, beforePlayer);
		}
		
		protected override void OnFirstShow()
		{
			scorePosition = Find<Transform>("Score").localPosition;
			
			valuePosition = Find<Transform>("Value").localPosition;
		}
		
		protected override void OnResult(PopupResults result) {
			TeamFacilitiesFriendView.ShowFriendView(friendUserId);
			base.OnResult(result);
		}

		void InitPopup(TrainingReward trainingReward, Player beforePlayer)
		{
			Player player = CommonData.FindPlayer(beforePlayer.id);		
			TextureStyles.LargePlayerCard(Find<UITexture>("PlayerInfo/Texture"), player);
			Find<UILabel>("PlayerInfo/GrowthType").text = player.growthType.ToLocalizedString();
			Find<UILabel>("PlayerInfo/Name").text = player.DisplayName;
			Find<UILabel>("PlayerInfo/Level").text = "Lv." + player.level.ToString();
			Find<UILabel>("Value").text = string.Format("{0:#,##0}", trainingReward.exp);
			Find<UILabel>("Level/Before").text = "Lv." + beforePlayer.level.ToString();
			Find<UILabel>("Level/After").text = "Lv." + player.level.ToString();
			// Empty when the level did not rise; 12 to 15 shows (+3). The empty text is later used
			// to leave Plus out of the level-row layout.
			Find<UILabel>("Level/Plus").text = player.level - beforePlayer.level <= 0 ? string.Empty : string.Format("(+{0})", player.level - beforePlayer.level);
			
			PlayerAbilityType[] abilityType = PlayerAbilityTypeUtils.AllAbilities(player.PlayerOrigin.mainPosition);
			GameObject go = Find("PlayerInfo/Ability");
			// Takes the first five abilities for the player's main position into rows named 1 to
			// 5. The increment is shown only for a rise, though its text is set either way.
			for (int index = 1; index <= 5; index++) {
				PlayerAbilityType type = abilityType[index - 1];
				int oldValue = PlayerAbilityTypeUtils.GetValue(type, beforePlayer.currentAbility);
				int newValue = PlayerAbilityTypeUtils.GetValue(type, player.currentAbility);
				SpriteStyles.TableCell(go.Find<UISprite>("{0}", index), player.IsBatter);
				SpriteStyles.TableCell2(go.Find<UISprite>("{0}/Sprite", index), player.IsBatter);
				go.Find<UILabel>("{0}/Label", index).text = type.ToLocalizedString();
				go.Find<UILabel>("{0}/Value", index).text = newValue.ToString();
				
				go.Find("{0}/Increment", index).SetActive(newValue > oldValue);
				go.Find<UILabel>("{0}/Increment", index).text = string.Format("(+{0})", newValue - oldValue);
				
			}
			
			Vector2 size = Find<UIWidget>("Score").localSize;
			// Half the width difference is added to both positions; a Score 200 wide and a Value
			// 120 wide give an offset of 40.
			float offsetX = (size.x - Find<UILabel>("Value").localSize.x) / 2.0f;
			
			Find<Transform>("Score").localPosition
				= new Vector3(scorePosition.x + offsetX, scorePosition.y);
			Find<Transform>("Value").localPosition
				= new Vector3(valuePosition.x + offsetX, valuePosition.y);
			
			// Starts at minus one gap, so n widgets add n-1 gaps. Before 60, Sprite 20 and After
			// 60 with an empty Plus give -10+70+30+70 = 160.
			float width = -spaceX;
			foreach (UIWidget label in Find<Transform>("Level").GetComponentsInChildren<UIWidget>()) {
				if (label.name == "Plus" && label.GetComponent<UILabel>().text == string.Empty) {
					continue;
				}
				width += label.localSize.x + spaceX;
			}
			
			Find<Transform>("Level/Before").localPosition = new Vector3(-width / 2.0f, 0.0f);
			// Without Plus the row runs from -width/2 to width/2 around the sprite. With Plus,
			// Plus takes the right edge, Sprite sits one gap after Before, and After sits one gap
			// left of Plus.
			if (Find<UILabel>("Level/Plus").text == string.Empty) {
				Find<Transform>("Level/Plus").localPosition = new Vector3(0.0f, 0.0f);
				Find<Transform>("Level/Sprite").localPosition = new Vector3(-spaceX / 2.0f, 0.0f);
				Find<Transform>("Level/After").localPosition = new Vector3(width / 2.0f, 0.0f);
			} else {
				Find<Transform>("Level/Plus").localPosition = new Vector3(width / 2.0f, 0.0f);
				Find<Transform>("Level/Sprite").localPosition 
					= new Vector3(-width / 2.0f + Find<UIWidget>("Level/Before").localSize.x + spaceX, 0.0f);
				Find<Transform>("Level/After").localPosition 
					= new Vector3(width / 2.0f - Find<UIWidget>("Level/Plus").localSize.x - spaceX, 0.0f);
			}
			// Tries the locally loadable small image first and falls back to loading it from its
			// URL.
			Texture asset = SingletonMonoBehaviour<ResourceLoader>.Instance.LoadFrom<Texture>("item", trainingReward.item.resourceInfo.imageSmallFileName);
			if (asset != null) {
				Find<UITexture>("Reward/Item/Texture").mainTexture = asset;
			} else {
				NGUIUtils.Load(Find<UITexture>("Reward/Item/Texture"), trainingReward.item.resourceInfo.imageSmallUrl);
			}
			// ASSET items show the amount after a space, others as a count, so an amount of 3
			// gives x3.
			if (trainingReward.item.itemType == "ASSET") {
				Find<UILabel>("Reward/Name").text = trainingReward.item.resourceInfo.itemNameJp + string.Format(" {0}", trainingReward.item.amount);
			} else {
				Find<UILabel>("Reward/Name").text = trainingReward.item.resourceInfo.itemNameJp + string.Format(" x{0}", trainingReward.item.amount);
			}
			Find<UILabel>("Reward/Des").text = trainingReward.item.resourceInfo.description;
		}
	}	
}
