/*
 * Shows a player's big card for a trade listing and lets the user start a trade if they own a
 * suitable player. It reuses the base big card popup's fields and info rendering, fixing the card
 * to its front side and final abilities. On top of that it adds a trade button and a bottom panel
 * naming the seller and the wished players. The trade button opens the card selection popup for
 * this trade and then closes this one.
 */
using System;
using UnityEngine;
using Valvador;
using Valvador.NGUI;
using Valvador.Http;
using Valvador.UI;
using HRBall.DataModel;
using Valvador.Data;

namespace HRBall.Popup
{
	public class TradePlayerBigCardPopup : PlayerBigCardPopup
	{
		private Trade tradeInfo;

		/// <summary>
		/// Number of wish slots in the bottom panel; SetBottomInfo fills or blanks exactly this
		/// many.
		/// </summary>
		int maxWantCardCount = 4;
		
		public TradePlayerBigCardPopup()
		{
			
		}

		/// <summary>
		/// Open the TradePlayerBigCardPopup.
		/// </summary>
		/// <param name="player">Player.</param>
		public PopupState Open(Trade tradeInfo, Player player)
		{
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("CARD_POP_BIG");
			
			this.tradeInfo = tradeInfo;
			this.player = player;
			this.viewType = BigCardViewType.Front;
			this.type = PlayerBigCardPopup.BigCardPopupType.Player;
			this.abilityToggleType = AbilityToggleType.Finial;
			this.ShowLayer();
			this.InitPopup();
			return this.state;
		}

		protected override void OnFirstShow()
		{
			EventDelegate.Add(this.Find<UIButton>("Frame/TurnBtn").onClick, this.OnClickTurnBtn);
			EventDelegate.Add(this.Find<UIButton>("Back/Info/RecordBtn").onClick, this.OnClickRecordBtn);
			EventDelegate.Add(this.Find<UIButton>("Back/Info/CombinationSkillBtn").onClick, this.OnClickCombinationSkillBtn);
			EventDelegate.Add(this.Find<UIButton>("Back/Info/DefaultAbilityBtn").onClick, this.OnClickDefaultAbilityBtn);
			EventDelegate.Add(this.Find<UIButton>("Back/Info/FinialAbilityBtn").onClick, this.OnClickFinialAbilityBtn);
			EventDelegate.Add(this.Find<UIButton>("TradeBtn").onClick, this.OnClickTrade);
		}
		
		private void InitPopup()
		{
			SetInfoPlayer();

			// Trading is possible only if the user owns at least one player of a wished origin
			// that is not playing, not locked, not the main player, in NORMAL status and marked
			// tradable. With no such player, the trade button is disabled, grayed and loses its
			// effect.
			var image = CommonData.FindPlayersByPlayerOriginId(tradeInfo.wishPlayerOriginIds);
			image = image.FindAll(p => 
			          p.IsPlaying == false &&  
			          p.locked  == false && 
			          p.mainPlayer == false &&
			          p.status == PlayerStatus.NORMAL&&
			          p.tradable == true);
			var tradeable = true;
			if(image.Count <= 0)
				tradeable = false;

			Find("Frame/LimitBreakBtn").SetActive(false);
			Find<UIButton>("TradeBtn").IsEnabled(tradeable);
			Find<UILabel>("TradeBtn/Label").ButtonGrayed3(tradeable);
			Find<EffectManager> ("TradeBtn").Set(tradeable);

			// Sub skill slot effects are hidden only where the object exists, so cards with fewer
			// slot objects pass this step.
			if (Find("Back/Info/SubSkill/Slot_1/Effect") != null)	Find("Back/Info/SubSkill/Slot_1/Effect").SetActive(false);
			if (Find("Back/Info/SubSkill/Slot_2/Effect") != null)	Find("Back/Info/SubSkill/Slot_2/Effect").SetActive(false);
			if (Find("Back/Info/SubSkill/Slot_3/Effect") != null)	Find("Back/Info/SubSkill/Slot_3/Effect").SetActive(false);
			if (Find("Back/Info/SubSkill/Slot_4/Effect") != null)	Find("Back/Info/SubSkill/Slot_4/Effect").SetActive(false);
			if (Find("Back/Info/SubSkill/Slot_5/Effect") != null)	Find("Back/Info/SubSkill/Slot_5/Effect").SetActive(false);

			SetBottomInfo();
		}

		private void SetBottomInfo()
		{
			tradeInfo.ResetTimer();
			Find<UILabel>("BottomInfo/RegisterName").text = tradeInfo.sellerTeamName;
			
			// Slots below the wish list length show the wished origin, and the rest are blanked.
			// For example, two wish ids fill slots 0 and 1 and blank 2 and 3. A wished origin that
			// cannot be found leaves its slot unchanged.
			for(int i = 0; i < maxWantCardCount; i++)
			{
				if(i < tradeInfo.wishPlayerOriginIds.Length)
				{
					var origin = CommonData.FindPlayerOrigin(tradeInfo.wishPlayerOriginIds[i]);
					if(origin != null)
					{
						Find<UILabel>(string.Format("BottomInfo/WantList{0}/Label", i)).text = origin.DisplayName;
						Find<UISprite>(string.Format("BottomInfo/WantList{0}/Icon", i)).SetActive(true);
						Find<UISprite>(string.Format("BottomInfo/WantList{0}/Icon", i)).color = new Color32(255, 255, 255, 255);
						Find<UISprite>(string.Format("BottomInfo/WantList{0}/Icon", i)).SmallTeamLogo(origin.teamOrigin);
						// Batter origins get the blue panel; every other position group gets the
						// red one.
						Find<UISprite>(string.Format("BottomInfo/WantList{0}", i)).spriteName = origin.positionGroup == PositionGroup.BATTER ? "trade_pannel_blue" : "trade_pannel_red";
					}
				}
				else
				{
					Find<UILabel>(string.Format("BottomInfo/WantList{0}/Label", i)).text = string.Empty;
					Find<UISprite>(string.Format("BottomInfo/WantList{0}/Icon", i)).color = new Color32(255, 255, 255, 75);
					Find<UISprite>(string.Format("BottomInfo/WantList{0}/Icon", i)).SetActive(false);
				}
			}
		}

		/// <summary>
		/// Switches between front and back and redraws the info. The limit break button is hidden
		/// again after each redraw, as in InitPopup.
		/// </summary>
		protected override void OnClickTurnBtn()
		{
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("CARD_TURN");

			if(this.viewType == BigCardViewType.Front)
			{
				this.viewType = BigCardViewType.Back;
			}
			else if(this.viewType == BigCardViewType.Back)
			{
				this.viewType = BigCardViewType.Front;
			}
			
			SetInfoPlayer();
			Find("Frame/LimitBreakBtn").SetActive(false);
		}

		private void OnClickTrade()
		{
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("COMMON_BTN_02");

			// The trade continues with this card's player and the T ticket type. This popup closes
			// right after the selection popup is opened.
			UIManager.Instance.Popup<TradeSelectCardPopup>().Open(tradeInfo, this.player, TradeSelectCardPopupType.Trade, HRBall.View.TradeTicketType.Tticket);
			Close();
		}
	}
}
