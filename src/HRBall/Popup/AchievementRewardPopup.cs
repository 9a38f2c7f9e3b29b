/*
 * Shows the reward for a completed achievement. Open first shows the popup. If the achievement has
 * a Google Play ID and the user's login type is Google Plus, it starts a coroutine with that ID
 * and 100. SetInfo then fills the reward icon and text. The value returned is the inherited state
 * member, not ShowPopup's result.
 */
using Valvador.NGUI;
using Valvador.UI;
using HRBall.DataModel;
using Valvador.Http;
using UnityEngine;
using Valvador.Resource;

namespace HRBall.Popup
{
	public partial class AchievementRewardPopup : NGUIPopup
	{
		private UserAchievement userAchievement;

		public AchievementRewardPopup() : base()
		{
		}

		public Valvador.UI.PopupState Open(UserAchievement userAchievement)
		{
			this.userAchievement = userAchievement;
			ShowPopup();
            
            if (userAchievement.achievement.googlePlayID != null && userAchievement.achievement.googlePlayID.Length > 0)
            {
                Debug.LogWarning("Step2>>>>>>>" + userAchievement.achievement.googlePlayID);
                if (CommonData.user.loginType == (int)WELVIVIK.NPLoginType.NPLoginTypeGooglePlus)
                {
                    //google play
                    StartCoroutine(SetConnectPlatformAchievement(userAchievement.achievement.googlePlayID, 100));
                }
            }

			SetInfo();
			return state;
		}

        private void SetInfo()
		{
			Item item = userAchievement.achievement.rewardItem;
			Find<UITexture>("Texture").mainTexture = ResourceLoader.Instance.LoadFrom<Texture>("item", item.resourceInfo.imageSmallFileName);
			// Title rewards swap the Item node for the Title node. Other rewards put "name amount"
			// for assets, or "name xamount" otherwise (for example "x3"), into the localized
			// completion text.
			if (item.itemType == "TITLE")
			{
				Find("Item").SetActive(false);
				Find("Title").SetActive(true);
			}
			else
			{
				Find("Item").SetActive(true);
				Find("Title").SetActive(false);
				if (item.itemType == "ASSET")
				{
					Find<UILabel>("Item/Value").text = string.Format(Localization.Get("achievement_complete_text03"), string.Format("{0} {1}", item.resourceInfo.itemNameJp, item.amount));
				}
				else
				{
					Find<UILabel>("Item/Value").text = string.Format(Localization.Get("achievement_complete_text03"), string.Format("{0} x{1}", item.resourceInfo.itemNameJp, item.amount));
				}
			}
		}
	}
}
