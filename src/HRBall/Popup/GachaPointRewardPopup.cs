/*
 * Shows a campaign's point rewards and marks those whose point goal has been reached. The static
 * Open fetches the reward list for the campaign and, once it arrives, opens the popup with the
 * user's current point total. OnShow binds the stored list each time the popup is shown, and
 * OnDrawRewardItem styles each row as reached or not by comparing curPoint with the row's goal.
 */
using UnityEngine;
using System.Collections.Generic;
using HRBall.DataModel;
using Valvador;
using Valvador.Data;
using Valvador.NGUI;
using Valvador.UI;

namespace HRBall.Popup {
	public class GachaPointRewardPopup : NGUIPopup {

		List<CampaignBonusRewardItem> rewardItemInfos;

		int curPoint;

		/// <summary>
		/// The popup is opened only from the response callback, so it never shows without the
		/// fetched list.
		/// </summary>
		public static void Open(int curPoint, int campaignId) {

			UIManager.Instance.WaitForResponse(HttpApi.GetPointGachaRewawrdList(campaignId),
				(List<CampaignBonusRewardItem> res) => UIManager.Instance.Popup<GachaPointRewardPopup>()
				.Open(curPoint, res));
		}

		public PopupState Open(int curPoint, List<CampaignBonusRewardItem> rewardItemInfos) {

			this.curPoint = curPoint;

			this.rewardItemInfos = rewardItemInfos;

			return ShowPopup();
		}

		protected override void OnFirstShow () {

			Find<DataScrollPanel>("RewordList/Scroll/Data").RenderItem = OnDrawRewardItem;
		}

		/// <summary>
		/// Binds on every show, so a reopen with new data refreshes the list.
		/// </summary>
		protected override void OnShow () {

			Find<DataHolder>("RewordList/Scroll/Data").Data = rewardItemInfos;
		}

		void OnDrawRewardItem(GameObject go, object value) {

			CampaignBonusRewardItem rItem = value as CampaignBonusRewardItem;

			// A goal of 1500 shows as "1,500pt" with group separators.
			go.Find<UILabel>("Arrow/Label").text = rItem.goal.ToString("N0") + "pt";
			go.Find<UITexture>("Item/Icon").mainTexture = Valvador.SingletonMonoBehaviour<Valvador.Resource.ResourceLoader>.Instance.LoadFrom<Texture>("item", rItem.resourceInfo.imageSmallFileName);
			go.Find<UILabel>("Name").text = rItem.resourceInfo.itemNameJp;

			// ASSET amounts show as a formatted number; any other item type shows "x" and the
			// amount, for example "x3".
			if(rItem.itemType == "ASSET") {

				go.Find<UILabel>("Amount/Label").text = rItem.amount.ToString ("N0");
			
			} else {

				go.Find<UILabel>("Amount/Label").text = "x" + rItem.amount;
			}


			// Reached when the points equal or exceed the goal; with 1500 points a goal of 1500
			// counts as cleared, while 1501 does not.
			if(curPoint >= rItem.goal) {
			
				go.Find<UISprite>("Arrow").spriteName = "shop_number_frame";
				go.Find<UISprite>("Frame").spriteName = "shop_frame_on";
				go.Find<UISprite>("Item").spriteName = "com_item_bg_01";

				go.Find<UILabel>("Arrow/Label").color = Color.white;
				go.Find<UILabel>("Name").color = new Color32(0, 255, 255, 255);
				go.Find<UILabel>("Amount/Label").color = Color.white;
				go.Find<UITexture>("Item/Icon").alpha = 1f;

				go.Find("Clear").SetActive(true);

			} else {

				go.Find<UISprite>("Arrow").spriteName = "shop_number_frame_off";
				go.Find<UISprite>("Frame").spriteName = "shop_frame_off";
				go.Find<UISprite>("Item").spriteName = "com_item_bg_02";

				go.Find<UILabel>("Arrow/Label").color = new Color32(180, 180, 180, 255);
				go.Find<UILabel>("Name").color = new Color32(0, 128, 186, 255);
				go.Find<UILabel>("Amount/Label").color = new Color32(180, 180, 180, 255);
				// Unreached rows dim the icon to 30% and hide the clear mark.
				go.Find<UITexture>("Item/Icon").alpha = 0.3f;
				
				go.Find("Clear").SetActive(false);
			}
		}	

	}
}
