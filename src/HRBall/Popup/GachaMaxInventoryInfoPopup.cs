/*
 * Shows a gacha campaign's price, or its free-draw text, in the popup's description label. Open
 * stores isOnce before SetInfoText runs, because that flag chooses which paid entry's price is
 * read and whether the free case can apply. The label then gets either the free text or a
 * localized message with the price and currency name filled in.
 */
using UnityEngine;

namespace HRBall.Popup {
	public class GachaMaxInventoryInfoPopup : Valvador.NGUI.NGUIPopup {

		/// <summary>
		/// Chooses between the "BUCK" and "BUCKS" paid entries and gates the free case; Open
		/// overwrites it on every call.
		/// </summary>
		bool isOnce = true;

		/// <summary>
		/// Fills the description label from info, shows the popup and returns its state.
		/// </summary>
		public Valvador.UI.PopupState Open(HRBall.DataModel.Campaign info, bool isOnce) {

			this.isOnce = isOnce;
			SetInfoText(info);
			ShowPopup();
			return this.state;
		}

		void SetInfoText(HRBall.DataModel.Campaign info) {

			string payStr = string.Empty;
			int price = 0;

			if(isOnce) {

				price = info.campaignPaids.Find(p => p.paidType == "BUCK").price;

			} else {

				price = info.campaignPaids.Find(p => p.paidType == "BUCKS").price;
			}

			if(info.userCampaignConfig != null) {

				// Free only when isOnce, the campaign has freeYn set and remainFreeGachaDtm is
				// zero or less; otherwise the currency branches below apply.
				if(isOnce && (info.freeYn && info.userCampaignConfig.remainFreeGachaDtm <= 0) ) {

					payStr = "FREE";

				} else if(info.cardpack.currencyType == DataModel.Currency.GOLD) {

					// With a price of 300 this gives "300" followed by the localized gold name.
					payStr = string.Format("{0} {1}", price, Localization.Get ("common_money_01"));

				} else if(info.cardpack.currencyType == DataModel.Currency.DIAMOND) {

					payStr = string.Format("{0} {1}", price, Localization.Get ("common_money_02"));
				}

			} else {

				// Without a user config the free case is never checked, so only a priced string
				// can result.
				if(info.cardpack.currencyType == DataModel.Currency.GOLD) {

					payStr = string.Format("{0} {1}", price, Localization.Get ("common_money_01"));

				} else if(info.cardpack.currencyType == DataModel.Currency.DIAMOND) {

					payStr = string.Format("{0} {1}", price, Localization.Get ("common_money_02"));
				}
			}

			// "FREE" is the marker set above; if the currency is neither GOLD nor DIAMOND, payStr
			// stays empty and the paid text is filled with an empty amount.
			if(payStr == "FREE") {

				this.Find<UILabel>("Info/Desc").text = Localization.Get("gacha_buyPopup_text10");

			} else {

				this.Find<UILabel>("Info/Desc").text = string.Format(Localization.Get("gacha_buyPopup_text01"), payStr);
			}
		}
	}
}
