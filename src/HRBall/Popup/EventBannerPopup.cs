/*
 * Shows a popup listing event banners fetched from the server, or an empty-state panel when there
 * are none. The static Open requests the "EVENT" banner list and, once the response arrives, calls
 * the instance Open with it and the caller's content-unlock configs. The first show wires the
 * scroll panel's row renderer and click handler, and each row then draws its image, date range and
 * a lock mark. Clicking an in-link banner either jumps to its target or, if its content is still
 * locked, opens a check popup; out-link banners open a web view.
 */
using HRBall.Common;
using HRBall.DataModel;
using Valvador.Data;
using Valvador.NGUI;
using Valvador.UI;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace HRBall.Popup
{
    public class EventBannerPopup : NGUIPopup
    {
        /// <summary>
        /// Kept from Open so that a locked in-link banner can pass the full unlock list on to
        /// ContentOpenCheckPopup.
        /// </summary>
        private List<UserContentAuthConfig> userContentAuthConfigs;
        private List<EventBanner> bannerList;

        /// <summary>
        /// Entry point for callers: the popup only opens inside the response callback, after the
        /// request has completed.
        /// </summary>
        public static void Open(List<UserContentAuthConfig> userContentAuthConfigs)
        {
            UIManager.Instance.WaitForResponse<List<EventBanner>>(HttpApi.GetEventBannerList("EVENT"), (res) =>
            {
                UIManager.Instance.Popup<EventBannerPopup>().Open(userContentAuthConfigs, res);
            });
        }

        /// <summary>
        /// bannerList must not be null, because Count is read directly; a list with zero entries
        /// hides BannerList and shows the Empty object instead of binding data.
        /// </summary>
        public PopupState Open(List<UserContentAuthConfig> userContentAuthConfigs, List<EventBanner> bannerList)
        {
            this.userContentAuthConfigs = userContentAuthConfigs;

            ShowPopup();
            if (bannerList.Count > 0)
            {
                Find<DataHolder>("BannerList/Scroll/Data").Data = bannerList;
                Find("BannerList").SetActive(true);
                Find("Empty").SetActive(false);
            }
            else
            {
                Find("BannerList").SetActive(false);
                Find("Empty").SetActive(true);
            }
            return state;
        }

        protected override void OnFirstShow()
        {
            // Both handlers are attached to the same Data node that Open fills with the banner
            // list.
            Find<DataScrollPanel>("BannerList/Scroll/Data").RenderItem = RenderBanner;
            Find<DataScrollPanel>("BannerList/Scroll/Data").AddChildEventListener(new DataEvents { OnClick = OnClickBanner });
        }

        void RenderBanner(GameObject go, object value)
        {
            var banner = value as EventBanner;
            // Timestamps are milliseconds since 1970-01-01, shifted forward nine hours; e.g.
            // startDtm 0 gives 1970/01/01 09:00, which shows as "70/01/01".
            DateTime dateTime = new DateTime(1970, 1, 1);
            DateTime startDtmDay = dateTime.AddMilliseconds(banner.startDtm).AddHours(9);
            DateTime endDtmDay = dateTime.AddMilliseconds(banner.endDtm).AddHours(9);

            NGUIUtils.Load(UIUtils.Find<UITexture>(go, "Texture"), banner.imageUrl, false);
            UIUtils.Find<UILabel>(go, "Date").text = string.Format("{0:yy/MM/dd}~{1:yy/MM/dd}", startDtmDay, endDtmDay);

            // バナーが指すリンク先のコンテンツが解放されているかどうか一覧から取得して判定する
            if (banner.userContentAuthConfig != null)
            {
                // The lock shows while the linked content is not yet opened; a banner without a
                // config never shows it, which matches IsContentsOpened treating null as opened.
                UIUtils.Find(go, "Lock").SetActive(!banner.userContentAuthConfig.opened);
            }
            else
            {
                UIUtils.Find(go, "Lock").SetActive(false);
            }
        }

        void OnClickBanner(DataEventSource source)
        {
            DataHolder data = source as DataHolder;
            EventBanner banner = (EventBanner)data.Data;

            // In-link banners close this popup in both branches, while out-link banners leave it
            // open behind the web view.
            if (banner.linkType == LinkType.IN_LINK)
            {
                Debug.Log("InLink");
                if (!IsContentsOpened(banner.userContentAuthConfig))
                {
                    UIManager.Instance.Popup<ContentOpenCheckPopup>().Open(banner.userContentAuthConfig, userContentAuthConfigs);
                }
                else
                {
                    HRBallUIManager.Instance.MoveLinkTarget(banner.linkCode);
                }
                Close();
            }
            else if (banner.linkType == LinkType.OUT_LINK)
            {
                ToyManager.Instance.ShowWebView(string.Empty, banner.linkUrl);
                Debug.Log("OutLink");
            }
        }

        /// <summary>
        /// A missing config counts as opened, so a banner without unlock data links straight to its
        /// target.
        /// </summary>
        private bool IsContentsOpened(UserContentAuthConfig config)
        {
            if (config == null)
            {
                return true;
            }

            return config.opened;
        }
    }
}
