/*
 * Shows one achievement's progress and reward in an NGUI popup. Open stores the achievement and
 * shows the popup. The move button's click handler is registered once, on first show, while OnShow
 * refills the goal, progress and reward labels from the stored achievement on every show. Clicking
 * the button starts a coroutine by name. OpenContentCheckPopup wraps a single content config in a
 * list for ContentOpenCheckPopup and closes this popup when that popup reports OK.
 */
using Valvador.Data;
using Valvador.NGUI;
using Valvador.UI;
using HRBall.DataModel;
using Valvador.Http;
using Valvador.Resource;
using UnityEngine;
using System.Collections.Generic;

namespace HRBall.Popup
{
	public class AchievementPopup : NGUIPopup
	{
		private UserAchievement userAchievement;

		public AchievementPopup() : base()
		{
		}

		public Valvador.UI.PopupState Open(UserAchievement userAchievement)
		{
			this.userAchievement = userAchievement;
			return ShowPopup();
		}
				
		protected override void OnFirstShow()
		{
			EventDelegate.Add(Find<UIButton>("Achievement/MoveBtn").onClick, OnClickMoveBtn);
		}

		protected override void OnShow()
		{
			Achievement();
			Reward();
		}

		private void Achievement()
		{
			Find<UILabel>("Achievement/Goal").text = userAchievement.achievement.title;
			Find<UILabel>("Achievement/Goal").color = new Color32(255, 255, 255, 255);
            // Accumulating achievements show "(value/goal)" with thousands separators, so 1234 of
            // 5000 gives "(1,234/5,000)". The current value is white, and the brackets, slash and
            // goal use the same blue as the not-yet text below.
            if (userAchievement.achievement.valueAccumulating) {
                Find<UILabel>("Achievement/Value").text = string.Format("[00B0FFFF]([-][FFFFFFFF]{0:#,##0}[00B0FFFF]/{1:#,##0})", userAchievement.value, userAchievement.achievement.achieveValue);
                Find<UILabel>("Achievement/Value").color = new Color32(255, 255, 255, 255);
            } else {
                Find<UILabel>("Achievement/Value").text = Localization.Get("achievement_main_notyet");
                Find<UILabel>("Achievement/Value").color = new Color32(000, 176, 255, 255);
            }
			Find<UILabel>("Achievement/MoveBtn/Label").text = userAchievement.achievement.contentText;
		}

		private void Reward()
		{
			Item item = userAchievement.achievement.rewardItem;
			Find<UITexture>("Reward/Texture").mainTexture = ResourceLoader.Instance.LoadFrom<Texture>("item", item.resourceInfo.imageSmallFileName);
            // Title rewards get a localized subtitle line above the name. Assets show "name
            // amount", and other rewards show only the name.
            string titleText = userAchievement.achievement.rewardItem.itemType == "TITLE" ? Localization.Get("achievement_nextLevel_subtitle02") + "\n" : string.Empty;
            Find<UILabel>("Reward/Value").text = item.itemType == "ASSET" ? string.Format("{0} {1}", item.resourceInfo.itemNameJp, item.amount) : titleText + item.resourceInfo.itemNameJp;
		}

		private void OnClickMoveBtn()
		{
			StartCoroutine("PostCheckAchievement");
		}

        private void OpenContentCheckPopup(UserContentAuthConfig userContentAuthConfig)
        {
            List<UserContentAuthConfig> list = new List<UserContentAuthConfig>();
            list.Add(userContentAuthConfig);
            var popup = UIManager.Instance.Popup<ContentOpenCheckPopup>();
            PopupState state = popup.Open(userContentAuthConfig, list);
            state.OnOK = (_) => {
                Close();
            };
        }
	}
}
