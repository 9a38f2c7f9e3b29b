/*
 * Shows a trade listing's player and up to four wished players. Depending on the mode passed to
 * Open, it lets the user register the listing, unregister it or withdraw it. In Register mode,
 * Open stores the seller release id and wish ids in CommonData.tradeRegisterInfo, and the register
 * request later builds its parameters from that stored copy rather than from tradeInfo. Unregister
 * and withdrawal send the same server call. Each request coroutine closes the popup in its finally
 * block.
 */
using System.Collections;
using UnityEngine;
using Valvador;
using Valvador.NGUI;
using Valvador.Http;
using Valvador.Data;
using Valvador.UI;
using HRBall.Data;
using HRBall.DataModel;

namespace HRBall.Popup
{
    public class TradeRegisterPopup : NGUIPopup
    {
        private Trade tradeInfo;

        /// <summary>
        /// Max is the value before Open runs; the layout switch in InitPopup has no case for it.
        /// </summary>
        private TradeRegisterPopupType type = TradeRegisterPopupType.Max;

        public TradeRegisterPopup()
        {
            
        }

        /// <summary>
        /// Open the register popup.
        /// </summary>
        public PopupState Open(Trade tradeInfo, TradeRegisterPopupType type)
        {
            SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("SHOW_TRADE");

            this.tradeInfo = tradeInfo;
            this.type = type;
            // Only Register mode saves the listing data that OnClickRegister sends, so a register
            // click relies on an earlier Open in this mode.
            if (type == TradeRegisterPopupType.Register)
            {
                CommonData.tradeRegisterInfo = new TradeRegisterInfo { releasePlayerId = tradeInfo.sellerReleasePlayerId, wishPlayerOriginIds = tradeInfo.wishPlayerOriginIds };
            }
            ShowLayer();
            this.InitPopup();
            return this.state;
        }

        protected override void OnFirstShow()
        {
            EventDelegate.Add(Find<UIButton>("RegisterBtn").onClick, () => 
                    {
                        StartCoroutine("OnClickRegister");
                    });

            // UnRegisterBtn and WithdrawalBtn start the same coroutine; the two modes differ only
            // in their texts and visible buttons.
            EventDelegate.Add(Find<UIButton>("UnRegisterBtn").onClick, () => 
                    {
                        StartCoroutine("OnClickUnRegister");
                    });

            EventDelegate.Add(Find<UIButton>("WithdrawalBtn").onClick, () => 
                    {
                        StartCoroutine("OnClickUnRegister");
                    });
    	}

        private void InitPopup()
        {
            // The card shows the owned player when the seller release id matches one, and the
            // player origin otherwise.
            Player releasePlayer = CommonData.FindPlayer(tradeInfo.sellerReleasePlayerId);
            PlayerOrigin origin = CommonData.FindPlayerOrigin(tradeInfo.sellerReleasePlayerOriginId);

            //UI Setting
            if(releasePlayer != null)
            {
                Find<DataHolder>("Info/Card").Data = releasePlayer as Player;
            }
            else
            {
                Find<DataHolder>("Info/Card").Data = origin as PlayerOrigin;
            }

            // All remaining layout, including the wish slots and mode buttons, runs only when the
            // origin is found.
            if(origin != null)
            {
				// Grades up to SUPER_ELITE show the T ticket icon and higher grades the P ticket
				// icon, matching the ticket TradeConfirmPopup spends.
				Find<UISprite>("RegisterBtn/Sprite/Sprite").spriteName = origin.grade <= PlayerGrade.SUPER_ELITE ? "ticket_T" : "ticket_p";

				// Each filled slot shows the wished origin's name, its team logo, and a blue or
				// red panel depending on whether it is a batter. Empty slots get a blank label, a
				// blue panel at alpha 75 and no icon. For example, three wish ids fill slots 0 to
				// 2 and fade slot 3.
				for(int i = 0; i < 4; i++)
                {
                    if(i < tradeInfo.wishPlayerOriginIds.Length)
                    {
                        // Each wished origin must be found, because its name, team and position
                        // group are read without a null check.
                        PlayerOrigin wishOrigin = CommonData.FindPlayerOrigin(tradeInfo.wishPlayerOriginIds[i]);

                        Find(string.Format("Info/WantInfo/WantList{0}/Label", i)).GetComponent<UILabel>().text = wishOrigin.DisplayName;
                        Find(string.Format("Info/WantInfo/WantList{0}/Icon", i)).GetComponent<UISprite>().SetActive(true);
                        Find(string.Format("Info/WantInfo/WantList{0}/Icon", i)).GetComponent<UISprite>().SmallTeamLogo(wishOrigin.teamOrigin);
                        Find(string.Format("Info/WantInfo/WantList{0}", i)).GetComponent<UISprite>().spriteName =  wishOrigin.positionGroup == PositionGroup.BATTER ? "trade_pannel_blue" : "trade_pannel_red";
                        Find(string.Format("Info/WantInfo/WantList{0}", i)).GetComponent<UISprite>().color = new Color32(255, 255, 255, 255);
                    }

                    else
                    {
                        Find (string.Format("Info/WantInfo/WantList{0}/Label", i)).GetComponent<UILabel>().text = string.Empty;
                        Find (string.Format("Info/WantInfo/WantList{0}", i)).GetComponent<UISprite>().spriteName = "trade_pannel_blue";
                        Find (string.Format("Info/WantInfo/WantList{0}", i)).GetComponent<UISprite>().color = new Color32(255, 255, 255, 75);
                        Find (string.Format("Info/WantInfo/WantList{0}/Icon", i)).GetComponent<UISprite>().SetActive(false);
                    }

                }

                switch (type)
                {
                    case TradeRegisterPopupType.Register:
                        Find("Cancel").SetActive(true);
                        Find("UnRegisterBtn").SetActive(false);
                        Find("RegisterBtn").SetActive(true);
                        Find("WithdrawalBtn").SetActive(false);
                        Find("Info/Desc").GetComponent<UILabel>().text = Localization.Get("trade_register_popup_register_text01");
                        Find("Frame/Title/Label").GetComponent<UILabel>().text = Localization.Get("trade_confirm_title01");
                        Find("Info/LimitTime").GetComponent<UILabel>().text = string.Empty;
                        break;

                    case TradeRegisterPopupType.UnRegister:
                        Find("Cancel").SetActive(true);
                        Find("UnRegisterBtn").SetActive(true);
                        Find("RegisterBtn").SetActive(false);
                        Find("WithdrawalBtn").SetActive(false);
                        Find("Info/Desc").GetComponent<UILabel>().text = Localization.Get("trade_register_popup_unRegister_text01");
                        Find("Frame/Title/Label").GetComponent<UILabel>().text = Localization.Get("trade_unRegister_title01");
                        // Only the unregister mode shows the remaining time; the other two modes
                        // clear the label.
                        SetRemainSecond(Find("Info/LimitTime").GetComponent<UILabel>(), tradeInfo.remainSecond);
                        break;

                    case TradeRegisterPopupType.Withdrawal:
                        Find("Cancel").SetActive(false);
                        Find("UnRegisterBtn").SetActive(false);
                        Find("RegisterBtn").SetActive(false);
                        Find("WithdrawalBtn").SetActive(true);
                        Find("Info/Desc").GetComponent<UILabel>().text = Localization.Get("trade_register_popup_unRegister_text02");
                        Find("Frame/Title/Label").GetComponent<UILabel>().text = Localization.Get("trade_unRegister_title02");
                        Find("Info/LimitTime").GetComponent<UILabel>().text = string.Empty;
                        break;
                }
            }
        }

        /// <summary>
        /// Formats the seconds left as whole hours and minutes. For example, 3725 splits into 1, 2
        /// and 5 and shows "01:02". Under one minute, e.g. 45, the leftover seconds go into a
        /// localized template. Zero or negative input shows "00:00".
        /// </summary>
        private void SetRemainSecond(UILabel label, long remainSecond)
        {
            string remainTimeStr = "00:00";
            if(remainSecond > 0)
            {
                long restMin = remainSecond / 3600;
                long restSec = (remainSecond % 3600) / 60;
                long restMsec = (remainSecond % 3600) % 60;
                
                if(restMin == 0 && restSec == 0)
                {
                    remainTimeStr = string.Format(Localization.Get("teamFacility_friend_common_training_text07"), restMsec);
                }
                else
                {
                    remainTimeStr = restMin.ToString("D2") + ":" + restSec.ToString("D2");
                }
            }
            else
            {
                remainTimeStr = "00:00";
            }
            
            label.text = remainTimeStr;
        }
        /// <summary>
        /// For the release Register.
        /// </summary>
        private IEnumerator OnClickRegister()
        {
			TradeRegisterParam param = new TradeRegisterParam();
			TradeRegisterInfo information = CommonData.tradeRegisterInfo;
			param.releasePlayerId = information.releasePlayerId;
			param.wishPlayerOriginIds = information.wishPlayerOriginIds;

            // CommonData.ClearBeforeTrade runs only after the request has completed, while the
            // finally block clears loading and closes the popup on every exit.
            try
            {
                Loading = true;
                // Unlike the other trade calls here, registration is sent as a direct POST to
                // /trade-register with the parameter object.
                using (HttpRequest req = HttpApi.Request("POST", "/trade-register", param))
                {
                    yield return StartCoroutine(req.Send());
                }

                //Clear Data
                CommonData.ClearBeforeTrade();
            }
            finally
            {
                Loading = false;
                Close();
            }
		}

        /// <summary>
        /// For the release UnRegister.
        /// </summary>
		private IEnumerator OnClickUnRegister()
		{
			try
			{
				Loading = true;
				// Sends only the seller release id; both unregister and withdrawal use this call.
				using (HttpRequest req = HttpApi.Call("PostTradeUnRegister", "sellerReleaseId", tradeInfo.sellerReleasePlayerId))
				{
					yield return StartCoroutine(req.Send());
				}
			}
			finally
			{
				Loading = false;
				Close();
			}
		}
    }
}
