/*
 * Fills a gacha ticket info layer from a campaign's cardpack and shows it. SetInfo runs before
 * ShowLayer, so the notices are set before the layer appears.
 */
using UnityEngine;
using Valvador.NGUI;
using Valvador.UI;

using HRBall.DataModel;

namespace HRBall.Popup {
	public class TicketGachaInfoPopup : NGUIPopup {

		private Campaign info;

		public PopupState Open(Campaign info) {

			this.info = info;

			SetInfo();
			ShowLayer();
			return this.state;
		}

		void SetInfo() {

			GameObject table = Find("Infos/Scroll/Table");

			// tradeYn picks which of two localized trade notices is shown.
			if(info.cardpack.tradeYn) {

				table.Find<UILabel>("TradeNotice").text = string.Format (Localization.Get("gacha_ticketInfo_text02"));
			
			} else {

				table.Find<UILabel>("TradeNotice").text = string.Format (Localization.Get("gacha_ticketInfo_text01"));			
			}

			// The warning text comes straight from the cardpack.
			table.Find<UILabel>("WarringNotice").text = info.cardpack.warningNote;
		
		}

	}
}
