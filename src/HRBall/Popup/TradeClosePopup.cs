using System.Collections.Generic;
using HRBall.DataModel;
using Valvador;
using Valvador.Data;
using Valvador.UI;
using Valvador.NGUI;

namespace HRBall.Popup
{
    /// <summary>
    /// The end of one of the user's listings: a taken listing shows the player let go and the players wished for
    /// it (WishPlayerList) with the buyer's team; a listing ended otherwise shows how it ended.
    /// </summary>
    public class TradeClosePopup : NGUIPopup
    {
        /// <summary>
        /// Open the TradeClosePopup for a taken listing.
        /// </summary>
        public PopupState Open(Trade tradeInfo, Player sellerPlayer, List<Player> wishPlayers, TradeClosePopupState state)
        {
            SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("SHOW_TRADE");

            ShowLayer();
            Find("WishPlayerList").SetActive(state == TradeClosePopupState.WishPlayerList);
            Find("Closed").SetActive(false);
            Find<DataHolder>("WishPlayerList/Card").Data = sellerPlayer;
            Find<DataHolder>("WishPlayerList/Scroll/Data").Data = wishPlayers;
            Find<UILabel>("Desc").text = string.Format(Localization.Get("info_popup_trade_text01"), tradeInfo.buyerTeamName, CommonData.FindPlayerOrigin(tradeInfo.buyerReleasePlayerOriginId).DisplayName);
            return this.state;
        }

        /// <summary>
        /// Open the TradeClosePopup for a listing ended with the status: closed after its time
        /// (CANCELED_AFTER_CLOSE), or taken off.
        /// </summary>
        public PopupState Open(Trade tradeInfo, TradeStatus status)
        {
            SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("SHOW_TRADE");

            ShowLayer();
            Find("WishPlayerList").SetActive(false);
            Find("Closed").SetActive(true);
            Find<UILabel>("Desc").text = string.Format(Localization.Get(status == TradeStatus.CANCELED_AFTER_CLOSE ? "info_popup_trade_text02" : "info_popup_trade_text03"),
                tradeInfo.sellerTeamName, CommonData.FindPlayerOrigin(tradeInfo.sellerReleasePlayerOriginId).DisplayName);
            return this.state;
        }
    }
}
