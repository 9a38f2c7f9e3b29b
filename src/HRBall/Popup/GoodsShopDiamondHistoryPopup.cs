/*
 * Shows one month of diamond charge history in pages of twelve rows, with arrows to move between
 * months and between pages. A fetch coroutine asks the server for one month's records, parses them
 * and passes the month and the list to a callback. The first fetch opens and shows the popup;
 * later fetches go through OnResponse. In both cases Init rebuilds the page dictionary from the
 * full list, binds page 0 and the page-number strip, and refreshes the month label and the
 * next-month button. Page clicks and the page arrows both read and replace beforePage, the page
 * button that is currently selected.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using HRBall.DataModel;
using Valvador;
using Valvador.Data;
using Valvador.UI;
using Valvador.NGUI;
using Valvador.Http;
using Valvador.LitJson;
using Valvador.Resource;
using UnityEngine;

namespace HRBall.Popup
{
	/// <summary>
	/// 다이아 구입 이력 팝업
	/// </summary>
	public class GoodsShopDiamondHistoryPopup : NGUIPopup
	{
        /// <summary>
        /// Number of page buttons the strip shows at once. Above this count the page arrows are
        /// shown and clicking a page scrolls the strip.
        /// </summary>
        private int maxPageCount = 5;
        /// <summary>
        /// Rows per page; Init cuts the full list into chunks of this size.
        /// </summary>
        private int historyAmount = 12;
        /// <summary>
        /// Maps a page index to that page's rows. Every Init rebuilds it and OnClickPage reads it.
        /// </summary>
        private Dictionary<int, List<CurrencyHistory>> historyDictionary;
        private List<CurrencyHistory> totalDiamondHistories;
        /// <summary>
        /// Working list that Init fills for each page in turn; after Init it refers to the last
        /// page built.
        /// </summary>
        private List<CurrencyHistory> diamondHistories;
        /// <summary>
        /// Page indices 0 to totalPage - 1, bound to the page strip; OnDrawPage shows each one as
        /// index + 1.
        /// </summary>
        private List<int> pages;
        /// <summary>
        /// Page button that is currently selected and disabled. It is null after each Init until
        /// OnDrawPage draws page 1.
        /// </summary>
        private GameObject beforePage;
        /// <summary>
        /// Month on display, taken from the UTC+9 time produced by Open and by the month arrows.
        /// </summary>
        private System.DateTime historyTime;
        private int totalPage;

        public void Open()
        {
            totalDiamondHistories = new List<CurrencyHistory>();
            // The popup is not shown until the callback runs, so the coroutine runs on the UI
            // manager. The starting month is the current time shifted to UTC+9.
            UIManager.Instance.StartCoroutine(this.GetDiamondHistory(System.DateTime.UtcNow.AddHours(9), (historyTime, res) => {
                this.Open(historyTime, res);
            }));
        }

        /// <summary>
        /// 팝업 열기
        /// </summary>
        /// <returns>팝업 상태</returns>
        public PopupState Open(System.DateTime historyTime, List<CurrencyHistory> totalDiamondHistories)
        {
            this.historyTime = historyTime;
            this.totalDiamondHistories = totalDiamondHistories;
            ShowPopup();
            
            Init();

            return this.state;
        }

        /// <summary>
        /// 초기화
        /// </summary>
        protected override void OnFirstShow()
        {
            // Binds both scroll lists once: history rows draw through OnDrawHistory, and page
            // buttons through OnCreatePage and OnDrawPage.
            this.Find<DataScrollPanel>("List/Scroll/Data").RenderItem = this.OnDrawHistory;
            this.Find<DataScrollPanel>("Page/Scroll/Data").OnCreateItem = this.OnCreatePage;
            this.Find<DataScrollPanel>("Page/Scroll/Data").RenderItem = this.OnDrawPage;

            // Each month arrow and each page arrow gets two handlers, its action and a click
            // sound.
            EventDelegate.Add(this.Find<UIButton>("Month/BackBtn").onClick, this.OnClickMonthBackBtn);
            EventDelegate.Add(this.Find<UIButton>("Month/NextBtn").onClick, this.OnClickMonthNextBtn);
            EventDelegate.Add(this.Find<UIButton>("Month/BackBtn").onClick, delegate () {
                SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("COMMON_BTN_01");
            });
            EventDelegate.Add(this.Find<UIButton>("Month/NextBtn").onClick, delegate () {
                SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("COMMON_BTN_01");
            });
            EventDelegate.Add(this.Find<UIButton>("Page/BackBtn").onClick, this.OnClickPageBackBtn);
            EventDelegate.Add(this.Find<UIButton>("Page/NextBtn").onClick, this.OnClickPageNextBtn);
            EventDelegate.Add(this.Find<UIButton>("Page/BackBtn").onClick, delegate () {
                SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("COMMON_RADIO_BTN");
            });
            EventDelegate.Add(this.Find<UIButton>("Page/NextBtn").onClick, delegate () {
                SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("COMMON_RADIO_BTN");
            });
        }

        private void Init()
        {
            // Resets all paging state, so a month change never keeps pages or the selection from
            // the previous month.
            this.historyDictionary = new Dictionary<int, List<CurrencyHistory>>();
            this.pages = new List<int>();
            this.beforePage = null;

            int i;
            int j;
            int k;

            if (this.totalDiamondHistories != null)
            {
                // Integer division plus one: 30 rows give 30 / 12 + 1 = 3 pages, and 0 rows give a
                // single empty page.
                this.totalPage = this.totalDiamondHistories.Count / this.historyAmount + 1;
                for (i = 0; i < this.totalPage; i++)
                {
                    this.diamondHistories = new List<CurrencyHistory>();
                    this.pages.Add(i);

                    // Counts the rows left from this page's start, capped at historyAmount. For 30
                    // rows, page 2 has 30 - 24 = 6 left; since 6 / 12 is 0, it keeps 6 % 12 = 6.
                    j = this.totalDiamondHistories.Count - (i * this.historyAmount);
                    j = (j / this.historyAmount <= 0) ? j % this.historyAmount : this.historyAmount;
                    for (k = 0; k < j; k++)
                    {
                        this.diamondHistories.Add(this.totalDiamondHistories[(i * this.historyAmount) + k]);
                    }

                    this.historyDictionary.Add(i, this.diamondHistories);
                }

                // Page 0 always exists here because totalPage is at least one.
                Find<DataHolder>("List/Scroll/Data").Data = this.historyDictionary[0];
                Find<DataHolder>("Page/Scroll/Data").Data = this.pages;

                Find<UIScrollView>("List/Scroll").ResetPosition();
                Find<UIScrollView>("Page/Scroll").ResetPosition();

                // beforePage was cleared above, so this selects a page only if drawing the page
                // strip during the bindings set it.
                if (this.beforePage != null)
                {
                    this.OnClickPage(this.beforePage);
                }

                // The page arrows appear only when there are more pages than the strip shows at
                // once.
                Find("Page/BackBtn").SetActive(pages.Count > this.maxPageCount);
                Find("Page/NextBtn").SetActive(pages.Count > this.maxPageCount);

                Find("List/Table").SetActive(true);
                Find("List/Empty").SetActive(false);
                Find("Page").SetActive(true);
            }
            else
            {
                // A null list, such as after a failed fetch, shows the empty message and hides the
                // table and the page strip.
                Find<DataHolder>("List/Scroll/Data").Data = null;
                Find<DataHolder>("Page/Scroll/Data").Data = null;

                Find<UIScrollView>("List/Scroll").ResetPosition();
                Find<UIScrollView>("Page/Scroll").ResetPosition();

                Find("Page").SetActive(false);
                Find("List/Table").SetActive(false);
                Find("List/Empty").SetActive(true);
            }

            Find<UILabel>("Month/Label").text = string.Format(Localization.Get("history_diamond_text01"), this.historyTime.Year, this.historyTime.Month);

            // Called on both branches so the next-month button matches the month just stored.
            this.OnDrawMonthBtn();
        }

        /// <summary>
        /// Each page button gets a sound handler and a select handler. OnClickPage reads the page
        /// index from the button's name.
        /// </summary>
        private void OnCreatePage(GameObject go)
        {
            EventDelegate.Add(UIUtils.Find<UIButton>(go, "Label").onClick, delegate () {
                SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("COMMON_RADIO_BTN");
            });
            EventDelegate.Add(UIUtils.Find<UIButton>(go, "Label").onClick, delegate () {
                OnClickPage(go);
            });
        }

        private void OnDrawHistory(GameObject go, object value)
        {
            CurrencyHistory currencyHistory = value as CurrencyHistory;
            UIUtils.Find<UILabel>(go, "Time/Label").text = string.Format("{0:yyyy/MM/dd HH:mm}", currencyHistory.chargeDtm);
            UIUtils.Find<UILabel>(go, "Name/Label").text = (currencyHistory.paid == false) ? Localization.Get("history_diamond_free") : Localization.Get("history_diamond_paid");
            UIUtils.Find<UILabel>(go, "Total/Label").text = string.Format("{0:#,##0}", currencyHistory.charge);
            UIUtils.Find<UILabel>(go, "Remain/Label").text = string.Format("{0:#,##0}", currencyHistory.total);
        }

        private void OnDrawPage(GameObject go, object value)
        {
            // value is a page index from pages, shown one-based.
            UIUtils.Find<UILabel>(go, "Label").text = (((int)value) + 1).ToString();
            UIUtils.Find<UIButton>(go, "Label").isEnabled = true;

            // The first button labelled 1 that is drawn while nothing is selected becomes the
            // selection and is disabled to mark it.
            if (this.beforePage == null && UIUtils.Find<UILabel>(go, "Label").text == "1")
            {
                this.beforePage = go;
                UIUtils.Find<UIButton>(go, "Label").isEnabled = false;
            }
        }

        private void OnDrawMonthBtn()
        {
            // Next month is allowed unless historyTime falls in the current UTC+9 month and year.
            bool result = (this.historyTime.Month != System.DateTime.UtcNow.AddHours(9).Month) || (this.historyTime.Year != System.DateTime.UtcNow.AddHours(9).Year) ? true : false;

            Find<UIButton>("Month/NextBtn").isEnabled = result;
            Find<UIButton>("Month/NextBtn").hover.a = result ? 1 : 0.3f;
        }

        private void OnClickPage(GameObject go)
        {
            // The page index is the button name with every non-digit removed.
            int index = int.Parse(Regex.Replace(go.name, @"\D", string.Empty));

            if (this.pages.Count > this.maxPageCount)
            {
                // Scrolls the strip so the chosen page has two pages before it: with 10 pages,
                // index 5 gives (5 - 2) / (10 - 5) = 0.6.
                Find<DataScrollPanel>("Page/Scroll/Data").ScrollView.SetDragAmount((float)(index - 2) / (float)(this.pages.Count - this.maxPageCount), 0, false);
            }

            // beforePage must be non-null here. The previous button is re-enabled and the clicked
            // one disabled.
            UIUtils.Find<UIButton>(this.beforePage, "Label").isEnabled = true;
            UIUtils.Find<UIButton>(go, "Label").isEnabled = false;
            this.beforePage = go;
                
            Find<DataHolder>("List/Scroll/Data").Data = this.historyDictionary[index];
        }

        private void OnClickMonthBackBtn()
        {
            // Requests the previous month; OnResponse stores it and rebuilds the pages when it
            // arrives.
            StartCoroutine(this.GetDiamondHistory(this.historyTime.AddMonths(-1), this.OnResponse));

            // This runs before the response, while the old month is still stored. Init calls it
            // again once the new month is in place.
            this.OnDrawMonthBtn();
        }

        private void OnClickMonthNextBtn()
        {
            StartCoroutine(this.GetDiamondHistory(this.historyTime.AddMonths(+1), this.OnResponse));

            this.OnDrawMonthBtn();
        }

        private void OnResponse(System.DateTime historyTime, List<CurrencyHistory> totalDiamondHistories)
        {
            this.historyTime = historyTime;
            this.totalDiamondHistories = totalDiamondHistories;

            this.Init();
        }

        private void OnClickPageBackBtn()
        {
            // Moves the selection back one page by rebuilding the sibling's name. The number is
            // stripped out and number - 1 appended, so a name ending in 3 becomes one ending in 2.
            // On page 0 nothing happens.
            if (int.Parse(Regex.Replace(this.beforePage.name, @"\D", string.Empty)) > 0)
            {
                int prevNum = int.Parse(Regex.Replace(this.beforePage.name, @"\D", string.Empty));
                string prevName = this.beforePage.name.Replace(prevNum.ToString(), string.Empty);
                string name = prevName + (prevNum - 1).ToString();

                this.OnClickPage(Find("Page/Scroll/Data/{0}", name));
            }
        }

        private void OnClickPageNextBtn()
        {
            // Works like the back arrow with number + 1, and stops at the last page index.
            if (int.Parse(Regex.Replace(this.beforePage.name, @"\D", string.Empty)) < this.pages.Count - 1)
            {
                int prevNum = int.Parse(Regex.Replace(this.beforePage.name, @"\D", string.Empty));
                string prevName = this.beforePage.name.Replace(prevNum.ToString(), string.Empty);
                string name = prevName + (prevNum + 1).ToString();

                this.OnClickPage(Find("Page/Scroll/Data/{0}", name));
            }
        }

        private IEnumerator GetDiamondHistory(System.DateTime historyTime, System.Action<System.DateTime, List<CurrencyHistory>> onResponse)
        {
            // The request is disposed when the block ends, which is after the callback.
            using (HttpRequest request = HttpApi.GetDiamondHistory(historyTime))
            {
                yield return request.Send();

                List<CurrencyHistory> res = null;

                try
                {
                    var jr = request.ResponseText;
                    res = JsonMapper.ToObject<List<CurrencyHistory>>(jr);
                }
                finally
                {
                    // Clears Loading and calls back even when parsing throws; onResponse then gets
                    // null. The callback is skipped once the popup is inactive.
                    this.Loading = false;

                    if (this.IsActive)
                    {
                        onResponse(historyTime, res);
                    }
                }
            }
        }
	}
}
