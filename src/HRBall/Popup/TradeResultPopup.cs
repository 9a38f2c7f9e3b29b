/*
 * Shows the result of a trade: a success graphic for Success, and a fail graphic for TradeEnd,
 * UnRegist and Timeout. Each result type has its own localized description text. Open stores its
 * arguments and fills the texts before showing the layer.
 */
using UnityEngine;
using Valvador;
using Valvador.UI;
using Valvador.NGUI;

namespace HRBall.Popup
{
	public class TradeResultPopup : NGUIPopup
	{
		private TradeResultPopupType type;

		private string playerName;

        private string teamName;

		public TradeResultPopup()
		{
			
		}

		/// <summary>
		/// Open the trade result popup.
		/// </summary>
		/// <returns>The popup state.</returns>
        public PopupState Open(TradeResultPopupType type, string playerName, string teamName)
		{
            SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("SHOW_TRADE");

            this.type = type;
            this.playerName = playerName;
            this.teamName = teamName;
            this.SetInfo();
			this.ShowLayer();
			return this.state;
		}

        private void SetInfo()
        {
            // Each case formats its text with the team name as the first argument and the player
            // name as the second. A type without a case leaves the Success, Fail and Desc objects
            // as they were.
            switch(type)
            {
                case TradeResultPopupType.Success:
                    this.Find("Success").SetActive(true);
                    this.Find("Fail").SetActive(false);
                    this.Find<UILabel>("Desc").text = string.Format(Localization.Get("info_popup_trade_text01"), teamName, playerName);
                    break;

                case TradeResultPopupType.TradeEnd:
                    this.Find("Success").SetActive(false);
                    this.Find("Fail").SetActive(true);
                    this.Find<UILabel>("Desc").text = string.Format(Localization.Get("info_popup_trade_text02"), teamName, playerName);
                    break;

                case TradeResultPopupType.UnRegist:
                    this.Find("Success").SetActive(false);
                    this.Find("Fail").SetActive(true);
                    this.Find<UILabel>("Desc").text = string.Format(Localization.Get("info_popup_trade_text03"), teamName, playerName);
                    break;

                case TradeResultPopupType.Timeout:
                    this.Find("Success").SetActive(false);
                    this.Find("Fail").SetActive(true);
                    this.Find<UILabel>("Desc").text = string.Format(Localization.Get("info_popup_trade_text04"), teamName, playerName);
                    break;
            }
        }
	}
}
