/*
 * Shows ticker notices in a sorted scroll list. The static OpenPopup fetches notices from the
 * server and opens the popup with them. Open copies them into the tickers field, and OnShow adds
 * the tickers held by TickerClient before sorting and binding the list. Entries are sorted by type
 * and then newest first within each type, and a row draws a frame only for NOTICE and CLAN_NOTICE
 * entries.
 */
using Valvador.Data;
using Valvador.NGUI;
using Valvador.UI;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace HRBall.Popup
{
    public class TickerPopup : NGUIPopup
    {
        public static void OpenPopup()
        {
            UIManager.Instance.WaitForResponse<List<DataModel.Ticker>>(HttpApi.GetTickerNotice(), (res) =>
            {
                UIManager.Instance.Popup<TickerPopup>().Open(res);
            });
        }

        /// <summary>
        /// The popup owns this copy: Open clears and refills it, so the caller's list is not kept.
        /// </summary>
        private List<DataModel.Ticker> tickers = new List<DataModel.Ticker>();

        public PopupState Open(List<DataModel.Ticker> tickers)
        {
            this.tickers.Clear();
            this.tickers.AddRange(tickers);
            return ShowPopup();
        }

        protected override void OnFirstShow()
        {
            // Tapping the Dim background closes the popup.
            EventDelegate.Add(Find<UIButton>("Dim").onClick, Close);
            Find<DataScrollPanel>("List/Scroll/Data").RenderItem = RenderTicker;
        }

        protected override void OnShow()
        {
            tickers.AddRange(Common.TickerClient.Instance.Tickers);
            OnChange();
        }

        int CompareTicker(DataModel.Ticker x, DataModel.Ticker y)
        {
            // Sorts ascending by type, then descending by time; e.g. two entries of the same type
            // with times 100 and 200 list 200 first.
            int ret = x.type.CompareTo(y.type);
            if (ret == 0)
            {
                ret = y.time.CompareTo(x.time);
            }
            return ret;
        }

        void OnChange()
        {
            // Sorts in place before binding, so the data holder receives the list already in
            // order.
            tickers.Sort(CompareTicker);
            Find<DataHolder>("List/Scroll/Data").Data = tickers;
        }

        void OnTicker(DataModel.Ticker ticker)
        {
            tickers.Add(ticker);
            OnChange();
        }

        void RenderTicker(GameObject go, object value)
        {
            var ticker = value as DataModel.Ticker;

            // 遍首背景、種類アイコン表示（ANNOUNCEMENT or CLAN_NOTICEならば表示、その他は非表示）
            var isDraw = (ticker.type == DataModel.TickerType.NOTICE || ticker.type == DataModel.TickerType.CLAN_NOTICE);
            UIUtils.Find(go, "Frame").SetActive(isDraw);           
            // The tag sprite is styled for every type; only the frame depends on isDraw.
            SpriteStyles.TickerTag(UIUtils.Find<UISprite>(go, "Tag"), ticker.type);
            UIUtils.Find<UILabel>(go, "Message").text = ticker.message;
        }
    }
}
