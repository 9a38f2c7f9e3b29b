/*
 * A lobby menu popup that fetches lobby data, shows an auto-scrolling carousel of event banners,
 * dims or locks menu buttons according to per-content access configs, and sends each click to a
 * view or popup. The static Open waits for the server response and passes it to the instance Open,
 * which resets the scroll state and then calls SetData to build the banners and lock states and
 * start the BannerSleep coroutine. BannerSleep waits three seconds and sets isMove, after which
 * Update slides the scroll panel by one banner pitch over duration seconds and starts the next
 * wait. A drag cancels this cycle, and the scroll view's stop callback restarts it. Handlers for
 * locked content open a ContentOpenCheckPopup instead of navigating, and close this popup only
 * when that one reports OK.
 */
namespace HRBall.Popup
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using HRBall.Common;
    using HRBall.DataModel;
    using HRBall.View;
    using TelreLor.View;
    using Valvador.UI;
    using Valvador.NGUI;
    using UnityEngine.SceneManagement;

    public class MenuButtonPopup : NGUIPopup
    {
        /// <summary>
        /// Cloned by GetItemObj under the Wrap node, once for each banner slot the pool does not
        /// yet hold.
        /// </summary>
        public GameObject prefab;

        /// <summary>
        /// Kept after SetData because the click handlers read userContentAuthConfigs, tradeOpen and
        /// growthLeaguePlayer from it.
        /// </summary>
        private Lobby data;

        /// <summary>
        /// True only while Update is animating a step; MoveBanner sets it, and StopMoveBanner and
        /// OnDragStarted clear it.
        /// </summary>
        private bool isMove = false;

        /// <summary>
        /// Panel clip offset x captured at the start of each step; the step lerps from here to here
        /// plus one pitch.
        /// </summary>
        private float originOffsetX;

        /// <summary>
        /// Normalized progress of the current step, starting at 0; Update adds deltaTime / duration
        /// each frame, and the step ends once the value passes 1.
        /// </summary>
        private float duTime;

        /// <summary>
        /// Reused across SetData calls: entry i always serves slot i, and entries are hidden rather
        /// than destroyed.
        /// </summary>
        private List<GameObject> itemPool = new List<GameObject>();

        private List<Item> items = new List<Item>();

        private List<EventBanner> bannerList = new List<EventBanner>();

        /// <summary>
        /// itemSize + itemSpace = 588 is the pitch used both to place items and for each scroll
        /// step, matching the itemSize given to a newly added UIWrapContent.
        /// </summary>
        private float itemSize = 578.0f;

        private float itemSpace = 10.0f;

        /// <summary>
        /// Seconds per scroll step; with 1.0 and a pitch of 588, the panel moves 588 units per
        /// second.
        /// </summary>
        private float duration = 1.0f;

        public static void Open()
        {
            // The instance Open runs only inside the response callback, so the popup appears only
            // after data has arrived.
            UIManager.Instance.WaitForResponse<Lobby>(HttpApi.GetMenuButtonPopupData(), delegate(Lobby res)
            {
                UIManager.Instance.Popup<MenuButtonPopup>().Open(res);
            });
        }

        public PopupState Open(Lobby data)
        {
            // Centering stays off while the items are rebuilt and the scroll is reset, and SetData
            // turns it back on at its end.
            this.Find<UICenterOnChild>("BannerList/Scroll/Wrap").enabled = false;

            this.ShowLayer();

            // Must run before SetData: it cancels a pending BannerSleep and any step in progress,
            // so the old animation cannot move the rebuilt list.
            this.InitPopup();

            this.SetData(data);

            return this.state;
        }

        protected override void OnFirstShow()
        {
            // These callbacks are wired only once. A drag cancels auto-scroll and any pending
            // wait, and when the scroll view stops moving the three-second wait starts again.
            this.Find<UIScrollView>("BannerList/Scroll").onDragStarted = OnDragStarted;
            this.Find<UIScrollView>("BannerList/Scroll").onStoppedMoving = OnMoveFinished;
        }

        private void InitPopup()
        {
            // Stops a pending BannerSleep so it cannot call MoveBanner after the reset.
            this.StopAllCoroutines();

            this.StopMoveBanner();

            this.ResetScrollPosition();
            // Zeroed to match the clip offset that ResetScrollPosition just cleared.
            this.originOffsetX = 0.0f;
        }

        private void SetData(Lobby data)
        {
            this.data = data;

            // This is the response's own list, so the additions below also change data.bannerList.
            this.bannerList = data.bannerList;

            // Two banners become four, A B A B, and SetItemList lays them out at x = 0, 588, 1176
            // and 1764; any other count is used as is.
            if (this.bannerList.Count == 2 && this.bannerList.Count != 4)
            {
                this.bannerList.Add(this.bannerList[0]);
                this.bannerList.Add(this.bannerList[1]);
            }

            this.SetContentsLock(data);

            this.SetBanner();

            this.SetItemList(this.bannerList);

            // UIWrapContent is added only on the first fill, after the items already exist as
            // children; on later calls the existing one rewraps the rebuilt children.
            if (this.Find("BannerList/Scroll/Wrap").GetComponent<UIWrapContent>() == null)
            {
                this.Find("BannerList/Scroll/Wrap").AddComponent<UIWrapContent>();
                this.Find<UIWrapContent>("BannerList/Scroll/Wrap").itemSize = 588;
            }
            else
            {
                this.Find<UIWrapContent>("BannerList/Scroll/Wrap").WrapContent();
            }

            this.Find<UICenterOnChild>("BannerList/Scroll/Wrap").enabled = true;

            // Starts the first three-second wait before auto-scrolling begins.
            this.StartCoroutine("BannerSleep");

            if (data.newOpendGameModes != null)
            {
                // Opens on top of this popup when the response lists newly opened game modes.
                UIManager.Instance.Popup<ContentOpendInfoPopup>().Open(data.newOpendGameModes);
            }
        }

        private void SetContentsLock(Lobby data)
        {
            // Applies each config in turn; content types that SetContentsConfig does not match are
            // ignored.
            for (int i = 0; i < data.userContentAuthConfigs.Count; i++)
            {
                this.SetContentsConfig(data.userContentAuthConfigs[i], data.userContentAuthConfigs[i].contentType);
            }
        }

        private void SetContentsConfig(UserContentAuthConfig config, string contentName)
        {
            // Maps each content type to its button path under Buttons; any other type leaves the
            // buttons unchanged.
            switch (contentName)
            {
                case "GROWTH_LEAGUE":
                    this.SetLockState("Type3/GrowthLeagueBtn", config.opened);
                    break;
                case "RANKING":
                    this.SetLockState("Type3/RankingGameBtn", config.opened);
                    break;
                case "MINI_GAME":
                    this.SetLockState("Type3/MiniGameBtn", config.opened);
                    break;
                case "TEAM_FACILITY":
                    this.SetLockState("Type1/TeamFacilitiesBtn", config.opened);
                    break;
                case "TRADE":
                    this.SetLockState("Type2/TradeBtn", config.opened);
                    // Trade has a second gate: its Open marker shows while tradeOpen is false, and
                    // the button is dimmed to 0.3 unless both tradeOpen and the config are open.
                    this.Find("Buttons/Type2/TradeBtn/Open").SetActive(!this.data.tradeOpen);
                    this.Find<UISprite>("Buttons/Type2/TradeBtn").alpha = (!this.data.tradeOpen || !config.opened) ? 0.3f : 1.0f;
                    break;
            }
        }

        private void SetLockState(string btnName, bool opened)
        {
            // The lock icon shows only when the content is closed and tradeOpen is true, so with
            // tradeOpen false no lock icon appears. Any closed button is dimmed to alpha 0.3.
            this.Find("Buttons/" + btnName + "/Lock").SetActive(!opened && this.data.tradeOpen);
            this.Find<UISprite>("Buttons/" + btnName).alpha = !opened ? 0.3f : 1.0f;
        }

        private bool IsContentsOpened(string contentName)
        {
            // A missing config gives false, and the click handlers then search the list again and,
            // finding none, navigate anyway.
            var temp = this.data.userContentAuthConfigs.Find(p => p.contentType == contentName);

            if (temp == null)
            {
                return false;
            }

            return temp.opened;
            
        }

        private void SetBanner()
        {
            if (this.items.Count > 0)
            {
                return;
            }

            Item temp = new Item();
            ItemResourceInfo temp2 = new ItemResourceInfo();
            temp2.itemNameJp = "Tester";
            temp.resourceInfo = temp2;
            this.items.Add(temp);

            temp = new Item();
            temp2 = new ItemResourceInfo();
            temp2.itemNameJp = "Tester2";
            temp.resourceInfo = temp2;
            this.items.Add(temp);

            temp = new Item();
            temp2 = new ItemResourceInfo();
            temp2.itemNameJp = "Tester3";
            temp.resourceInfo = temp2;
            this.items.Add(temp);

            temp = new Item();
            temp2 = new ItemResourceInfo();
            temp2.itemNameJp = "Tester4";
            temp.resourceInfo = temp2;
            this.items.Add(temp);

        }

        private void Update()
        {
            if (this.isMove)
            {
                if (this.bannerList != null)
                {
                    if (this.bannerList.Count > 1)
                    {
                        // Example: with duration 1 at 60 fps, each frame adds about 0.0167, so a
                        // step takes about 60 frames.
                        this.duTime = this.duTime + Time.deltaTime / this.duration;
                        // The clip offset moves forward while the panel moves back by the same
                        // amount, which scrolls the content inside a fixed window. Mathf.Lerp
                        // clamps t, so the final frame lands exactly on originOffsetX + 588 even
                        // when duTime overshoots 1.
                        this.Find<UIPanel>("BannerList/Scroll").clipOffset = new Vector2(Mathf.Lerp(this.originOffsetX, this.originOffsetX + (this.itemSize + this.itemSpace), this.duTime), 0f);
                        this.Find<Transform>("BannerList/Scroll").localPosition = new Vector3(-Mathf.Lerp(this.originOffsetX, this.originOffsetX + (this.itemSize + this.itemSpace), this.duTime), 0.0f, 0.0f);

                        if (duTime > 1.0f)
                        {
                            if (this.bannerList.Count == 2)
                            {
                                GameObject temp = null;

                                temp = this.Find<UICenterOnChild>("LobbyUI/BannerList/Scroll/Wrap").centeredObject;

                                this.Find<UICenterOnChild>("LobbyUI/BannerList/Scroll/Wrap").Recenter();
                                temp.transform.localPosition = new Vector3((this.Find<UICenterOnChild>("LobbyUI/BannerList/Scroll/Wrap").centeredObject.transform.localPosition.x + (itemSize + itemSpace)), 0.0f, 0.0f);
                            }

                            // BannerSleep clears isMove before its first yield, so this
                            // end-of-step branch runs only once per step.
                            this.StartCoroutine("BannerSleep");
                            this.StartCoroutine("BannerSleep");
                        }
                    }
                }
               
            }
        }

        /// <summary>
        /// Started by name so that StopAllCoroutines in InitPopup and OnDragStarted can cancel it.
        /// StopMoveBanner runs synchronously when the coroutine starts, so motion stops at once.
        /// </summary>
        private IEnumerator BannerSleep()
        {
            this.StopMoveBanner();
           
            yield return new WaitForSeconds(3.0f);

            this.MoveBanner();
        }

        private void MoveBanner()
        {
            // Each step starts from the current offset, so after a manual drag the next step
            // continues from wherever the user left the list.
            this.originOffsetX = this.Find<UIPanel>("BannerList/Scroll").clipOffset.x;
            this.duTime = 0.0f;
            this.isMove = true;

            // Col is active only during a step and hidden between steps.
            this.Find("BannerList/Col").SetActive(true);
        }

        private void StopMoveBanner()
        {
            this.isMove = false;

            this.Find("BannerList/Col").SetActive(false);
        }

        private void OnDragStarted()
        {
            this.isMove = false;
            // The cycle restarts only through OnMoveFinished, once the scroll view reports it has
            // stopped moving.
            this.StopAllCoroutines();
        }

        private void OnMoveFinished()
        {
            this.StartCoroutine("BannerSleep");
        }

        private void SetItemList(List<EventBanner> bannerList)
        {
            if (this.itemPool == null)
            {
                // Guards against a null pool before GetItemObj indexes it.
                this.itemPool = new List<GameObject>();
            }

            // Items are placed from x = 0, so the panel is first reset to the origin.
            this.ResetScrollPosition();
            // Hiding every pooled object first keeps surplus slots hidden: a pool of four refilled
            // with three banners leaves the fourth inactive.
            this.HideAllBanner();

            for (int i = 0; i < bannerList.Count; i++)
            {
                GameObject temp = this.GetItemObj(i);
                temp.transform.localPosition = new Vector3(0.0f + ((itemSize + itemSpace) * i), 0.0f, 0.0f);
                temp.SetActive(true);
                // The name holds the list index as four digits, for example 0003, and
                // OnClickBanner parses it back to find the banner.
                temp.name = i.ToString("0000");
                this.RenderBanner(temp, bannerList[i]);
            }
        }

        private void RenderBanner(GameObject obj, EventBanner banner)
        {
            obj.Find<UITexture>("Texture").Load(banner.imageUrl);

            if (banner.userContentAuthConfig != null)
            {
                // The lock overlay shows only when the banner has a config that is closed; banners
                // without a config never show it.
                obj.Find("Lock").SetActive(!banner.userContentAuthConfig.opened);
            }
            else
            {
                obj.Find("Lock").SetActive(false);
            }

        }

        public void OnClickBanner(GameObject sender)
        {
            // Relies on the name set in SetItemList; in a doubled two-banner list, indices 2 and 3
            // resolve to the same banners as 0 and 1.
            int index = Convert.ToInt32(sender.name);

            if (this.bannerList[index].linkType == LinkType.IN_LINK)
            {
                Debug.Log("InLink");

                // A banner without a config is unrestricted: navigate to linkCode and close.
                if (this.bannerList[index].userContentAuthConfig == null)
                {
                    HRBallUIManager.Instance.MoveLinkTarget(this.bannerList[index].linkCode);
                    this.Close();
                    return;
                }

                // Access is judged from the user's config list in the response, looked up by the
                // banner's content type, not from the banner's own opened flag. If the content is
                // closed, the check popup opens, and this popup closes only when that one reports
                // OK.
                if (!this.IsContentsOpened(this.bannerList[index].userContentAuthConfig.contentType))
                {
                    PopupState temp = UIManager.Instance.Popup<ContentOpenCheckPopup>().Open(this.bannerList[index].userContentAuthConfig, this.data.userContentAuthConfigs);
                    temp.OnOK = delegate (PopupState p)
                    {
                        this.Close();
                    };
                }
                else
                {
                    HRBallUIManager.Instance.MoveLinkTarget(this.bannerList[index].linkCode);
                    this.Close();
                }
            }
            else if (this.bannerList[index].linkType == LinkType.OUT_LINK)
            {
                // Out links open a web view and leave this popup open.
                ToyManager.Instance.ShowWebView(string.Empty, this.bannerList[index].linkUrl);
                Debug.Log("OutLink");
            }
        }

        private void ResetScrollPosition()
        {
            // Clearing both together keeps the offset and the position consistent, with slot 0 in
            // view.
            this.Find<UIPanel>("BannerList/Scroll").clipOffset = Vector2.zero;
            this.Find<Transform>("BannerList/Scroll").localPosition = Vector3.zero;
        }

        private GameObject GetItemObj(int index)
        {
            if (this.itemPool == null)
            {
                this.itemPool = new List<GameObject>();
            }

            // SetItemList asks for indices in order 0, 1, 2 and so on, so a pool holding n objects
            // is only ever short by index n, and adding one object per call is enough.
            if (this.itemPool.Count < index +1)
            {
                GameObject newObj = NGUITools.AddChild(this.Find("BannerList/Scroll/Wrap"), this.prefab);
                this.itemPool.Add(newObj);
                return this.itemPool[index];
            }
            else
            {
                return this.itemPool[index];
            }
        }

        private void HideAllBanner()
        {
            foreach (var obj in this.itemPool)
            {
                obj.SetActive(false);
            }
        }

        public void OnClickTeamInfoBtn()
        {
            // In the Lobby scene with the lobby view active, the lobby's own handler is used;
            // otherwise the team info popup opens directly. This popup closes in both cases.
            if (SceneManager.GetActiveScene().name == "Lobby")
            {
                if (UIManager.Instance.View<LobbyView>().isActiveAndEnabled)
                {
                    (UIManager.Instance.CurrentView as LobbyView).OnClickMyTeamInfoPopup();
                }
                else
                {
                    TeamInfoPopup.Open();
                }
            }
            else
            {
                TeamInfoPopup.Open();
            }
            this.Close();
        }

        public void OnClickOrderBtn()
        {
            // This popup closes before the lineup is shown.
            this.Close();
            LineupView.ShowLineup();
        }

        public void OnClickTeamFacilitiesBtn()
        {
            // This is the gate shared by the locked buttons. Opened content goes straight in.
            // Closed content with a matching config opens the check popup instead. A null config
            // list or no matching config also goes straight in.
            if (!this.IsContentsOpened("TEAM_FACILITY"))
            {
                if (this.data.userContentAuthConfigs == null)
                {
                    TeamFacilitiesMyView.ShowMyView();
                    this.Close();
                    return;
                }

                var temp = this.data.userContentAuthConfigs.Find(p => p.contentType == "TEAM_FACILITY");

                if (temp != null)
                {
                    PopupState popState = UIManager.Instance.Popup<ContentOpenCheckPopup>().Open(this.data.userContentAuthConfigs.Find(p => p.contentType == "TEAM_FACILITY"), this.data.userContentAuthConfigs);
                    popState.OnOK = delegate (PopupState p)
                    {
                        this.Close();
                    };
                }
                else
                {
                    TeamFacilitiesMyView.ShowMyView();
                    this.Close();
                }
            }
            else
            {
                TeamFacilitiesMyView.ShowMyView();
                this.Close();
            }
        }

        public void OnClickPlayerAlbumBtn()
        {
        }

        public void OnClickSkillAlbumBtn()
        {
            SkillAlbumPopup.Open();
            this.Close();
        }

        public void OnClickInventoryBtn()
        {
            UIManager.Instance.View<InventoryView>().Show(InventoryView.InventoryTabs.PlayerList);
            this.Close();
        }

        public void OnClickLimitBreakBtn()
        {
            UIManager.Instance.View<InventoryView>().Show(InventoryView.InventoryTabs.LimitBreak);
            this.Close();
        }

        public void OnClickSkillBtn()
        {
            UIManager.Instance.View<InventoryView>().Show(InventoryView.InventoryTabs.Skill);
            this.Close();
        }

        public void OnClickTradeBtn()
        {
            // Trade first needs tradeOpen; without it, TradeOpenPopup opens and this popup stays
            // open.
            if (this.data.tradeOpen)
            {
                if (this.IsContentsOpened("TRADE"))
                {
                    UIManager.Instance.View<TradeView>().Show();
                    this.Close();
                }
                else
                {
                    if (this.data.userContentAuthConfigs == null)
                    {
                        UIManager.Instance.View<TradeView>().Show();
                        this.Close();
                        return;
                    }

                    var temp = this.data.userContentAuthConfigs.Find(p => p.contentType == "TRADE");

                    if (temp != null)
                    {
                        PopupState popState = UIManager.Instance.Popup<ContentOpenCheckPopup>().Open(this.data.userContentAuthConfigs.Find(p => p.contentType == "TRADE"), this.data.userContentAuthConfigs);
                        popState.OnOK = delegate (PopupState p)
                        {
                            this.Close();
                        };
                    }
                    else
                    {
                        UIManager.Instance.View<TradeView>().Show();
                        this.Close();
                    }
                }
            }
            else
            {
                UIManager.Instance.Popup<TradeOpenPopup>().Open();
                
            }
        }

        public void OnClickSingleLeagueBtn()
        {
            UIManager.Instance.View<SingleLeagueView>().Show();
            this.Close();
        }

        public void OnClickGrowthLeagueBtn()
        {
            // The growthLeaguePlayer flag takes precedence over the access check:
            // ApiCallPass.PostGrowthLeagueReturnPlayer is called and this popup is not closed.
            if (this.data.growthLeaguePlayer)
            {
                ApiCallPass.PostGrowthLeagueReturnPlayer();
            }
            else if (!this.IsContentsOpened("GROWTH_LEAGUE"))
            {
                if (this.data.userContentAuthConfigs == null)
                {
                    UIManager.Instance.View<GrowthLeagueView>().Show();
                    this.Close();
                    return;
                }

                var temp = this.data.userContentAuthConfigs.Find(p => p.contentType == "GROWTH_LEAGUE");

                if (temp != null)
                {
                    PopupState popState = UIManager.Instance.Popup<ContentOpenCheckPopup>().Open(this.data.userContentAuthConfigs.Find(p => p.contentType == "GROWTH_LEAGUE"), this.data.userContentAuthConfigs);
                    popState.OnOK = delegate (PopupState p)
                    {
                        this.Close();
                    };
                }
                else
                {
                    UIManager.Instance.View<GrowthLeagueView>().Show();
                    this.Close();
                }
            }
            else
            {
                UIManager.Instance.View<GrowthLeagueView>().Show();
                this.Close();
            }
        }

        public void OnClickMiniGameBtn()
        {
            // Compact form of the gate: only closed content with a matching config returns early
            // after opening the check popup; every other path falls through to close and show the
            // mini game lobby.
            if (!this.IsContentsOpened("MINI_GAME"))
            {
                if (this.data.userContentAuthConfigs != null)
                {
                    var temp = this.data.userContentAuthConfigs.Find(p => p.contentType == "MINI_GAME");
                    if (temp != null)
                    {
                        PopupState popState = UIManager.Instance.Popup<ContentOpenCheckPopup>().Open(this.data.userContentAuthConfigs.Find(p => p.contentType == "MINI_GAME"), this.data.userContentAuthConfigs);
                        popState.OnOK = delegate (PopupState p)
                        {
                            this.Close();
                        };
                        return;
                    }
                }
            }

            this.Close();

            MiniGameLobbyView.ShowLobby();
        }

        public void OnClickRankingBtn()
        {
            // Same gate as the team facilities button, with RankingView as the target.
            if (!this.IsContentsOpened("RANKING"))
            {
                if (this.data.userContentAuthConfigs == null)
                {
                    UIManager.Instance.View<RankingView>().Show(false);
                    this.Close();
                    return;
                }

                var temp = this.data.userContentAuthConfigs.Find(p => p.contentType == "RANKING");

                if (temp != null)
                {
                    PopupState popState = UIManager.Instance.Popup<ContentOpenCheckPopup>().Open(this.data.userContentAuthConfigs.Find(p => p.contentType == "RANKING"), this.data.userContentAuthConfigs);
                    popState.OnOK = delegate (PopupState p)
                    {
                        this.Close();
                    };
                }
                else
                {
                    UIManager.Instance.View<RankingView>().Show(false);
                    this.Close();
                }
            }
            else
            {
                UIManager.Instance.View<RankingView>().Show(false);
                this.Close();
            }
        }

        public void OnClickFriendBtn()
        {
            UIManager.Instance.View<FriendView>().Show();
            this.Close();
        }

        public void OnClickClanBtn()
        {
            // The clan view needs server data, so the request runs as a coroutine, and this popup
            // closes only after it finishes.
            this.StartCoroutine("GetClanHome");
        }

        public void OnClickMissionBtn()
        {
            // Unlike the team info button, neither branch closes this popup.
            if (SceneManager.GetActiveScene().name == "Lobby")
            {
                if (UIManager.Instance.View<LobbyView>().isActiveAndEnabled)
                {
                    (UIManager.Instance.CurrentView as LobbyView).OnClickMissionBtn();
                }
                else
                {
                    MissionPopup.Open();
                }
            }
            else
            {
                MissionPopup.Open();
            }
        }

        public void OnClickNoticeBtn()
        {
            ToyManager.Instance.ShowNotice();
        }

        public void OnClickAchievementBtn()
        {
            ToyManager.Instance.ShowCustomerCenter();
        }

        public void OnClickCustomerCenterBtn()
        {
            ToyManager.Instance.ShowCustomerCenter();
        }

        public void OnClickItemShopBtn()
        {
            UIManager.Instance.View<ItemShopView>().Show();
            this.Close();
        }

        public void OnClickGiftBoxBtn()
        {
            // Same lobby check as the mission button; this popup also stays open.
            if (SceneManager.GetActiveScene().name == "Lobby")
            {
                if (UIManager.Instance.View<LobbyView>().isActiveAndEnabled)
                {
                    (UIManager.Instance.CurrentView as LobbyView).OnClickGiftBtn();
                }
                else
                {
                    PresentPopup.Open();
                }
            }
            else
            {
                PresentPopup.Open();
            }
        }

        public void OnClickSettingBtn()
        {
            // Hands this popup to SettingPopup and leaves it open.
            UIManager.Instance.Popup<SettingPopup>().Open(this);
        }

        public void ClosePopup()
        {
            this.Close();
        }

        private InventoryViewParam SetInventoryParam(SubSkillBookData data, InventoryView.InventoryTabs tab)
        {
            InventoryViewParam param = new InventoryViewParam();
            param.data = data;
            param.Tabs = tab;

            return param;
        }

        private IEnumerator GetClanHome()
        {
            // Loading stays on for the length of the request; the finally block clears it again if
            // an exception leaves the block.
            this.Loading = true;

            try
            {
                using (var api = HttpApi.GetClanHome())
                {
                    // Suspends the coroutine until the request completes; the using block disposes
                    // the request afterwards.
                    yield return api;

                    Clan data = null;

                    // data stays null when the call fails (the error is shown), and the clan view then gets
                    // null.
                    if (api.IsError) HRBallUIManager.HandleHttpError(api);
                    else data = api.GetResult<Clan>();

                    this.Loading = false;

                    UIManager.Instance.View<ClanView>().Show(data);
                    // Closes only after the clan view has been shown, whether or not the request
                    // failed.
                    this.Close();
                }
            }
            finally
            {
                this.Loading = false;
            }
        }
    }
}
