using System.Collections.Generic;
using HRBall.DataModel;
using Valvador;
using Valvador.Data;
using Valvador.UI;
using Valvador.NGUI;

namespace HRBall.Popup
{
    /// <summary>
    /// A listing of the trade shop: the seller's player and the user's players it wishes for; the trade button
    /// goes on to pick the player to give (TradeSelectCardPopup).
    /// </summary>
    public class TradePlayerWantCardListPopup : NGUIPopup
    {
        private Trade tradeInfo;
        private Player sellerPlayer;

        /// <summary>
        /// Open the TradePlayerWantCardListPopup.
        /// </summary>
        public PopupState Open(Player sellerPlayer, List<Player> wishPlayers, Trade tradeInfo)
        {
            SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("SHOW_TRADE");

            this.tradeInfo = tradeInfo;
            this.sellerPlayer = sellerPlayer;
            ShowLayer();
            Find<DataHolder>("Info/Card").Data = sellerPlayer;
            Find<DataHolder>("WantList/Scroll/Data").Data = wishPlayers;
            return this.state;
        }

        protected override void OnFirstShow()
        {
            EventDelegate.Add(Find<UIButton>("TradeBtn").onClick, OnClickTrade);
        }

        private void OnClickTrade()
        {
            SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("COMMON_BTN_02");

            UIManager.Instance.Popup<TradeSelectCardPopup>().Open(tradeInfo, sellerPlayer, TradeSelectCardPopupType.Trade, HRBall.View.TradeTicketType.Tticket);
            Close();
        }
    }
}
