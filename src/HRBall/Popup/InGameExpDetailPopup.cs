/*
 * Shows a player's experience detail after a game. ExpDeailInfo carries the player, the post-game
 * exp data and the level before the game. Open stores it, fills the labels through SetInfo, then
 * shows the layer. The popup lists total acquired exp, the old and current level, and five
 * abilities with their current values and gains.
 */
using UnityEngine;
using Valvador.UI;
using HRBall.DataModel;
using Valvador.Data;
using Valvador.NGUI;

namespace HRBall.Popup {
	public class ExpDeailInfo {
		public Player player;
		public PlayerExpDataAfterGame data;
		public int beforeLevel;
	}

	public class InGameExpDetailPopup : NGUIPopup {
		private ExpDeailInfo info;

		public InGameExpDetailPopup() {

		}

		public PopupState Open(ExpDeailInfo info) {
			this.info = info;
			SetInfo();
			ShowLayer();
			return state;
		}

		void SetInfo() {
			Find<DataHolder>("Info").Data = info.player;

			Find<UILabel>("Info/Exp").text = info.data.TotalAcquireExp().ToString("N0");

			Find<UILabel>("Info/PrevLevel").text = "Lv." + info.beforeLevel;
			// The previous level comes from beforeLevel and the current one from the passed
			// player, so the two can differ after a level-up.
			Find<UILabel>("Info/CurLevel").text = "Lv." + info.player.level;

			// Frames are blue for batters and red for pitchers, matching the row colours
			// elsewhere.
			for(int i = 1; i <= 5; ++i) {
				if(info.player.IsBatter) {
					Find<UISprite>("Frame/Abilitys/DescSprite_{0}", i).spriteName = "table_blue_1";
					Find<UISprite>("Frame/Abilitys/ValueSprite_{0}", i).spriteName = "table_blue_2";
				} else {
					Find<UISprite>("Frame/Abilitys/DescSprite_{0}", i).spriteName = "table_red_1";
					Find<UISprite>("Frame/Abilitys/ValueSprite_{0}", i).spriteName = "table_red_2";
				}
			}

			GameObject abilityRoot = Find("Info/Ability");
			PlayerAbilityType[] abilityList = PlayerAbilityTypeUtils.AllAbilities(info.player.PlayerOrigin.mainPosition);

			for(int i = 1; i <= 5; ++i) 
			{
				PlayerAbilityType type = abilityList[i - 1];

				abilityRoot.Find<UILabel>("AbilityName_{0}", i).text = I18nUtils.ToLocalizedString(type);
				abilityRoot.Find<UILabel>("AbilityValue_{0}", i).text = PlayerAbilityTypeUtils.GetValue(type, info.player.currentAbility).ToString();
				// The increment shows only when addedPlayerAbility exists and the gain is
				// positive; in every other case it is blanked so stale text from an earlier open
				// does not remain.
				if(info.data.addedPlayerAbility != null) 
				{
					int increasedValue = PlayerAbilityTypeUtils.GetValue(info.data.addedPlayerAbility, type);
					if(increasedValue > 0) 
					{
						abilityRoot.Find<UILabel>("AbilityValue_{0}/Increment", i).text = string.Format("(+{0})", increasedValue);
					}
					else
					{
						abilityRoot.Find<UILabel>("AbilityValue_{0}/Increment", i).text = string.Empty;
					}
				}
				else
				{
					abilityRoot.Find<UILabel>("AbilityValue_{0}/Increment", i).text = string.Empty;
				}
			}
		}
	}
}
