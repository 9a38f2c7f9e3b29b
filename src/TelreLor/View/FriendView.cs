/*
 * Drives a friends screen with three tabs: a friend list, a Friending tab with recommendations and
 * player search, and incoming and outgoing requests, all loaded through HttpApi. Show chains two
 * requests, first the friend data and then the request list split by relation, before ShowFriend
 * plays the background music and calls ShowLayer, so frienddata, requestFriendsList and
 * requestedFriendsList are filled before OnShow and ReFresh read them. OnFirstShow wires buttons,
 * per-item create and draw callbacks and long-press listeners. Later actions change the shared
 * lists in memory, rebind them to DataHolder panels and call ReFresh to update counters and
 * badges. Search paging, removals, revocations and player detail lookups run as coroutines that
 * set Loading while they work.
 */
namespace TelreLor.View
{
    using Valvador;
    using Valvador.Data;
    using Valvador.Http;
    using Valvador.NGUI;
    using Valvador.UI;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;
    using TelreLor;
    using TelreLor.View;
    using HRBall.Components;
    using HRBall.DataModel;
    using HRBall.Layer;
    using HRBall.Popup;
    using HRBall.View;

    /// <summary>
    /// Keeps the screen's state between HTTP responses; handlers replace or mutate the list fields
    /// and then reassign the matching DataHolder.Data so the panels draw the new contents.
    /// </summary>
    public class FriendView : UIView
    {
        /// <summary>
        /// Root child under which SetupTabs finds one button per Tabs value, e.g.
        /// "TabButtons/Request" for Tabs.Request.
        /// </summary>
        private const string TabButtonsName = "TabButtons";
        /// <summary>
        /// Latest search response; its friends count and friendSearchListSize decide whether a
        /// finished drag loads another page.
        /// </summary>
        private SearchFriend searchFriend;
        /// <summary>
        /// Latest friend-list response; its friends, recommend and revokedFriends lists are read by
        /// this view and replaced on each friend-list fetch.
        /// </summary>
        private FriendData frienddata;
        private FriendButtons friendButtons;
        /// <summary>
        /// Entries with relation REQUEST from the request endpoint, plus players this view marks
        /// REQUEST after accepting a search or recommendation popup.
        /// </summary>
        private List<Friend> requestFriendsList;
        /// <summary>
        /// Entries with relation REQUESTED; the Request tab's default sub-list and the only
        /// relation whose popup binds both accept and reject.
        /// </summary>
        private List<Friend> requestedFriendsList;
        /// <summary>
        /// Search results gathered across pages; page 0 replaces it and later pages append to it.
        /// </summary>
        private List<Friend> searchfriendlist;
        /// <summary>
        /// Search text captured when the search button is pressed and reused unchanged for every
        /// later page of the same search.
        /// </summary>
        private string searchValue;
        /// <summary>
        /// Zero-based page number sent with each search request; reset to 0 by every new search and
        /// by ShowFriend.
        /// </summary>
        private int pageIndex;
        /// <summary>
        /// TEAM_NAME or ID, picked from whichever search box is visible when the search button is
        /// pressed.
        /// </summary>
        private SearchOption searchOption;

        /// <summary>
        /// Shortest search text sent to the server: "a" is rejected with a popup, "ab" is searched.
        /// </summary>
        private int minSearchLength = 2;

        /// <summary>
        /// Entry point. Each step runs inside the previous response callback: friend data, then
        /// ShowRequest fetches requests, then ShowFriend shows the layer, so the layer appears only
        /// after both responses have arrived.
        /// </summary>
        public void Show()
        {
            UIManager.Instance.WaitForResponse<FriendData>(HttpApi.GetFriendList(), (FriendData res) => {
                this.frienddata = res;
                this.ShowRequest();
            });
        }

        private void ShowRequest()
        {
            UIManager.Instance.WaitForResponse<List<Friend>>(HttpApi.GetRequestFriend(), delegate (List<Friend> res) {
                // One response feeds both lists; entries with any other relation are not kept.
                this.requestFriendsList = res.FindAll(p => p.relation == FriendRelation.REQUEST);
                this.requestedFriendsList = res.FindAll(p => p.relation == FriendRelation.REQUESTED);
                this.ShowFriend();
            });
        }

        private void ShowFriend()
        {
            SingletonMonoBehaviour<SoundManager>.Instance.PlayBgm(this.BgmKey);
            // Resets search paging before the layer shows.
            this.pageIndex = 0;
            this.ShowLayer();
        }

        /// <summary>
        /// Registers handlers and panel callbacks. Several buttons get two onClick delegates, one
        /// for the action and one for the shared click sound; EventDelegate.Add appends, so both
        /// run on each click.
        /// </summary>
        protected override void OnFirstShow()
        {
            EventDelegate.Add(this.Find<UIButton>("TabButtons/FriendList").onClick, (EventDelegate.Callback) (() => SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("COMMON_BTN_03")));
            EventDelegate.Add(this.Find<UIButton>("TabButtons/Friending").onClick, (EventDelegate.Callback) (() => SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("COMMON_BTN_03")));
            EventDelegate.Add(this.Find<UIButton>("TabButtons/Request").onClick, (EventDelegate.Callback) (() => SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("COMMON_BTN_03")));
            // Each search-mode button passes itself as the selected button and the other as the
            // deselected one; that order decides which search box is visible and so which
            // SearchOption OnClickSearchBtn picks.
            EventDelegate.Add(this.Find<UIButton>("Friending/Search/TeamBtn").onClick, new EventDelegate.Callback(() => this.OnClickSearchTab(this.Find<UIButton>("Friending/Search/TeamBtn"), this.Find<UIButton>("Friending/Search/IdBtn"))));
            EventDelegate.Add(this.Find<UIButton>("Friending/Search/IdBtn").onClick, new EventDelegate.Callback(() => this.OnClickSearchTab(this.Find<UIButton>("Friending/Search/IdBtn"), this.Find<UIButton>("Friending/Search/TeamBtn"))));
            EventDelegate.Add(this.Find<UIButton>("Friending/Search/TeamBtn").onClick, (EventDelegate.Callback) (() => SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("COMMON_BTN_03")));
            EventDelegate.Add(this.Find<UIButton>("Friending/Search/IdBtn").onClick, (EventDelegate.Callback) (() => SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("COMMON_BTN_03")));
            EventDelegate.Add(this.Find<UIButton>("Friending/Search/SearchBtn").onClick, new EventDelegate.Callback(this.OnClickSearchBtn));
            EventDelegate.Add(this.Find<UIButton>("Friending/SearchResult/CancelBtn").onClick, new EventDelegate.Callback(this.OnClickSearchCancelBtn));
            EventDelegate.Add(this.Find<UIButton>("Request/RequestedBtn").onClick, new EventDelegate.Callback(this.OnClickRequestedFriend));
            EventDelegate.Add(this.Find<UIButton>("Request/RequestBtn").onClick, new EventDelegate.Callback(this.OnClickRequestFriend));
            EventDelegate.Add(this.Find<UIButton>("Request/RequestedBtn").onClick, (EventDelegate.Callback) (() => SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("COMMON_BTN_03")));
            EventDelegate.Add(this.Find<UIButton>("Request/RequestBtn").onClick, (EventDelegate.Callback) (() => SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("COMMON_BTN_03")));

            // The Request list reuses the friend list's create and draw callbacks, so request
            // entries get the same item buttons and the On or Off layout that DrawFriendList picks
            // by relation.
            this.Find<DataScrollPanel>("FriendList/Scroll/Data").OnCreateItem = new DataPanel.CreateItemDelegate(this.OnCreateFriendList);
            this.Find<DataScrollPanel>("Friending/List/Scroll/Data").OnCreateItem = new DataPanel.CreateItemDelegate(this.OnCreateFriending);
            this.Find<DataScrollPanel>("Friending/SearchResult/List/SearchScroll/Data").OnCreateItem = new DataPanel.CreateItemDelegate(this.OnCreateSearchFriend);
            this.Find<DataScrollPanel>("Request/Scroll/Data").OnCreateItem = new DataPanel.CreateItemDelegate(this.OnCreateFriendList);

            // Long presses on items of all four lists lead to OnLongPressCard, which opens the
            // friend's main player detail.
            this.Find<DataScrollPanel>("FriendList/Scroll/Data").AddChildEventListener(new DataEvents { OnLongPress = source => this.OnLongPressCard(source) });
            this.Find<DataScrollPanel>("Friending/List/Scroll/Data").AddChildEventListener(new DataEvents { OnLongPress = source => this.OnLongPressCard(source) });
            this.Find<DataScrollPanel>("Friending/SearchResult/List/SearchScroll/Data").AddChildEventListener(new DataEvents { OnLongPress = source => this.OnLongPressCard(source) });
            this.Find<DataScrollPanel>("Request/Scroll/Data").AddChildEventListener(new DataEvents { OnLongPress = source => this.OnLongPressCard(source) });
            
            this.Find<DataScrollPanel>("FriendList/Scroll/Data").RenderItem = new DataPanel.RenderItemDelegate(this.DrawFriendList);
            this.Find<DataScrollPanel>("Friending/List/Scroll/Data").RenderItem = new DataPanel.RenderItemDelegate(this.DrawFriending);
            this.Find<DataScrollPanel>("Friending/SearchResult/List/SearchScroll/Data").RenderItem = new DataPanel.RenderItemDelegate(this.DrawSearchFriendList);
            this.Find<DataScrollPanel>("Request/Scroll/Data").RenderItem = new DataPanel.RenderItemDelegate(this.DrawFriendList);

            // Paging trigger: finishing a drag on the search results may request the next page.
            this.Find<UIScrollView>("Friending/SearchResult/List/SearchScroll").onDragFinished = new UIScrollView.OnDragNotification(this.OnDragSearchFriend);
            // Both search boxes filter typed characters through UnicodeUtils.ValidateInput.
            this.Find<UIInput>("Friending/Search/TeamBtn/Search/TextBox").onValidate = new UIInput.OnValidate(UnicodeUtils.ValidateInput);
            this.Find<UIInput>("Friending/Search/IdBtn/Search/TextBox").onValidate = new UIInput.OnValidate(UnicodeUtils.ValidateInput);

            // Tab buttons are wired last, with no extra action.
            this.SetupTabs(base.gameObject, null);
        }

        /// <summary>
        /// Reads frienddata and both request lists, which Show fills before the layer is shown.
        /// </summary>
        protected override void OnShow()
        {
            // Revoked friends from the latest friend-list response are reported in a popup before
            // the list is drawn; an empty list opens no popup.
            if (this.frienddata.revokedFriends.Count > 0)
            {
                UIManager.Instance.Popup<TFTrainingFailPopup>().Open(this.frienddata.revokedFriends);
            }

            this.Find<DataHolder>("FriendList/Scroll/Data").Data = this.frienddata.friends;
            // The empty placeholder shows for zero friends; DrawFriendList hides it again as soon
            // as any item is drawn.
            this.Find("FriendList/Empty").SetActive(this.frienddata.friends.Count <= 0);

            this.ReFresh();
            // Each showing starts on the friend list tab, with the team-name search box selected
            // on the Friending tab.
            LayerUtils.SelectTab<Tabs>(base.gameObject, Tabs.FriendList);
            this.OnClickSearchTab(this.Find<UIButton>("Friending/Search/TeamBtn"), this.Find<UIButton>("Friending/Search/IdBtn"));

        }

        /// <summary>
        /// Adds one click handler per Tabs value to the button named after that value under
        /// TabButtons, so Tabs.Friending is wired to "TabButtons/Friending"; renaming an enum value
        /// needs the same rename on the button.
        /// </summary>
        private void SetupTabs(GameObject go, Action<GameObject, Tabs> action = null)
        {
            foreach (Tabs tabs2 in Enum.GetValues(typeof(Tabs)))
            {
                // Copy of the loop value that the closure captures, so each button keeps its own
                // tab however foreach variables are scoped.
                Tabs curr = tabs2;
                EventDelegate.Add(UIUtils.Find<UIButton>(go, "{0}/{1}", new object[] { TabButtonsName, curr }).onClick, delegate
                {
                    this.SelectTab(go, curr);
                });
            }
        }

        /// <summary>
        /// Maps a tab click to its loader: FriendList refetches friends, Friending rebinds
        /// recommendations and resets search, Request refetches requests. FriendList and Request
        /// call LayerUtils.SelectTab inside the response callback, so those tabs switch only after
        /// the response arrives.
        /// </summary>
        private void SelectTab(GameObject go, Tabs selectedTab)
        {
            switch(selectedTab)
            {
                case Tabs.FriendList:
                    this.OnClickFrienList();
                    break;
                case Tabs.Friending:
                    this.OnClickSearchCancelBtn();
                    break;
                case Tabs.Request:
                    this.OnClickRequestList();
                    break;
            }
        }

        /// <summary>
        /// Updates counters and badges from the in-memory lists after they change. Example: 12
        /// friends gives "[00C8FF]12/30[-]", NGUI colour markup around the count.
        /// </summary>
        private void ReFresh()
        {
            this.Find<UILabel>("TabButtons/FriendLabel/Count").text = string.Format("[00C8FF]{0}/30[-]", frienddata.friends.Count);
            // The tab badge shows when either request list has entries, e.g. 0 sent and 2 received
            // still shows it; each sub-button badge follows its own list.
            this.Find("TabButtons/Request/Count").SetActive(this.requestFriendsList.Count + this.requestedFriendsList.Count > 0);
            this.Find("Request/RequestedBtn/Count").SetActive(this.requestedFriendsList.Count > 0);
            this.Find("Request/RequestBtn/Count").SetActive(this.requestFriendsList.Count > 0);
            this.Find<UILabel>("Request/RequestedBtn/Count/Label").text = this.requestedFriendsList.Count.ToString();
            this.Find<UILabel>("Request/RequestBtn/Count/Label").text = this.requestFriendsList.Count.ToString();
            // FriendButtons is looked up by type in the scene and cached; while none is found,
            // each ReFresh tries again and skips the badge.
            if (this.friendButtons == null)
            {
                this.friendButtons = UnityEngine.Object.FindObjectOfType<FriendButtons>();
            }
            if (this.friendButtons != null)
            {
                // The badge lights when at least one friend has trainingStatus FINISHED; Find
                // returns null when none does.
                this.friendButtons.DrawBadge(this.frienddata.friends.Find(p => p.trainingStatus == TrainingStatus.FINISHED) != null);
            }
        }

        /// <summary>
        /// Sets up a friend or request list item when the panel creates it. The PlayerRenderer
        /// comes from the item or, failing that, from its PlayerCardSlot card, and its own
        /// long-press action is turned off. Handlers capture the item and read its DataHolder
        /// Friend at click time, so they act on the friend the item shows when clicked.
        /// </summary>
        private void OnCreateFriendList(GameObject go)
        {
            PlayerRenderer component = go.GetComponent<PlayerRenderer>();
            if (component == null)
            {
                component = go.GetComponent<PlayerCardSlot>().Card;
            }
            component.LongPressAction = PlayerRenderer.LongPressActions.None;
            // A tap on the card opens OnClickFriendPopupBtn, which does nothing for FRIEND and
            // REQUEST entries.
            EventDelegate.Add(go.GetComponent<UIButton>().onClick, delegate
            {
                this.OnClickFriendPopupBtn(go);
            });
            // On-state buttons, shown for FRIEND entries: revoke, team info and facility visit.
            EventDelegate.Add(UIUtils.Find<UIButton>(go, "On/BreachBtn").onClick, delegate
            {
                this.OnClickBreachBtn(go);
            });
            EventDelegate.Add(UIUtils.Find<UIButton>(go, "On/TeamInfoBtn").onClick, delegate
            {
                this.OnClickTeamInfoBtn(go);
            });
            EventDelegate.Add(UIUtils.Find<UIButton>(go, "On/VisitBtn").onClick, delegate
            {
                this.OnClickVisitBtn(go);
            });
            // Off-state buttons; DrawFriendList shows them only for REQUEST entries.
            EventDelegate.Add(UIUtils.Find<UIButton>(go, "Off/TeamInfoBtn").onClick, delegate
            {
                this.OnClickTeamInfoBtn(go);
            });
            EventDelegate.Add(UIUtils.Find<UIButton>(go, "Off/RequestCancelBtn").onClick, delegate
            {
                this.OnClickFriendRequestCancel(go);
            });
        }

        /// <summary>
        /// Recommendation items get only the card tap, which for NONE entries opens the popup whose
        /// OK adds the player to requestFriendsList.
        /// </summary>
        private void OnCreateFriending(GameObject go)
        {
            PlayerRenderer component = go.GetComponent<PlayerRenderer>();
            if (component == null)
            {
                component = go.GetComponent<PlayerCardSlot>().Card;
            }
            component.LongPressAction = PlayerRenderer.LongPressActions.None;
            EventDelegate.Add(go.GetComponent<UIButton>().onClick, delegate
            {
                this.OnClickFriendPopupBtn(go);
            });
        }

        /// <summary>
        /// Search result items open a popup whose OK moves the result into requestFriendsList
        /// through OnClickSearchFriendRequest.
        /// </summary>
        private void OnCreateSearchFriend(GameObject go)
        {
            PlayerRenderer component = go.GetComponent<PlayerRenderer>();
            if (component == null)
            {
                component = go.GetComponent<PlayerCardSlot>().Card;
            }
            component.LongPressAction = PlayerRenderer.LongPressActions.None;
            EventDelegate.Add(go.GetComponent<UIButton>().onClick, delegate
            {
                this.OnClickSearchFriend(go);
            });
        }

        /// <summary>
        /// Draws one item of the friend list or of the Request tab: shared info fields first, then
        /// the On layout for FRIEND or the Off layout for every other relation.
        /// </summary>
        private void DrawFriendList(GameObject go, object value)
        {
            Friend friend = value as Friend;
            // Any drawn item means the friend list is not empty.
            this.Find("FriendList/Empty").SetActive(false);
            UIUtils.Find(go, "Info/Id").GetComponent<UILabel>().text = friend.teamName;
            // The level is concatenated before Format, so 5 gives "Lv.5"; text without braces
            // passes through Format unchanged.
            UIUtils.Find(go, "Info/Level").GetComponent<UILabel>().text = string.Format("Lv." + friend.teamLevel, new object[0]);
            // Team power with thousands separators, e.g. 1234567 becomes "1,234,567".
            UIUtils.Find(go, "Info/TP/Label").GetComponent<UILabel>().text = string.Format("{0:#,##0}", friend.teamPower);
            UIUtils.Find(go, "Info/Training/Label").GetComponent<UILabel>().text = string.Format("Lv." + friend.trainingCenterLevel, new object[0]);
            SpriteStyles.SmallTeamLogo(UIUtils.Find(go, "Info/Logo").GetComponent<UISprite>(), friend.preferedTeam);
            // The title frame is hidden first and shown again only for a non-null title with a
            // nonzero level, so an item whose friend has no title shows none.
            UIUtils.Find(go, "Info/Title").SetActive(false);
            if (friend.title != null)
            {
                UIUtils.Find(go, "Info/Title").SetActive(friend.title.level != 0);
                if (friend.title.level != 0)
                {
                    // The texture name zero-pads the level to two digits, e.g. level 3 loads
                    // "spacial_title_frame_03" from "common".
                    UIUtils.Find(go, "Info/Title").GetComponent<UITexture>().mainTexture = SingletonMonoBehaviour<Valvador.Resource.ResourceLoader>.Instance.LoadFrom<Texture>("common", string.Format("spacial_title_frame_{0:D2}", friend.title.level));
                    UIUtils.Find<UILabel>(go, "Info/Title/Header").text = friend.title.header;
                    UIUtils.Find<UILabel>(go, "Info/Title/Title").text = friend.title.title;
                }
            }
            if (friend.relation == FriendRelation.FRIEND)
            {
                UIUtils.Find(go, "On").SetActive(true);
                UIUtils.Find(go, "Off").SetActive(false);
                // The notice mark follows facilityAssistRequested.
                UIUtils.Find(go, "On/Notice").SetActive(friend.facilityAssistRequested);
                // Two stamp sprites at alpha 1 when lit and 0.2 when dimmed: STAMPED lights Stamp,
                // BE_STAMPED lights Stamped, BOTH lights both, NONE dims both; any other value
                // leaves the alphas as they were.
                switch (friend.stampStatus)
                {
                    case FriendStampStatus.NONE:
                        UIUtils.Find(go, "On/Stamp").GetComponent<UISprite>().alpha = 0.2f;
                        UIUtils.Find(go, "On/Stamped").GetComponent<UISprite>().alpha = 0.2f;
                        break;
                    case FriendStampStatus.STAMPED:
                        UIUtils.Find(go, "On/Stamp").GetComponent<UISprite>().alpha = 1f;
                        UIUtils.Find(go, "On/Stamped").GetComponent<UISprite>().alpha = 0.2f;
                        break;
                    case FriendStampStatus.BE_STAMPED:
                        UIUtils.Find(go, "On/Stamp").GetComponent<UISprite>().alpha = 0.2f;
                        UIUtils.Find(go, "On/Stamped").GetComponent<UISprite>().alpha = 1f;
                        break;
                    case FriendStampStatus.BOTH:
                        UIUtils.Find(go, "On/Stamp").GetComponent<UISprite>().alpha = 1f;
                        UIUtils.Find(go, "On/Stamped").GetComponent<UISprite>().alpha = 1f;
                        break;
                }
                // Walks every TrainingStatus value and activates only the On/TrainingStatus child
                // named after the friend's status, so each value needs a child of that name.
                foreach (TrainingStatus tstatus in Enum.GetValues(typeof(TrainingStatus)))
                {
                    UIUtils.Find(go, "On/TrainingStatus/{0}", new object[] { tstatus }).SetActive(friend.trainingStatus == tstatus);
                }
                this.SetLoginTime(UIUtils.Find<UILabel>(go, "On/Time"), friend.lastLoginDtm);
            }
            else
            {
                UIUtils.Find(go, "On").SetActive(false);
                UIUtils.Find(go, "Off").SetActive(true);
                // REQUEST entries get the team info and cancel buttons; REQUESTED entries get the
                // last login time instead.
                UIUtils.Find(go, "Off/TeamInfoBtn").SetActive(friend.relation == FriendRelation.REQUEST);
                UIUtils.Find(go, "Off/RequestCancelBtn").SetActive(friend.relation == FriendRelation.REQUEST);
                UIUtils.Find(go, "Off/Time").SetActive(friend.relation == FriendRelation.REQUESTED);
                if (friend.relation == FriendRelation.REQUESTED)
                {
                    this.SetLoginTime(UIUtils.Find<UILabel>(go, "Off/Time"), friend.lastLoginDtm);
                }
                UIUtils.Find<UILabel>(go, "Off/Label").text = (friend.relation != FriendRelation.FRIEND) ? Localization.Get("friend_common_standby") : Localization.Get("friend_common_requesting");
            }
        }

        /// <summary>
        /// Writes a relative last-login text against DateTime.UtcNow. Under one day gives text04;
        /// from one day gives text05 with whole days, e.g. 3 days 5 hours gives 3; at 30 days or
        /// more text03 is shown. The thresholds compare with UtcNow, so lastLoginDtm is treated as
        /// UTC.
        /// </summary>
        private void SetLoginTime(UILabel label, DateTime lastLoginDtm)
        {
            if (DateTime.UtcNow >= lastLoginDtm.AddDays(1.0))
            {
                // The day count is written first and then replaced when the 30-day threshold is
                // also passed.
                label.text = string.Format(Localization.Get("friend_list_text05"), (DateTime.UtcNow - lastLoginDtm).Days);
                if (DateTime.UtcNow >= lastLoginDtm.AddDays(30.0))
                {
                    label.text = Localization.Get("friend_list_text03");
                }
            }
            else
            {
                label.text = Localization.Get("friend_list_text04");
            }
        }

        /// <summary>
        /// Draws a Friending list item. The info block matches DrawFriendList; the time label
        /// depends on the relation.
        /// </summary>
        private void DrawFriending(GameObject go, object value)
        {
            Friend friend = value as Friend;
            UIUtils.Find(go, "Info/Id").GetComponent<UILabel>().text = friend.teamName;
            UIUtils.Find(go, "Info/Level").GetComponent<UILabel>().text = string.Format("Lv." + friend.teamLevel, new object[0]);
            UIUtils.Find(go, "Info/TP/Label").GetComponent<UILabel>().text = string.Format("{0:#,##0}", friend.teamPower);
            UIUtils.Find(go, "Info/Training/Label").GetComponent<UILabel>().text = string.Format("Lv." + friend.trainingCenterLevel, new object[0]);
            SpriteStyles.SmallTeamLogo(UIUtils.Find(go, "Info/Logo").GetComponent<UISprite>(), friend.preferedTeam);
            UIUtils.Find(go, "Info/Title").SetActive(false);
            if (friend.title != null)
            {
                UIUtils.Find(go, "Info/Title").SetActive(friend.title.level != 0);
                if (friend.title.level != 0)
                {
                    UIUtils.Find(go, "Info/Title").GetComponent<UITexture>().mainTexture = SingletonMonoBehaviour<Valvador.Resource.ResourceLoader>.Instance.LoadFrom<Texture>("common", string.Format("spacial_title_frame_{0:D2}", friend.title.level));
                    UIUtils.Find<UILabel>(go, "Info/Title/Header").text = friend.title.header;
                    UIUtils.Find<UILabel>(go, "Info/Title/Title").text = friend.title.title;
                }
            }
            // The emblem marks players with no relation yet.
            UIUtils.Find(go, "Emblem").SetActive(friend.relation == FriendRelation.NONE);
            if (friend.relation == FriendRelation.NONE)
            {
                // Same thresholds and texts as SetLoginTime, written inline for the Info/Time
                // label.
                if (DateTime.UtcNow >= friend.lastLoginDtm.AddDays(1.0))
                {
                    UIUtils.Find<UILabel>(go, "Info/Time").text = string.Format(Localization.Get("friend_list_text05"), (DateTime.UtcNow - friend.lastLoginDtm).Days);
                    if (DateTime.UtcNow >= friend.lastLoginDtm.AddDays(30.0))
                    {
                        UIUtils.Find<UILabel>(go, "Info/Time").text = Localization.Get("friend_list_text03");
                    }
                }
                else
                {
                    UIUtils.Find<UILabel>(go, "Info/Time").text = Localization.Get("friend_list_text04");
                }
                // The child label is hidden for NONE; other relations leave its active state
                // unchanged.
                UIUtils.Find(go, "Info/Time/Label").SetActive(false);
            }
            else
            {
                // relationRequestedDtm is read as milliseconds after 1970-01-01, then moved nine
                // hours forward before formatting, e.g. 0 gives "1970/01/01 09:00". The DateTime
                // has Unspecified kind, so formatting does no local time conversion.
                DateTime time = new DateTime(1970, 1, 1);
                DateTime time2 = time.AddMilliseconds((double)friend.relationRequestedDtm).AddHours(9.0);
                UIUtils.Find(go, "Info/Time").GetComponent<UILabel>().text = string.Format("{0:yyyy/MM/dd HH:mm}", time2);
            }
        }

        /// <summary>
        /// Draws one search result. Title visibility is computed once into hasTitle, and team power
        /// uses ToString, so 1234567 shows as "1234567" without separators. The time label appears
        /// only for REQUESTED results, with the same millisecond-plus-nine-hours conversion as
        /// DrawFriending.
        /// </summary>
        private void DrawSearchFriendList(GameObject go, object value)
        {
            Friend friend = value as Friend;
            UIUtils.Find(go, "Info/Id").GetComponent<UILabel>().text = friend.teamName;
            UIUtils.Find(go, "Info/Level").GetComponent<UILabel>().text = string.Format("Lv." + friend.teamLevel, new object[0]);
            UIUtils.Find(go, "Info/TP/Label").GetComponent<UILabel>().text = friend.teamPower.ToString();
            UIUtils.Find(go, "Info/Training/Label").GetComponent<UILabel>().text = string.Format("Lv." + friend.trainingCenterLevel, new object[0]);
            SpriteStyles.SmallTeamLogo(UIUtils.Find(go, "Info/Logo").GetComponent<UISprite>(), friend.preferedTeam);
            bool hasTitle = friend.title != null && friend.title.level != 0;
            UIUtils.Find(go, "Info/Title").SetActive(hasTitle);
            if (hasTitle)
            {
                UIUtils.Find(go, "Info/Title").GetComponent<UITexture>().mainTexture = SingletonMonoBehaviour<Valvador.Resource.ResourceLoader>.Instance.LoadFrom<Texture>("common", string.Format("spacial_title_frame_{0:D2}", friend.title.level));
                UIUtils.Find<UILabel>(go, "Info/Title/Header").text = friend.title.header;
                UIUtils.Find<UILabel>(go, "Info/Title/Title").text = friend.title.title;
            }
            if (friend.relation == FriendRelation.REQUESTED)
            {
                UIUtils.Find(go, "Info/Time").SetActive(true);
                DateTime time = new DateTime(1970, 1, 1);
                DateTime time2 = time.AddMilliseconds((double)friend.relationRequestedDtm).AddHours(9.0);
                UIUtils.Find(go, "Info/Time").GetComponent<UILabel>().text = string.Format("{0:yyyy/MM/dd HH:mm}", time2);
            }
            else
            {
                UIUtils.Find(go, "Info/Time").SetActive(false);
            }
        }

        /// <summary>
        /// Friend list tab: refetches friend data, replacing frienddata including recommend and
        /// revokedFriends, then rebinds the list, refreshes and switches the tab in the response
        /// callback. The revoked-friends popup is shown only by OnShow.
        /// </summary>
        private void OnClickFrienList()
        {
            UIManager.Instance.WaitForResponse<FriendData>(HttpApi.GetFriendList(), delegate(FriendData res){
                this.frienddata = res;
                this.Find<DataHolder>("FriendList/Scroll/Data").Data = res.friends;
                this.Find("FriendList/Empty").SetActive(res.friends.Count <= 0);
                this.ReFresh();
                LayerUtils.SelectTab<Tabs>(base.gameObject, Tabs.FriendList);
            });
        }

        /// <summary>
        /// Request tab: refetches and re-splits both request lists, refreshes counters, switches
        /// the tab, then opens the REQUESTED sub-list as the default.
        /// </summary>
        private void OnClickRequestList()
        {
            UIManager.Instance.WaitForResponse<List<Friend>>(HttpApi.GetRequestFriend(), delegate(List<Friend> res){
                this.requestFriendsList = res.FindAll(p => p.relation == FriendRelation.REQUEST);
                this.requestedFriendsList = res.FindAll(p => p.relation == FriendRelation.REQUESTED);
                this.ReFresh();
                LayerUtils.SelectTab<Tabs>(base.gameObject, Tabs.Request);
                this.OnClickRequestedFriend();
            });
        }

        /// <summary>
        /// REQUEST sub-list: styles the sub-buttons and binds requestFriendsList; both sub-lists
        /// set the same empty-text key.
        /// </summary>
        private void OnClickRequestFriend()
        {
            this.OnClickRequestTab(this.Find<UIButton>("Request/RequestBtn"), this.Find<UIButton>("Request/RequestedBtn"));
            this.Find<DataHolder>("Request/Scroll/Data").Data = this.requestFriendsList;
            this.Find("Request/Empty").SetActive(this.requestFriendsList.Count <= 0);
            this.Find<UILabel>("Request/Empty").text = Localization.Get("friend_list_text08");
        }

        /// <summary>
        /// REQUESTED sub-list; OnClickRequestList opens it by default.
        /// </summary>
        private void OnClickRequestedFriend()
        {
            this.OnClickRequestTab(this.Find<UIButton>("Request/RequestedBtn"), this.Find<UIButton>("Request/RequestBtn"));
            this.Find<DataHolder>("Request/Scroll/Data").Data = this.requestedFriendsList;
            this.Find("Request/Empty").SetActive(this.requestedFriendsList.Count <= 0);
            this.Find<UILabel>("Request/Empty").text = Localization.Get("friend_list_text08");
        }

        /// <summary>
        /// Revoke flow: the popup is opened with true, and FriendRevoke starts from its OnCancel
        /// callback with the friend read when the button was pressed.
        /// </summary>
        private void OnClickBreachBtn(GameObject go)
        {
            Friend finfo = go.GetComponent<DataHolder>().Data as Friend;
            PopupState state = UIManager.Instance.Popup<FriendMessagePopup>().Open(true);
            state.OnCancel = p =>
            {
                StartCoroutine(this.FriendRevoke(finfo.friendId));
            };
        }

        /// <summary>
        /// Request cancel flow: the same popup opened with false, and OnCancel starts
        /// FriendRequestCancel.
        /// </summary>
        private void OnClickFriendRequestCancel(GameObject go)
        {
            Friend finfo = go.GetComponent<DataHolder>().Data as Friend;
            PopupState state = UIManager.Instance.Popup<FriendMessagePopup>().Open(false);
            state.OnCancel = p =>
            {
                StartCoroutine(this.FriendRequestCancel(finfo.friendId));
            };
        }

        /// <summary>
        /// Sends BreachFriend for the user, then removes that id from friends and
        /// requestFriendsList, empties requestedFriendsList and rebinds and redraws the Request
        /// panel with the REQUEST list. Loading is reset in finally, also when an exception
        /// follows, while ReFresh after the try runs only when the coroutine completes normally.
        /// </summary>
        private IEnumerator FriendRequestCancel(long friendUserId)
        {
            try
            {
                using (HttpRequest req = HttpApi.BreachFriend(friendUserId))
                {
                    this.Loading = true;
                    yield return req.Send(null, null);
                    // RemoveAll drops every entry with the id and does nothing if there is none.
                    this.frienddata.friends.RemoveAll(p => p.friendId == friendUserId);
                    this.requestFriendsList.RemoveAll(p => p.friendId == friendUserId);
                    this.requestedFriendsList.Clear();
                    this.Find<DataHolder>("Request/Scroll/Data").Data = this.requestFriendsList;
                    this.Find<DataScrollPanel>("Request/Scroll/Data").Redraw();
                    this.Find("Request/Empty").SetActive(this.requestFriendsList.Count <= 0);
                }
            }
            finally
            {
                this.Loading = false;
            }
            this.ReFresh();
        }

        /// <summary>
        /// Sends FriendRevoke, removes the friend from friends, empties both request lists and
        /// rebinds the Request panel to the empty REQUESTED list; the next OnClickRequestList fetch
        /// fills the request lists again, and ReFresh runs after completion.
        /// </summary>
        private IEnumerator FriendRevoke(long friendUserId)
        {
            try
            {
                using (HttpRequest req = HttpApi.FriendRevoke(friendUserId))
                {
                    this.Loading = true;
                    yield return req.Send(null, null);
                    this.frienddata.friends.RemoveAll(p => p.friendId == friendUserId);
                    this.requestFriendsList.Clear();
                    this.requestedFriendsList.Clear();
                    this.Find<DataHolder>("Request/Scroll/Data").Data = this.requestedFriendsList;
                    this.Find<DataScrollPanel>("Request/Scroll/Data").Redraw();
                    this.Find("Request/Empty").SetActive(this.requestedFriendsList.Count <= 0);
                }
            }
            finally
            {
                this.Loading = false;
            }
            this.ReFresh();
        }

        /// <summary>
        /// Requests one page with 16, pageIndex, searchValue and searchOption. The callback stores
        /// the response in searchFriend before the code after the yield reads it. Page 0 replaces
        /// searchfriendlist; later pages build a new concatenated list, e.g. 16 existing plus 6 new
        /// gives 22. The results area is then shown, rebound and redrawn.
        /// </summary>
        private IEnumerator GetFriendSearch()
        {
            try
            {
                using (HttpRequest req = HttpApi.GetFriendSearch(16, this.pageIndex, this.searchValue, this.searchOption))
                {
                    this.Loading = true;
                    yield return HttpApi.Send(req, (SearchFriend res) => this.searchFriend = res);
                    if (this.pageIndex == 0)
                    {
                        this.searchfriendlist = this.searchFriend.friends;
                    }
                    else
                    {
                        this.searchfriendlist = this.searchfriendlist.Concat(this.searchFriend.friends).ToList<Friend>();
                    }
                    this.Find("Friending/List").SetActive(false);
                    this.Find("Friending/SearchResult").SetActive(true);
                    this.Find("Friending/SearchResult/List/SearchScroll").SetActive(true);
                    // Empty is hidden here and shown again at the end only if the combined list
                    // has no entries.
                    this.Find("Friending/SearchResult/Empty").SetActive(false);
                    // The scroll view's first child is put back at local position (0, 280, 0)
                    // before the new data is bound.
                    this.Find("Friending/SearchResult/List/SearchScroll").transform.GetChild(0).transform.localPosition = new Vector3(0f, 280f, 0f);
                    this.Find<DataHolder>("Friending/SearchResult/List/SearchScroll/Data").Data = this.searchfriendlist;
                    this.Find<DataScrollPanel>("Friending/SearchResult/List/SearchScroll/Data").Redraw();
                    this.Find("Friending/SearchResult/Empty").SetActive(this.searchfriendlist.Count <= 0);
                }
            }
            finally
            {
                this.Loading = false;
            }
        }

        /// <summary>
        /// Team info popup for the item's friend; the button exists in both the On and Off layouts.
        /// </summary>
        private void OnClickTeamInfoBtn(GameObject go)
        {
            Friend data = go.GetComponent<DataHolder>().Data as Friend;
            TeamInfoPopup.Open(data.friendId, null);
        }

        /// <summary>
        /// Opens the facilities view of the item's friend by id.
        /// </summary>
        private void OnClickVisitBtn(GameObject go)
        {
            Friend data = go.GetComponent<DataHolder>().Data as Friend;
            TeamFacilitiesFriendView.ShowFriendView(data.friendId);
        }

        /// <summary>
        /// Runs on OK in the search popup: the result's relation becomes REQUEST and it moves from
        /// searchfriendlist to requestFriendsList, so it leaves the results and counts toward the
        /// Request badge. The search panel is rebound without a Redraw call.
        /// </summary>
        private void OnClickSearchFriendRequest(Friend finfo)
        {
            finfo.relation = FriendRelation.REQUEST;
            this.searchfriendlist.Remove(finfo);
            this.requestFriendsList.Add(finfo);
            this.Find<DataHolder>("Friending/SearchResult/List/SearchScroll/Data").Data = this.searchfriendlist;
            this.Find("Friending/SearchResult/Empty").SetActive(this.searchfriendlist.Count <= 0);
            this.ReFresh();
        }

        /// <summary>
        /// Opens FriendPopup only for REQUESTED or NONE. REQUESTED binds OK to accept and Cancel to
        /// reject; NONE binds only OK, which adds the player to requestFriendsList. Taps on FRIEND
        /// and REQUEST entries do nothing here.
        /// </summary>
        private void OnClickFriendPopupBtn(GameObject go)
        {
            Friend finfo = go.GetComponent<DataHolder>().Data as Friend;
            if ((finfo.relation == FriendRelation.REQUESTED) || (finfo.relation == FriendRelation.NONE))
            {
                PopupState state = UIManager.Instance.Popup<FriendPopup>().Open(finfo);
                if (finfo.relation == FriendRelation.REQUESTED)
                {
                    state.OnOK = delegate(PopupState p)
                    {
                        this.OnClickFriendPopupRequestAccept(finfo);
                    };
                    state.OnCancel = delegate(PopupState p)
                    {
                        this.OnClickFriendPopupRequestReject(finfo);
                    };
                }
                else
                {
                    state.OnOK = delegate(PopupState p)
                    {
                        this.OnClickFriendPopupRequestAccept(finfo);
                    };
                }
            }
        }

        /// <summary>
        /// Accept adds the entry to its target list, REQUESTED to friends and any other relation to
        /// requestFriendsList, then calls reject to remove it from its source. This works because
        /// the relation is not changed in between: an accepted REQUESTED player leaves
        /// requestedFriendsList, an accepted NONE recommendation leaves recommend.
        /// </summary>
        private void OnClickFriendPopupRequestAccept(Friend finfo)
        {
            if (finfo.relation == FriendRelation.REQUESTED)
            {
                this.frienddata.friends.Add(finfo);
            }
            else
            {
                this.requestFriendsList.Add(finfo);
            }
            this.OnClickFriendPopupRequestReject(finfo);
        }

        /// <summary>
        /// Removes the entry from requestedFriendsList for REQUESTED, otherwise from
        /// frienddata.recommend, rebinds that panel and refreshes counters. List.Remove drops only
        /// the first matching entry and does nothing when it is absent.
        /// </summary>
        private void OnClickFriendPopupRequestReject(Friend finfo)
        {
            if (finfo.relation == FriendRelation.REQUESTED)
            {
                this.requestedFriendsList.Remove(finfo);
                this.Find<DataHolder>("Request/Scroll/Data").Data = this.requestedFriendsList;
                this.Find("Request/Empty").SetActive(this.requestedFriendsList.Count <= 0);
            }
            else
            {
                this.frienddata.recommend.Remove(finfo);
                this.Find<DataHolder>("Friending/List/Scroll/Data").Data = this.frienddata.recommend;
            }
            this.ReFresh();
        }

        /// <summary>
        /// Search result tap: FriendPopup with only OK bound.
        /// </summary>
        private void OnClickSearchFriend(GameObject go)
        {
            Friend finfo = go.GetComponent<DataHolder>().Data as Friend;
            PopupState state = UIManager.Instance.Popup<FriendPopup>().Open(finfo);
            state.OnOK = p =>
            {
                this.OnClickSearchFriendRequest(finfo);
            };
        }

        /// <summary>
        /// Shows one search mode: the pressed button is disabled to mark it selected, the other is
        /// enabled again, both boxes are cleared, label styles are swapped, and only the selected
        /// button's Search child is active. OnClickSearchBtn reads that active child to know the
        /// mode.
        /// </summary>
        private void OnClickSearchTab(UIButton inBtn, UIButton outBtn)
        {
            inBtn.isEnabled = false;
            outBtn.isEnabled = true;
            this.Find<UIInput>("Friending/Search/TeamBtn/Search/TextBox").value = string.Empty;
            this.Find<UIInput>("Friending/Search/IdBtn/Search/TextBox").value = string.Empty;
            this.Find<UILabel>("Friending/Search/{0}/Label", new object[] { inBtn.name }).color = new Color32(0xff, 0xff, 0xff, 0xff);
            this.Find<UILabel>("Friending/Search/{0}/Label", new object[] { inBtn.name }).effectStyle = UILabel.Effect.Outline;
            this.Find<UILabel>("Friending/Search/{0}/Label", new object[] { inBtn.name }).effectColor = new Color32(0x30, 200, 0xff, 0xff);
            this.Find<UILabel>("Friending/Search/{0}/Label", new object[] { outBtn.name }).color = new Color32(0, 0xb0, 0xff, 0xff);
            this.Find<UILabel>("Friending/Search/{0}/Label", new object[] { outBtn.name }).effectStyle = UILabel.Effect.None;
            this.Find("Friending/Search/{0}/Search", new object[] { inBtn.name }).SetActive(true);
            this.Find("Friending/Search/{0}/Search", new object[] { outBtn.name }).SetActive(false);
        }

        /// <summary>
        /// Same selected and deselected styling for the two Request sub-buttons, without any text
        /// boxes.
        /// </summary>
        private void OnClickRequestTab(UIButton inBtn, UIButton outBtn)
        {
            inBtn.isEnabled = false;
            outBtn.isEnabled = true;
            this.Find<UILabel>("Request/{0}/Label", new object[] { inBtn.name }).color = new Color32(0xff, 0xff, 0xff, 0xff);
            this.Find<UILabel>("Request/{0}/Label", new object[] { inBtn.name }).effectStyle = UILabel.Effect.Outline;
            this.Find<UILabel>("Request/{0}/Label", new object[] { inBtn.name }).effectColor = new Color32(0x30, 200, 0xff, 0xff);
            this.Find<UILabel>("Request/{0}/Label", new object[] { outBtn.name }).color = new Color32(0, 0xb0, 0xff, 0xff);
            this.Find<UILabel>("Request/{0}/Label", new object[] { outBtn.name }).effectStyle = UILabel.Effect.None;
        }

        /// <summary>
        /// Starts a new search at page 0 from the visible box: an active TeamBtn Search child means
        /// the team box and TEAM_NAME, otherwise the ID box and ID. Both boxes are cleared before
        /// the length check. Text shorter than minSearchLength, e.g. one character, restores the
        /// recommendation list and opens an error popup without sending a request.
        /// </summary>
        private void OnClickSearchBtn()
        {
            this.pageIndex = 0;
            this.searchValue = !this.Find("Friending/Search/TeamBtn/Search").activeSelf ? this.Find<UIInput>("Friending/Search/IdBtn/Search/TextBox").value : this.Find<UIInput>("Friending/Search/TeamBtn/Search/TextBox").value;
            this.Find<UIInput>("Friending/Search/TeamBtn/Search/TextBox").value = string.Empty;
            this.Find<UIInput>("Friending/Search/IdBtn/Search/TextBox").value = string.Empty;
            this.Find("Friending/SearchResult").SetActive(true);
            this.Find("Friending/SearchResult/List").SetActive(true);
            this.Find("Friending/List").SetActive(false);
            this.Find("Friending/SearchResult/Empty").SetActive(false);
            if (this.searchValue.Length < this.minSearchLength)
            {
                this.Find("Friending/SearchResult").SetActive(false);
                this.Find("Friending/SearchResult/List").SetActive(false);
                this.Find("Friending/List").SetActive(true);
                UIManager.Instance.Popup<MessagePopup>().Open(Localization.Get("info_popup_friends_error01"), false);
            }
            else
            {
                if (this.Find("Friending/Search/TeamBtn/Search").activeSelf)
                {
                    this.searchOption = SearchOption.TEAM_NAME;
                    // Started by name, so Unity looks up the GetFriendSearch method on this
                    // component.
                    base.StartCoroutine("GetFriendSearch");
                }
                else
                {
                    this.searchOption = SearchOption.ID;
                    base.StartCoroutine("GetFriendSearch");
                }
            }
        }

        /// <summary>
        /// Loads the next page after a drag when pageIndex is below friendSearchListSize, the
        /// panel's constrain offset for the content bounds is negative on y, and the last response
        /// held exactly friendSearchListSize friends; a page with fewer entries stops further
        /// loading.
        /// </summary>
        private void OnDragSearchFriend()
        {
            if (this.pageIndex < this.searchFriend.friendSearchListSize)
            {
                UIScrollView view = this.Find<UIScrollView>("Friending/SearchResult/List/SearchScroll");
                if (view.panel.CalculateConstrainOffset((Vector2) view.bounds.min, (Vector2) view.bounds.max).y < 0f)
                {
                    if (this.searchFriend.friends.Count == this.searchFriend.friendSearchListSize)
                    {
                        this.pageIndex++;
                        base.StartCoroutine("GetFriendSearch");
                    }
                }
            }
        }

        /// <summary>
        /// Used by the cancel button and the Friending tab: binds recommendations, refreshes,
        /// clears both boxes, hides the results and shows the recommendation list; searchfriendlist
        /// is left as it is.
        /// </summary>
        private void OnClickSearchCancelBtn()
        {
            this.Find<DataHolder>("Friending/List/Scroll/Data").Data = this.frienddata.recommend;
            this.ReFresh();
            this.Find<UIInput>("Friending/Search/TeamBtn/Search/TextBox").value = string.Empty;
            this.Find<UIInput>("Friending/Search/IdBtn/Search/TextBox").value = string.Empty;
            this.Find("Friending/SearchResult").SetActive(false);
            this.Find("Friending/SearchResult/List").SetActive(false);
            this.Find("Friending/List").SetActive(true);
            LayerUtils.SelectTab<Tabs>(base.gameObject, Tabs.Friending);
        }

        /// <summary>
        /// Long press on any list item: reads the item's Friend and requests the detail of its
        /// friendId and mainPlayerId.
        /// </summary>
        private void OnLongPressCard(DataEventSource source)
        {
            DataHolder holder = source as DataHolder;
            Friend data = holder.Data as Friend;
            StartCoroutine(this.GetPlayerDetailInfo(data.friendId, data.mainPlayerId));
        }

        /// <summary>
        /// Requests the player detail, waits for the response, then opens the big card popup;
        /// Loading is set for the duration and reset in finally.
        /// </summary>
        private IEnumerator GetPlayerDetailInfo(long userId, long playerId)
        {
            try
            {
                using (HttpRequest req = HttpApi.FriendPlayerDetail(userId, playerId))
                {
                    this.Loading = true;
                    PlayerDetailData playerList = null;
                    // The callback assigns playerList before execution continues past the yield.
                    yield return HttpApi.Send(req, (PlayerDetailData res) => playerList = res);

                    // The friend's player is shown read-only in the card popup, as TeamFacilitiesFriendView shows it.
                    UIManager.Instance.Popup<PlayerBigCardPopup>().OpenReadOnly(playerList.player);
            
                }
            }
            finally
            {
                this.Loading = false;
            }
        }

        /// <summary>
        /// For outside callers: refetches friends only while the FriendList panel is active and
        /// otherwise does nothing.
        /// </summary>
        public void RefreshFriendList()
        {
            if (this.Find("FriendList").activeSelf)
            {
                this.OnClickFrienList();
            }
        }

        /// <summary>
        /// The values double as child names under TabButtons and as the keys passed to
        /// LayerUtils.SelectTab; SetupTabs wires them in declaration order.
        /// </summary>
        public enum Tabs
        {
            FriendList,
            Friending,
            Request
        }
    }
}
