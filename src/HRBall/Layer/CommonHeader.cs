/*
 * Header layer that shows the user's diamonds, gold, balls and team power from CommonData, plus
 * the latest ticker message. OnFirstShow wires the diamond, ball and ticker buttons to shop and
 * ticker popups. OnShow redraws the values and applies the last ticker. OnEnableLayer starts a
 * loop that redraws the ball regeneration countdown every second.
 */
using System;
using Valvador.NGUI;
using Valvador.UI;
using UnityEngine;
using HRBall.DataModel;
using HRBall.Common;
using HRBall.Popup;
using System.Collections;

namespace HRBall.Layer
{
    public class CommonHeader : UILayer
    {
        DateTime dateTime;

        //--Properties
        public override UILayerTypes LayerType
        {
            get { return UILayerTypes.Header; }
        }

        public ProductGroup ProductGroup { get; private set; }

        //--Methods
        protected override void OnFirstShow()
        {

			EventDelegate.Add(Find<UIButton>("Diamond").onClick, OnClickDiamond);
			EventDelegate.Add(Find<UIButton>("Ball").onClick, OnClickBall);
            EventDelegate.Add(Find<UIButton>("Ticker/Arrow").onClick, OnClickTicker);
        }

        protected override void OnShow()
        {
            RefreshUser();
            RefreshPlayers();

            // Without a ticker, the default ticker content is left as it is.
            Ticker lastTicker = TickerClient.Instance.LastTicker;

            if (lastTicker != null)
            {
                OnTicker(lastTicker);
            }
        }

        protected override void OnEnableLayer()
        {
            // The loop repeats until stopped, for example when the layer's GameObject is
            // deactivated.
            StartCoroutine("RefreshBallGenerateRemainSecond");
        }

        //--Event Handlers
        private void OnSyncUser()
        {
            RefreshUser();
        }

        private void OnSyncPlayers()
        {
            RefreshPlayers();
        }

        private void OnTicker(Ticker ticker)
        {
            // The default ticker content is replaced by the tag sprite and the message text.
            Find("Ticker/Default").SetActive(false);
            SpriteStyles.TickerTag(Find<UISprite>("Ticker/Tag"), ticker.type);
            Find<UILabel>("Ticker/Text").text = ticker.message;
            Find("Ticker/Tag").SetActive(true);
            Find("Ticker/Text").SetActive(true);
        }

        private void RefreshUser()
        {
            // Without user data, nothing is redrawn and the labels keep their previous text.
            if (CommonData.user != null)
            {
                int ballGenerateRemainSecond = CommonData.user.ballGenerateRemainSeconds;

                // The format groups thousands, so 1234567 is shown as "1,234,567".
                Find<UILabel>("Diamond/Value").Text("{0:#,##0}", CommonData.user.diamond);
                Find<UILabel>("Gold/Value").Text("{0:#,##0}", CommonData.user.gold);
                Find<UILabel>("Ball/Value").Text("{0} / {1}", CommonData.user.ball, CommonData.user.maxBallCount);

                // A negative remaining-seconds value hides the countdown; zero or more shows it.
                Find("Ball/GenerateRemain").SetActive(ballGenerateRemainSecond >= 0);
                // Minutes and seconds are shown with two digits each: 125 gives 125/60 = 2 and
                // 125%60 = 5, so the label reads "02:05".
                Find<UILabel>("Ball/GenerateRemain/Label").text = string.Format("{0:00}:{1:00}", ballGenerateRemainSecond / 60, ballGenerateRemainSecond % 60);
            }
        }

        private void RefreshPlayers()
        {
            Find<UILabel>("TeamPower").Text("{0:#,##0}", CommonData.TeamPower);
        }

        private System.Collections.IEnumerator RefreshBallGenerateRemainSecond()
        {
            while (true)
            {
                if (CommonData.user != null)
                {
                    // The loop only re-reads the value stored in CommonData and redraws the label;
                    // it does not count down itself. Showing or hiding the countdown is left to
                    // RefreshUser.
                    if (CommonData.user.ballGenerateRemainSeconds >= 0)
                    {
                        int ballGenerateRemainSecond = CommonData.user.ballGenerateRemainSeconds;

                        Find<UILabel>("Ball/GenerateRemain/Label").text = string.Format("{0:00}:{1:00}", ballGenerateRemainSecond / 60, ballGenerateRemainSecond % 60);
                    }
               
                }

                yield return new WaitForSeconds(1f);
            }

        }		

        //--Callbacks
        private void OnClickSetting()
        {
        }

        private void OnClickTicker()
        {
            TickerPopup.OpenPopup();
        }

        private void OnClickDiamond()
        {
            UIManager.Instance.Popup<GoodsShopDiamondPopup>().Open();
        }

    
        private void OnClickBall()
        {
            GoodsShopBallPopup.Open();
        }

		public void EventDiamondBadge(bool isDiamondEvent)
		{
			Find("Diamond/Badge").SetActive(isDiamondEvent);
		}

		public void EventBallBadge(bool isBallEvent)
		{
			Find("Ball/Badge").SetActive(isBallEvent);
		}
    }
}
