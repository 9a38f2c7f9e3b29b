/*
 * Confirms a gacha or ticket purchase for one campaign, either a single pull paid as "BUCK" or a
 * multi pull paid as "BUCKS". Open stores the campaign and mode and reads the price. CheckBuy then
 * decides a GachaResultState, and SetInfo fills the title and description for it before the popup
 * is shown and the tutorial is hooked. Every confirm button goes to OnClickConfirm, which uses
 * that stored state to either post the purchase or send the user to a shop or the inventory. After
 * a successful post, the response is kept and handed to the current GachaView when this popup
 * closes.
 */
using HRBall.DataModel;
using HRBall.View;
using Valvador;
using Valvador.Http;
using Valvador.NGUI;
using Valvador.Resource;
using Valvador.UI;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

namespace HRBall.Popup
{
	public class GachaBuyPopup : NGUIPopup
	{
		private GachaResultState resultState;
		private Campaign info;
		private bool isOnce;
		private bool isGacha = true;
		private int price;
		/// <summary>
		/// Name of the child frame, "Normal" or "Warning", used as the prefix of every label path
		/// in SetInfo.
		/// </summary>
		private string targetFrame = "Normal";

		/// <summary>
		/// Any targetFrame other than "Normal" shows the Warning frame. List.Find returns null when
		/// no entry has the needed paid type, so the campaign must carry "BUCK" for a single pull
		/// and "BUCKS" otherwise.
		/// </summary>
		public PopupState Open(Campaign info, bool isOnce, string targetFrame) {

			this.info = info;
			this.isOnce = isOnce;
			this.isGacha = true;
			this.targetFrame = targetFrame;

			if (isOnce)
				price = info.campaignPaids.Find ((p) => p.paidType == "BUCK").price;
			else
				price = info.campaignPaids.Find ((p) => p.paidType == "BUCKS").price;

			SetInfo ();

			ShowLayer ();

			SetTutorial ();

			if (targetFrame == "Normal")
			{
				// 기본 구매 창
				Find("Normal").SetActive(true); 
				Find("Warning").SetActive(false);
			}
			else
			{
				Find("Normal").SetActive(false);
				Find("Warning").SetActive(true);
				// GoShop and BuyBtn appear while the locker can still be raised (maxPlayerLocker
				// below maxLimitPlayerLocker); LimitBuyBtn appears only once that limit is
				// reached.
				Find("Warning/GoShop").SetActive(CommonData.user.maxPlayerLocker < CommonData.user.maxLimitPlayerLocker);
				Find("Warning/BuyBtn").SetActive(CommonData.user.maxPlayerLocker < CommonData.user.maxLimitPlayerLocker);
				Find("Warning/LimitBuyBtn").SetActive(CommonData.user.maxPlayerLocker >= CommonData.user.maxLimitPlayerLocker);
			}

			return this.state;
		}

		/// <summary>
		/// With isGacha false, confirming posts through the ticket endpoint; this overload always
		/// uses the Normal frame.
		/// </summary>
		public PopupState Open(Campaign info, bool isOnce, bool isGacha) {

			this.info = info;
			this.isOnce = isOnce;
			this.isGacha = isGacha;

			this.targetFrame = "Normal"; // 기본 구매 창

			if (isOnce)
				price = info.campaignPaids.Find ((p) => p.paidType == "BUCK").price;
			else
				price = info.campaignPaids.Find ((p) => p.paidType == "BUCKS").price;

			SetInfo ();

			ShowLayer ();

			SetTutorial ();

			Find("Normal").SetActive(true); // 기본 구매 창
			Find("Warning").SetActive(false);


			return this.state;
		}

		protected override void OnFirstShow()
		{
			// All three buy buttons share OnClickConfirm, which acts on resultState, so they
			// differ only in which frame shows them.
			EventDelegate.Add(Find<UIButton>("Normal/BuyBtn").onClick, OnClickConfirm);
			EventDelegate.Add(Find<UIButton>("Warning/BuyBtn").onClick, OnClickConfirm);
			EventDelegate.Add(Find<UIButton>("Warning/LimitBuyBtn").onClick, OnClickConfirm);
			EventDelegate.Add(Find<UIButton>("Warning/GoShop").onClick, OnClickGoShop);
		}

		private void SetTutorial() {
			// During the free or ticket gacha tutorial steps, the Normal buy button is registered
			// as the touch target, even when the Warning frame is shown.
			if (CommonData.user.tutorialStep == TutorialStep.FREE_GACHA || CommonData.user.tutorialStep == TutorialStep.TICKET_GACHA) 
			{
				var tutorialPopup = UIManager.Instance.Popup<TutorialPopup> ();
				if (!TutorialPopup.IsActive)
					tutorialPopup.Open ();

				tutorialPopup.AddTouch (this.Find<BoxCollider>("Normal/BuyBtn"));
			}
		}

		private void SetInfo() {
			string sPrice = string.Empty;

			resultState = CheckBuy (isOnce);

			switch (resultState) {
				case GachaResultState.Buy:
					Find<UILabel>(targetFrame + "/Info/Title").text = Localization.Get("gacha_buyPopup_title01");

					if (info.userCampaignConfig != null) {
						// A single pull is free when the campaign allows it and remainFreeGachaDtm
						// has run down to zero or below. Otherwise the text is the price plus the
						// currency name, so 300 in gold gives "300 " followed by the localized
						// gold word. A currency other than GOLD or DIAMOND leaves it empty.
						if (isOnce && info.freeYn == true && info.userCampaignConfig.remainFreeGachaDtm <= 0) {
							sPrice = "FREE";
						} else {
							if (info.cardpack.currencyType == Currency.GOLD) {
								sPrice = string.Format ("{0} {1}", price, Localization.Get ("common_money_01"));
							} else if (info.cardpack.currencyType == Currency.DIAMOND) {
								sPrice = string.Format ("{0} {1}", price, Localization.Get ("common_money_02"));
							}
						}
					} else {
						if (info.cardpack.currencyType == Currency.GOLD) {
							sPrice = string.Format ("{0} {1}", price, Localization.Get ("common_money_01"));
						} else if (info.cardpack.currencyType == Currency.DIAMOND) {
							sPrice = string.Format ("{0} {1}", price, Localization.Get ("common_money_02"));
						}
					}

					// sPrice is compared with the literal "FREE" set above, not with a localized
					// string.
					if (isGacha) {
						if (sPrice == "FREE") {
							Find<UILabel>(targetFrame + "/Info/Desc").text = Localization.Get("gacha_buyPopup_text10");
						} else {
							Find<UILabel>(targetFrame + "/Info/Desc").text = string.Format(Localization.Get("gacha_buyPopup_text01"), sPrice); 
						}
					} else {
						Find<UILabel>(targetFrame + "/Info/Title").text = Localization.Get("gacha_buyPopup_title03");
						if (isOnce) {
							Find<UILabel>(targetFrame + "/Info/Desc").text = string.Format(Localization.Get("gacha_buyPopup_text04"), info.cardpack.name); 
						} else {							
							// The shown ticket count is capped at 10, so 15 tickets display as 10,
							// matching the cap in CheckBuy.
							Find<UILabel>(targetFrame + "/Info/Desc").text = string.Format(Localization.Get("gacha_buyPopup_text09"), info.cardpack.name, info.ticketCount <= 10 ? info.ticketCount : 10); 
						}
					}
					break;
				// The description shows only the localized shortage text, chosen by currency.
				case GachaResultState.GoodsLack:
					Find<UILabel>(targetFrame + "/Info/Title").text = Localization.Get("gacha_buyPopup_title02");
					var lack = string.Empty;
					if (info.cardpack.currencyType == Currency.GOLD) {
						lack = Localization.Get ("gacha_buyPopup_text06");
					} else if (info.cardpack.currencyType == Currency.DIAMOND) {
						lack = Localization.Get ("gacha_buyPopup_text02");
					}
					UnityEngine.Debug.Log (lack);
					sPrice = string.Format ("{0} {1}", price, lack);
					Find<UILabel>(targetFrame + "/Info/Desc").text = lack;
					break;
                case GachaResultState.InventoryLack:
					Find<UILabel>(targetFrame + "/Info/Title").text = Localization.Get("gacha_buyPopup_title02");
					Find<UILabel>(targetFrame + "/Info/Desc").text = Localization.Get("gacha_buyPopup_text05"); 
					break;
				case GachaResultState.InventoryClear:
					Find<UILabel>(targetFrame + "/Info/Title").text = Localization.Get("gacha_buyPopup_title02");
					Find<UILabel>(targetFrame + "/Info/Desc").text = Localization.Get("gacha_buyPopup_text03"); 
					break;
			}
		}

		/// <summary>
		/// Checks run in a fixed order. A free single pull returns Buy at once, skipping the locker
		/// and currency checks. Next, ticket gachas are checked for locker space, and last comes
		/// the balance in the pack's currency, with anything not DIAMOND checked against gold.
		/// </summary>
		private GachaResultState CheckBuy(bool isOnce) {
			// requiredLocker is the player count after the pull. It is read only for TICKET_GACHA
			// campaigns, and it stays 0 for a multi ticket pull with one ticket or fewer.
			int requiredLocker = 0;

			if (isOnce == true) 
			{
                requiredLocker = CommonData.players.Count + info.campaignPaids.Find((p) => p.paidType == "BUCK").unit;
            }
			else
            {
                if (info.categoryType == CampaignCategoryType.TICKET_GACHA)
                {
                    if (info.ticketCount > 1)
                    {
                        requiredLocker = CommonData.players.Count + (info.ticketCount <= 10 ? info.ticketCount : 10);
                    }
                }
                else
                {
                    requiredLocker = CommonData.players.Count + info.campaignPaids.Find((p) => p.paidType == "BUCKS").unit;
                }
            }


			if (isOnce == true && info.freeYn == true && info.userCampaignConfig != null && info.userCampaignConfig.remainFreeGachaDtm <= 0) {
				return GachaResultState.Buy;
			} else if (info.categoryType == CampaignCategoryType.TICKET_GACHA && (requiredLocker > CommonData.user.maxPlayerLocker)) {
				if (CommonData.user.maxPlayerLocker < CommonData.user.maxLimitPlayerLocker) {
					return GachaResultState.InventoryLack;
				}
				return GachaResultState.InventoryClear;
			} else {
				if (info.cardpack.currencyType == Currency.DIAMOND) {
					if (CommonData.user.diamond >= price) {
						return GachaResultState.Buy;
					} else {
						return GachaResultState.GoodsLack;
					}
				} else {
					if (CommonData.user.gold >= price) {
						return GachaResultState.Buy;
					} else {
						return GachaResultState.GoodsLack;
					}
				}
			}
		}


		private IEnumerator PostGachaBuy(string type) {
			// Both the success and failure callbacks clear Loading.
			Loading = true;
			HttpRequest request = null;
			yield return (request = HttpApi.BuyCampaign (info.campaignId, info.cardpack.cardpackId, info.categoryType, type, null, new EventDelegate (() => {
				Loading = false;
			}), (p) => {
				Loading = false;
			}));

			// On failure no OnClose handler is set and nothing is passed to the gacha view.
			if (request.IsSucceeded) {
				GachaView parentState = UIManager.Instance.CurrentView as GachaView;

				var tutorialPopup = UIManager.Instance.Popup<TutorialPopup> ();
				if (CommonData.user.tutorialStep == TutorialStep.FREE_GACHA) {
					if (!TutorialPopup.IsActive)
						tutorialPopup.Open ();
					// In the free gacha tutorial step, the registered touch target is removed once
					// the purchase succeeds.
					tutorialPopup.RemoveTouch ((UIButton)null);
				}

				GachaBuyInfo buyInfo = request.ResponseJson<GachaBuyInfo>();

				// The result is handed to the gacha screen (GachaView) only when this popup closes.
				state.OnClose = (p) => {
					Close ();

					if (parentState != null) {
						// A single pull calls the four-argument AfterGacha with both flags true; a
						// multi pull uses the two-argument form.
						if (isOnce) {
							parentState.AfterGacha(info, buyInfo, true, true);
						} else {
							parentState.AfterGacha(info, buyInfo);
						}
					}
				};
			}
		}

		private IEnumerator PostTicketGachaBuy(string type) {
			Loading = true;
			HttpRequest request = null;
			yield return (request = HttpApi.BuyTicketCampaign (info.campaignId, info.cardpack.cardpackId, info.categoryType, info.ticketCount, type, null, new EventDelegate (() => {
				Loading = false;
			}), (p) => {
				Loading = false;
			}));

			if (request.IsSucceeded) {
				GachaView parentState = UIManager.Instance.CurrentView as GachaView;

				TicketGachaBuyInfo buyInfo = request.ResponseJson<TicketGachaBuyInfo>();

				// Campaigns that also have a "BUCK" paid entry are handed on through AfterGacha,
				// and all others through AfterTicketGacha. In both cases the third flag is true
				// only for cardpackType "BIG".
				if (info.campaignPaids.Find((p) => p.paidType == "BUCK") != null) {
					state.OnClose = (p) => {
						OnResult (PopupResults.OK);
						if (parentState != null) {
							if (buyInfo.campaignInfo.cardpackType == "BIG") {
								parentState.AfterGacha (info, buyInfo, true, true);
							} else {
								parentState.AfterGacha (info, buyInfo, false, true);
							}
						}

						OnResult(PopupResults.OK);
					};
				} else {
					state.OnClose = (p) => {
						OnResult (PopupResults.OK);
						if (parentState != null) {
							if (buyInfo.campaignInfo.cardpackType == "BIG") {
								parentState.AfterTicketGacha (info, buyInfo, true, true);
							} else {
								parentState.AfterTicketGacha (info, buyInfo, false, true);
							}
						}
					};
				}
			}
		}

		private void OnClickConfirm() {
			switch (resultState) {
				case GachaResultState.Buy:
					// type matches the paidType keys used to read the price in Open.
					var type = string.Empty;
					if (isOnce) {
						type = "BUCK";
					} else {
						type = "BUCKS";
					}

					if (isGacha) {
						StartCoroutine (PostGachaBuy (type));
					} else {
						StartCoroutine (PostTicketGachaBuy (type));
					}

					break;
				case GachaResultState.GoodsLack:
					// For gold the popup just closes, and for diamond the diamond shop opens
					// first. Any other currency leaves the popup open.
					if (info.cardpack.currencyType == Currency.GOLD) {
						Close ();
					} else if(info.cardpack.currencyType == Currency.DIAMOND) {
						UIManager.Instance.Popup<GoodsShopDiamondPopup> ().Open ();
						Close ();
					}
					break;
				// InventoryLack means the locker can still be raised, so the item shop opens.
				// InventoryClear means it is at its limit, so the player list opens to free space.
				case GachaResultState.InventoryLack:
					ItemShopPopup.Open ();
					Close ();
					break;
				case GachaResultState.InventoryClear:
					UIManager.Instance.View<InventoryView> ().Show (InventoryView.InventoryTabs.PlayerList);
					Close ();
					break;
			}
		}

		/// <summary>
		/// Only the Warning frame's GoShop button calls this.
		/// </summary>
		private void OnClickGoShop() {
			ItemShopPopup.Open ();
			Close ();
		}
	}
}
