/*
 * Opens a help popup that lists which player grades each trade ticket covers, filling both labels
 * from one localized template before showing the layer.
 */
using UnityEngine;
using Valvador;
using Valvador.NGUI;
using Valvador.Http;
using Valvador.UI;
using HRBall.DataModel;

namespace HRBall.Popup
{
    public class TradePTicketPopup : NGUIPopup
    {
        public TradePTicketPopup()
		{
			
		}

        /// <summary>
        /// Open the TradePTicketPopup.
        /// </summary>
        public PopupState Open()
        {
            SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("SHOW_TRADE");

            // Builds a comma-separated list of the four lowest grade names for the T ticket. The
            // same SUPER_ELITE boundary picks the ticket kind in the confirm and register popups.
            string normalGrade = string.Format("{0}, {1}, {2}, {3}", 
                                               PlayerGrade.NORMAL.GetText(),
                                               PlayerGrade.RARE.GetText(),
                                               PlayerGrade.ELITE.GetText(),
                                               PlayerGrade.SUPER_ELITE.GetText());
            Find<UILabel>("Tticket").text = string.Format(Localization.Get("info_popup_tradeTicketHelp_text02"), normalGrade);
            
            // The remaining three grades, HERO to LEGEND, form the P ticket's list and go into the
            // same template.
            string superGrade = string.Format("{0}, {1}, {2}", 
                                              PlayerGrade.HERO.GetText(),
                                              PlayerGrade.SUPER_HERO.GetText(),
                                              PlayerGrade.LEGEND.GetText());
            Find<UILabel>("Pticket").text = string.Format(Localization.Get("info_popup_tradeTicketHelp_text02"), superGrade);

            ShowLayer();
            return this.state;
        }		
    }
}
