/*
 * Drives the trade screen, which has three tabs: a shop of listed trades, a history of finished
 * trades, and up to three slots for the player's own registered trades. Each tab switch stops
 * every coroutine on the view and starts one HTTP load for that tab. Each response callback stores
 * its result in fields, binds it to DataHolder or DataScrollPanel widgets, and refreshes the
 * header through SetHeaderInfo. SetHeaderInfo reads those same fields plus the two ticket fields
 * that SetTicketInfo picks out. Remaining times are shown by coroutines named
 * TradeRemainTimeCounting that restart themselves once a second, and shopCountdowns lets a redrawn
 * shop item drop its older chain. OnFirstShow has to run before any register refresh, because it
 * fills the dataHolders list that RefreshMyTradeList indexes by slot.
 */
using System.Collections;
using System.Collections.Generic;
using HRBall.Components;
using HRBall.DataModel;
using HRBall.Popup;
using Valvador.Data;
using Valvador.Http;
using Valvador.UI;
using Valvador.NGUI;
using UnityEngine;

namespace HRBall.View
{
    public class TradeView : UIView
    {
        /// <summary>
        /// Each value names one tab. SetCurrentTab switches on it to choose which load to start,
        /// and SetHeaderInfo switches on it to choose which header labels to fill.
        /// </summary>
        private enum Tabs
        {
            Shop,
            Record,
            Register,
        }

        /// <summary>
        /// Set only by SetCurrentTab and read by SetHeaderInfo, so the header labels written are
        /// those of the tab last chosen through the tab callback.
        /// </summary>
        private Tabs currentTab;
        /// <summary>
        /// Static, so a chosen filter and sort outlive a single TradeView instance and apply to
        /// every later GetTradeList request. While they are null, the popups open with an
        /// all-players filter or with no sort field.
        /// </summary>
        private static PlayerFilter filter;
        private static PlayerSortOption sort;
        /// <summary>
        /// Nullable, and stays null until the volume popup returns OK. GetTradeList passes it to
        /// the request as it is, including when it is null.
        /// </summary>
        private TradeVolume? volume;

        /// <summary>
        /// Set to 3 by the constructor. It is the number of register slots, so it controls how many
        /// button sets InitialRegisterTab wires and how many slots RefreshMyTradeList draws.
        /// </summary>
        private int maxRegisterCount;

        /// <summary>
        /// Set to 4 by the constructor. It is the number of wish rows drawn per shop item and per
        /// register slot, so any wish after the fourth is not shown.
        /// </summary>
        private int maxWantCardCount;

        /// <summary>
        /// Set to 10 by the constructor. It is used only as the denominator of the "(used/max)"
        /// header text, so a normal trade count of 3 shows "(3/10)".
        /// </summary>
        private int maxNormalTradeCount;

        /// <summary>
        /// Holds one DataHolder per register slot, added in slot order 0, 1, 2 by
        /// InitialRegisterTab. RefreshMyTradeList indexes it by slot number, so it must already
        /// hold maxRegisterCount entries.
        /// </summary>
        private List<DataHolder> dataHolders = new List<DataHolder>();

        /// <summary>
        /// Picked out of a server ticket list by SetTicketInfo. The headers show its amount, and an
        /// empty register slot enables the matching ticket button only while that amount is above
        /// zero.
        /// </summary>
        public TradeTicket normalTradeTicket;
        public TradeTicket premiumTradeTicket;

        /// <summary>
        /// 거래기록, 신청내역, 트레이드샵 목록을 갖고 있는 변수들
        /// </summary>
        private TradeRecordInfo tradeRecordInfos = new TradeRecordInfo();
        private TradeMyRegisterInfo tradeMyRegisterInfos = new TradeMyRegisterInfo();
        private List<Trade> tradeShopInfos = new List<Trade>();

        /// <summary>
        /// Holds the latest shop response, replaced by Show(TradeListInfo) and GetTradeList.
        /// ticketInfo and the Shop header's Register badge read from it.
        /// </summary>
        private TradeListInfo tradeListInfo = new TradeListInfo();

        /// <summary>
        /// The countdown each shop item's time label shows now.
        /// </summary>
        private Dictionary<UILabel, TradeRemainSecond> shopCountdowns = new Dictionary<UILabel, TradeRemainSecond>();

        /// <summary>
        /// Loads the shop with no filter and no volume. When the response arrives, it passes the
        /// list to the overload below through the view instance that UIManager returns, not
        /// necessarily this one.
        /// </summary>
        public void Show()
        {
            SoundManager.Instance.PlayBgm(BgmKey);

            UIManager.Instance.WaitForResponse<TradeListInfo>(HttpApi.GetTradeList(null, null), res =>
            {
                UIManager.Instance.View<TradeView>().Show(res);
            });
        }

        public void Show(TradeListInfo tradeListInfo)
        {
            // Stores the response first, so ticketInfo and the Shop header read this list rather
            // than the previous one.
            this.tradeListInfo = tradeListInfo;
            SetTicketInfo(tradeListInfo.tradeTickets);

            LayerUtils.SelectTab(this, Tabs.Shop);
            ShowLayer();
            this.tradeShopInfos = tradeListInfo.trades;
            // Ends countdown chains started by name for earlier draws before the scroll list is
            // rebound and its items start new chains.
            this.StopCoroutine("TradeRemainTimeCounting");
            Find<DataHolder>("Shop/Scroll/Data").Data = this.tradeShopInfos;
            // The empty notice is shown only when the list holds no trades, e.g. a count of 0.
            Find("Shop/Empty").SetActive(this.tradeShopInfos.Count <= 0);
            this.SetHeaderInfo();
        }

        /// <summary>
        /// Returns the tickets of the last shop response. RefreshRegister can pass newer tickets to
        /// SetTicketInfo without changing this list.
        /// </summary>
        public List<TradeTicket> ticketInfo
        {
            get { return this.tradeListInfo.tradeTickets; }
        }

        /// <summary>
        /// These limits bound every loop over register slots, every loop over wish rows, and the
        /// header's "(used/max)" text.
        /// </summary>
        public TradeView()
        {
            maxRegisterCount = 3;
            maxWantCardCount = 4;
            maxNormalTradeCount = 10;
        }

        /// <summary>
        /// Runs once before the first display, and wires the tab callback, the register slot
        /// buttons, the header buttons and the scroll panels' callbacks. Filter, sort and volume
        /// are started as coroutines by name so they can wait for their popup to close, and a tab
        /// switch's StopAllCoroutines ends that wait.
        /// </summary>
        protected override void OnFirstShow()
        {
            LayerUtils.SetupTabs<Tabs>(this, (go, tab) =>
            {
                SetCurrentTab(tab);
            });

            //거래 할 탭_레지스터 리스트 초기화
            this.InitialRegisterTab();

            EventDelegate.Add(Find<UIButton>("Record/NormalTradeGuideBtn").onClick, OnClickNormalTradeGuide);
            EventDelegate.Add(Find<UIButton>("Register/NormalTradeGuideBtn").onClick, OnClickNormalTradeGuide);
            EventDelegate.Add(Find<UIButton>("Shop/Header/FilterBtn").onClick, () =>
            {
                StartCoroutine("OnClickFilterChange");
            });
            EventDelegate.Add(Find<UIButton>("Shop/Header/SortingBtn").onClick, () =>
            {
                StartCoroutine("OnClickSortChange");
            });
            EventDelegate.Add(Find<UIButton>("Shop/Header/VolumeBtn").onClick, () =>
            {
                StartCoroutine("OnClickVolume");
            });
            EventDelegate.Add(Find<UIButton>("Shop/Header/GuideBtn").onClick, OnClickShopGuideBtn);
            // Shop items get a create hook, which adds input handlers once per item, and a render
            // hook, which draws the data. Record items only need the render hook.
            Find<DataScrollPanel>("Shop/Scroll/Data").OnCreateItem = OnCreateShop;
            Find<DataScrollPanel>("Shop/Scroll/Data").RenderItem = OnDrawTradeShopPlayer;
            Find<DataScrollPanel>("Record/Scroll/Data").RenderItem = OnDrawTradeRecord;
        }

        private void OnClickShopGuideBtn()
        {
            UIManager.Instance.Popup<GuidePopup>().Open("TradeShop");
        }

        /// <summary>
        /// Called once for each created shop item. The handlers read the item's DataHolder when
        /// they fire, so they follow whatever trade was drawn into it last.
        /// </summary>
        private void OnCreateShop(GameObject go)
        {
            EventDelegate.Add(go.GetComponent<UIButton>().onClick, () =>
            {
                OnClickTradeShopPlayer(go);
            });

            // Turns off the card's own long press and routes the holder's long press to the same
            // handler as a tap, so both open the seller's wish list.
            go.GetComponent<PlayerCardSlot>().Card.LongPressAction = PlayerRenderer.LongPressActions.None;
            go.GetComponent<DataHolder>().OnEvent.Add(new DataEvents { OnLongPress = OnLongPressCard });
        }

        private void OnLongPressCard(DataEventSource source)
        {
            OnClickTradeShopPlayer(source.gameObject);
        }

        /// <summary>
        /// 상단 거래리스트 갯수, 티켓보유수 갯수 를 바꿔줌
        /// </summary>
        private void SetHeaderInfo()
        {
            // Each tab fills only its own labels. The Register tab's new badge comes from the shop
            // response on Shop and from the record response on Record, and it is cleared while the
            // Register tab is open.
            switch (this.currentTab)
            {
                case Tabs.Shop:
                    // The localized format text receives the number of trades currently listed in
                    // the shop.
                    Find<UILabel>("Shop/Header/ListCount").text = string.Format(Localization.Get("trade_trade_text01"),
                        this.tradeShopInfos.Count);

                    Find("TabButtons/Register/New").SetActive(tradeListInfo.newTraded);
                    break;

                case Tabs.Record:
                    // Reads both ticket fields, so SetTicketInfo has to have filled them from a
                    // response before this runs.
                    Find<UILabel>("Record/T_Ticket/Count").text = this.normalTradeTicket.amount.ToString();
                    Find<UILabel>("Record/P_Ticket/Count").text = this.premiumTradeTicket.amount.ToString();
                    // Shows the user's normal trade count against maxNormalTradeCount, for example
                    // "(3/10)".
                    Find<UILabel>("Record/P_Ticket/Label").text = string.Format("({0}/{1})"
                        , CommonData.user.normalTradeCount
                        , maxNormalTradeCount);

                    Find("TabButtons/Register/New").SetActive(tradeRecordInfos.newTraded);
                    Find("TabButtons/Record/New").SetActive(false);
                    break;

                case Tabs.Register:
                    Find<UILabel>("Register/T_Ticket/Count").text = this.normalTradeTicket.amount.ToString();
                    Find<UILabel>("Register/P_Ticket/Count").text = this.premiumTradeTicket.amount.ToString();
                    Find<UILabel>("Register/P_Ticket/Label").text = string.Format("({0}/{1})"
                        , CommonData.user.normalTradeCount
                        , maxNormalTradeCount);

                    Find("TabButtons/Register/New").SetActive(false);
                    break;
            }
        }

        /// <summary>
        /// 1. 선택된 탭을, 메모리에 저장해놓은 탭으로 바꿈
        /// 2. 해당 탭에 따른 데이터 맵핑 및 값 바꿈
        /// </summary>
        private void SetCurrentTab(Tabs tab)
        {
            // StopAllCoroutines ends every countdown chain, every popup wait and every load on
            // this view. The HTTP send is started on this view too, so a load for the previous tab
            // no longer reaches its callback and cannot rebind widgets afterwards.
            this.currentTab = tab;
            this.StopAllCoroutines();
            switch (this.currentTab)
            {
                case Tabs.Shop: /*거래하기 활성화*/
                    StartCoroutine(GetTradeList());
                    break;

                case Tabs.Record: /*거래기록 활성화*/
                    StartCoroutine(GetTradeRecord());
                    break;

                case Tabs.Register: /*신청내역 활성화*/
                    StartCoroutine(GetRegisterList());

                    break;
            }
        }

        /// <summary>
        /// Formats the remaining seconds for a label, and shows "00:00" when the value is zero or
        /// negative.
        /// </summary>
        private void SetRemainSecond(UILabel label, long remainSecond)
        {
            string displayTime = "00:00";
            if (remainSecond > 0)
            {
                // For example, 3725 seconds splits into hour 1, min 2 and second 5.
                var hour = remainSecond / 3600;
                var min = (remainSecond % 3600) / 60;
                var second = (remainSecond % 3600) % 60;

                // Under one minute, the localized text receives only the seconds, so 45 seconds
                // are passed as 45.
                if (hour == 0 && min == 0)
                {
                    displayTime = string.Format(Localization.Get("teamFacility_friend_common_training_text07"), second);    
                }
                else
                {
                    // From one minute up, the seconds are dropped. 3725 shows "01:02", and 3599
                    // shows "00:59".
                    displayTime = hour.ToString("D2") + ":" + min.ToString("D2");
                }
            }
            else
            {
                displayTime = "00:00";
            }
            label.text = displayTime;
        }

        /// <summary>
        /// Refreshes one label every second and restarts itself by name while time remains. Because
        /// it is started by name, StopCoroutine("TradeRemainTimeCounting") and StopAllCoroutines
        /// can end it. The chain ends once RemainSecond reaches zero, or once its shop item is drawn
        /// again.
        /// </summary>
        private IEnumerator TradeRemainTimeCounting(TradeRemainSecond tradeRemainSecond)
        {
            // Waits first, because the caller has already written the first value to the label.
            yield return new WaitForSeconds(1);

            // A shop item drawn again since counts down its new trade: this one ends.
            TradeRemainSecond current;
            // Register slot labels are never added to shopCountdowns, so TryGetValue fails for
            // them and their chains continue.
            if (shopCountdowns.TryGetValue(tradeRemainSecond.label, out current) && current != tradeRemainSecond)
                yield break;

            // Reads tradeInfo.RemainSecond again on each tick, because the chain keeps no count of
            // its own.
            SetRemainSecond(tradeRemainSecond.label, tradeRemainSecond.tradeInfo.RemainSecond);

            if (tradeRemainSecond.tradeInfo.RemainSecond > 0)
            {
                // Restarts by name instead of looping, so each tick is a separate coroutine that a
                // stop by name can end.
                StartCoroutine("TradeRemainTimeCounting", tradeRemainSecond);
            }
            else
            {
                yield return null;
            }
        }

        /// <summary>
        /// Also stores the whole list in CommonData.ticketInfo. Tickets are matched by their enum
        /// string, so other kinds are ignored, and a kind missing from the list leaves its field at
        /// the previous value.
        /// </summary>
        private void SetTicketInfo(List<TradeTicket> tradeTickets)
        {
            CommonData.ticketInfo = tradeTickets;
            foreach (TradeTicket tradeTicket in tradeTickets)
            {
                switch (tradeTicket.tradeTicketEnum)
                {
                    case "NORMAL_TRADE_TICKET":
                        normalTradeTicket = tradeTicket;
                        break;
                    case "PREMIUM_TRADE_TICKET":
                        premiumTradeTicket = tradeTicket;
                        break;
                }
            }
        }


        /// <summary>
        /// 트레이드샵에서 구해온 거래 목록 표시
        /// </summary>
        private void OnDrawTradeRecord(GameObject go, object value)
        {
            // Each record is drawn from two cards, rebuilt only from an origin id and a limit pass
            // count, plus the partner team, the trade time and both team logos.
            var tradeRecord = value as TradeRecord;

            // 나의 선수 카드 표시
            Player player1 = new Player()
            {
                playerOriginId = tradeRecord.releasePlayerOriginId,
                limitPassCount = tradeRecord.releasePlayerLimitPassCount
            };

            go.Find<PlayerCardSlot>("Slot_My").OnDataChange(player1);

            // 상대방 선수 카드 표시
            Player player2 = new Player()
            {
                playerOriginId = tradeRecord.scoutPlayerOriginId,
                limitPassCount = tradeRecord.scoutPlayerLimitPassCount,
            };

            go.Find<PlayerCardSlot>("Slot_Other").OnDataChange(player2);

            go.Find<UILabel>("TradePartnerTeamName").text = tradeRecord.otherTeamName;
            // Formats the trade time as year-month-day, then hour and minute on a 24-hour clock.
            go.Find<UILabel>("ClosedTradeDateTime/Label").text = string.Format("{0:yyyy-MM-dd HH:mm}", tradeRecord.createDtm);

            // Each logo comes from the team of the player origin, looked up by that player's
            // origin id.
            SpriteStyles.SmallTeamLogo(go.Find<UISprite>("TeamLogo_My/Icon"), CommonData.FindPlayerOrigin(tradeRecord.releasePlayerOriginId).teamOrigin);
            SpriteStyles.SmallTeamLogo(go.Find<UISprite>("TeamLogo_Other/Icon"), CommonData.FindPlayerOrigin(tradeRecord.scoutPlayerOriginId).teamOrigin);
        }

        /// <summary>
        /// Loading is cleared in the finally block, so it resets when the coroutine finishes,
        /// including when handling the response throws. The using block disposes of the request
        /// either way.
        /// </summary>
        private IEnumerator GetTradeRecord()
        {
            Loading = true;
            try
            {
                using (HttpRequest request = HttpApi.TradeRecord())
                {
                    yield return StartCoroutine(HttpApi.Send(request, (TradeRecordInfo res) =>
                    {
                        // Sorts newest first, because y is compared to x and so a later createDtm
                        // comes before an earlier one.
                        res.trades.Sort((x, y) => y.createDtm.CompareTo(x.createDtm));

                        tradeRecordInfos = res;
                        Find<DataHolder>("Record").Data = tradeRecordInfos.trades;
                        Find("TabButtons/Register/New").SetActive(res.newTraded);
                        // Opening the Record tab clears its own badge, while the Register badge
                        // follows the response.
                        Find("TabButtons/Record/New").SetActive(false);
                        SetHeaderInfo();
                    }));
                }
            }
            finally
            {
                Loading = false;
            }
        }
        #region 레지스터 탭

        /// <summary>
        /// Wires the seven buttons of each register slot and collects the slots' DataHolders in
        /// slot order.
        /// </summary>
        private void InitialRegisterTab()
        {
            for (int i = 0; i < this.maxRegisterCount; i++)
            {
                // Copies the loop variable, because all the lambdas would otherwise share i and
                // every one of them would see 3 once the loop ends.
                int index = i;
                EventDelegate.Add(Find<UIButton>("Register/RegisterItem_{0}/EnableState/GetBtn", i).onClick,
                    () => { OnClickTakeTradeCard(index); });

                EventDelegate.Add(Find<UIButton>("Register/RegisterItem_{0}/EnableState/WithdrawalBtn", i).onClick,
                    () => { OnClickUnRegisterTradeCard(index, TradeRegisterPopupType.Withdrawal); });

                EventDelegate.Add(Find<UIButton>("Register/RegisterItem_{0}/EnableState/UnRegisterBtn", i).onClick,
                    () => { OnClickUnRegisterTradeCard(index, TradeRegisterPopupType.UnRegister); });

                EventDelegate.Add(Find<UIButton>("Register/RegisterItem_{0}/EnableState/ReturnCloseBtn", i).onClick,
                    () => { OnClickReturnClose(index); });

                EventDelegate.Add(Find<UIButton>("Register/RegisterItem_{0}/EnableState/ReturnAliasBtn", i).onClick,
                    () => { OnClickReturnAlias(index); });

                EventDelegate.Add(Find<UIButton>("Register/RegisterItem_{0}/EmptySate/TticketBtn", i).onClick,
                    () => { OnClickRegisterList(index, TradeTicketType.Tticket); });

                EventDelegate.Add(Find<UIButton>("Register/RegisterItem_{0}/EmptySate/PticketBtn", i).onClick,
                    () => { OnClickRegisterList(index, TradeTicketType.Pticket); });

                // Added in the same order as i, so dataHolders[i] is the holder of RegisterItem_i.
                DataHolder dataHolder = Find("Register/RegisterItem_{0}", i).GetComponent<DataHolder>();

                this.dataHolders.Add(dataHolder);
            }
        }

        /// <summary>
        /// 현재 유저가 거래 테이블 등록해놓은 거래 목록 표시(최대 3개밖에 미표시)
        /// </summary>
        private void RefreshMyTradeList()
        {
            // Stops the countdowns before those for the register slots are restarted below, so
            // each slot keeps one timer; a load still running goes on to its end.
            this.StopCoroutine("TradeRemainTimeCounting");
            // Draws each of the three slots. A slot gets the filled state when the list has a
            // trade at that index, and the empty state when the list is null or shorter. Trades
            // after the third are not drawn.
            for (int i = 0; i < this.maxRegisterCount; i++)
            {
                if (this.tradeMyRegisterInfos.trades != null)
                {
                    if (i < this.tradeMyRegisterInfos.trades.Count)
                    {
                        this.dataHolders[i].gameObject.Find("EmptySate").SetActive(false);
                        GameObject currentState = this.dataHolders[i].gameObject.Find("EnableState");
                        if (currentState != null)
                        {
                            currentState.SetActive(true);

                            // The slot holds the seller's released player, looked up by id.
                            this.dataHolders[i].Data = 
                                CommonData.FindPlayer(this.tradeMyRegisterInfos.trades[i].sellerReleasePlayerId);

                            // Exactly one of the five buttons is shown per status. A status not
                            // listed here leaves the buttons as they were last set.
                            switch (this.tradeMyRegisterInfos.trades[i].status)
                            {
                                case TradeStatus.REGISTER:
                                    // Checks remainSecond as the server sent it, before ResetTimer
                                    // below. With time left the slot shows UnRegister, and with
                                    // none it shows Withdrawal, the same as EXPIRED.
                                    if (tradeMyRegisterInfos.trades[i].remainSecond > 0)
                                    {
                                        currentState.Find("GetBtn").SetActive(false);
                                        currentState.Find("WithdrawalBtn").SetActive(false);
                                        currentState.Find("UnRegisterBtn").SetActive(true);
                                        currentState.Find("ReturnCloseBtn").SetActive(false);
                                        currentState.Find("ReturnAliasBtn").SetActive(false);
                                    }
                                    else
                                    {
                                        currentState.Find("GetBtn").SetActive(false);
                                        currentState.Find("WithdrawalBtn").SetActive(true);
                                        currentState.Find("UnRegisterBtn").SetActive(false);
                                        currentState.Find("ReturnCloseBtn").SetActive(false);
                                        currentState.Find("ReturnAliasBtn").SetActive(false);
                                    }
                                    break;

                                case TradeStatus.PURCHASED:
                                    currentState.Find("GetBtn").SetActive(true);
                                    currentState.Find("WithdrawalBtn").SetActive(false);
                                    currentState.Find("UnRegisterBtn").SetActive(false);
                                    currentState.Find("ReturnCloseBtn").SetActive(false);
                                    currentState.Find("ReturnAliasBtn").SetActive(false);
                                    break;

                                case TradeStatus.EXPIRED:
                                    currentState.Find("GetBtn").SetActive(false);
                                    currentState.Find("WithdrawalBtn").SetActive(true);
                                    currentState.Find("UnRegisterBtn").SetActive(false);
                                    currentState.Find("ReturnCloseBtn").SetActive(false);
                                    currentState.Find("ReturnAliasBtn").SetActive(false);
                                    break;

                                case TradeStatus.CANCELED_AFTER_CLOSE:
                                    currentState.Find("GetBtn").SetActive(false);
                                    currentState.Find("WithdrawalBtn").SetActive(false);
                                    currentState.Find("UnRegisterBtn").SetActive(false);
                                    currentState.Find("ReturnCloseBtn").SetActive(true);
                                    currentState.Find("ReturnAliasBtn").SetActive(false);
                                    break;

                                case TradeStatus.CANCELED_ALIAS:
                                    currentState.Find("GetBtn").SetActive(false);
                                    currentState.Find("WithdrawalBtn").SetActive(false);
                                    currentState.Find("UnRegisterBtn").SetActive(false);
                                    currentState.Find("ReturnCloseBtn").SetActive(false);
                                    currentState.Find("ReturnAliasBtn").SetActive(true);
                                    break;
                            }

                            // Resets the timer before reading RemainSecond, writes the first value
                            // directly, and then starts a chain that takes over after one second.
                            this.tradeMyRegisterInfos.trades[i].ResetTimer();
                            SetRemainSecond(currentState.Find<UILabel>("Frame/LimitTime"),this.tradeMyRegisterInfos.trades[i].RemainSecond);

                            TradeRemainSecond tradeRemainSecond = new TradeRemainSecond
                            {
                                label = currentState.Find<UILabel>("Frame/LimitTime"),
                                tradeInfo = this.tradeMyRegisterInfos.trades[i]
                            };
                                
                            // Not entered in shopCountdowns, so this chain ends only when
                            // RemainSecond reaches zero or when a stop by name or
                            // StopAllCoroutines runs.
                            StartCoroutine("TradeRemainTimeCounting", tradeRemainSecond);

                            // Draws the four wish rows. A wish row gets a name, a blue sprite for
                            // batters or red for others, full alpha and a team logo icon.
                            for (int j = 0; j < this.maxWantCardCount; j++)
                            {
                                if (j < this.tradeMyRegisterInfos.trades[i].wishPlayerOriginIds.Length)
                                {
                                    PlayerOrigin info = CommonData.FindPlayerOrigin(this.tradeMyRegisterInfos.trades[i].wishPlayerOriginIds[j]);

                                    // A wish whose origin cannot be found leaves its row as it was
                                    // last drawn.
                                    if (info != null)
                                    {
                                        currentState.Find("Frame/WantList{0}/Label", j).GetComponent<UILabel>().text = info.DisplayName;
                                        currentState.Find("Frame/WantList{0}", j).GetComponent<UISprite>().spriteName = info.positionGroup == PositionGroup.BATTER ? "trade_pannel_blue" : "trade_pannel_red";
                                        currentState.Find("Frame/WantList{0}", j).GetComponent<UISprite>().color = new Color32(255, 255, 255, 255);
                                        currentState.Find("Frame/WantList{0}/Icon", j).GetComponent<UISprite>().SetActive(true);
                                        SpriteStyles.SmallTeamLogo(currentState.Find("Frame/WantList{0}/Icon", j).GetComponent<UISprite>(), info.teamOrigin);
                                    }
                                }
                                else
                                {
                                    currentState.Find("Frame/WantList{0}/Label", j).GetComponent<UILabel>().text = string.Empty;
                                    currentState.Find("Frame/WantList{0}", j).GetComponent<UISprite>().spriteName = "trade_pannel_blue";
                                    // Rows with no wish are drawn blue at alpha 75 of 255, with no
                                    // label and no icon.
                                    currentState.Find("Frame/WantList{0}", j).GetComponent<UISprite>().color = new Color32(255, 255, 255, 75);
                                    currentState.Find("Frame/WantList{0}/Icon", j).GetComponent<UISprite>().SetActive(false);
                                }
                            }
                        }
                    }
                    else
                    {
                        this.dataHolders[i].gameObject.Find("EmptySate").SetActive(true);
                        this.dataHolders[i].gameObject.Find("EnableState").SetActive(false);

                        // An empty slot enables a ticket button only while that ticket's amount is
                        // above zero, for example 0 normal tickets disables TticketBtn.
                        this.dataHolders[i].gameObject.Find("EmptySate/TticketBtn").GetComponent<UIButton>().IsEnabled(this.normalTradeTicket.amount > 0);
                        this.dataHolders[i].gameObject.Find("EmptySate/PticketBtn").GetComponent<UIButton>().IsEnabled(this.premiumTradeTicket.amount > 0);
                    }
                }
                else
                {
                    // When there is no list yet, every slot is shown empty under the same ticket
                    // rule.
                    this.dataHolders[i].gameObject.Find("EmptySate").SetActive(true);
                    this.dataHolders[i].gameObject.Find("EnableState").SetActive(false);

                    this.dataHolders[i].gameObject.Find("EmptySate/TticketBtn").GetComponent<UIButton>().IsEnabled(this.normalTradeTicket.amount > 0);
                    this.dataHolders[i].gameObject.Find("EmptySate/PticketBtn").GetComponent<UIButton>().IsEnabled(this.premiumTradeTicket.amount > 0);
                }
            }
        }

        /// <summary>
        /// Adds or removes one trade locally, without a server request, then redraws the slots and
        /// the header. Removal drops the first element that Equals reports as equal to trade.
        /// Passing null for tradeTickets keeps the current tickets.
        /// </summary>
        public void RefreshRegister(List<TradeTicket> tradeTickets, Trade trade, bool isRegister = true)
        {
            if (this.tradeMyRegisterInfos.trades == null)
            {
                this.tradeMyRegisterInfos.trades = new List<Trade>();
            }

            if (isRegister)
            {
                this.tradeMyRegisterInfos.trades.Add(trade);
            }
            else
            {
                this.tradeMyRegisterInfos.trades.Remove(trade);
            }

            if (tradeTickets != null)
            {
                SetTicketInfo(tradeTickets);    
            }

            this.RefreshMyTradeList();
            SetHeaderInfo();

            // Turns the Record badge on only when the changed trade is PURCHASED, and off in every
            // other case.
            Find("TabButtons/Record/New").SetActive(trade.status == TradeStatus.PURCHASED);
        }

        /// <summary>
        /// Replaces the whole local list with the server's list, then redraws the slots and the
        /// header.
        /// </summary>
        private void OnSyncTradeRegisterList(List<Trade> registerInfos)
        {
            this.tradeMyRegisterInfos.trades = registerInfos;
            this.RefreshMyTradeList();
            SetHeaderInfo();
        }

        /// <summary>
        /// Loads the player's registered trades; the callback passes them to
        /// OnSyncTradeRegisterList.
        /// </summary>
        private IEnumerator GetRegisterList()
        {
            Loading = true;
            try
            {
                using (HttpRequest request = HttpApi.TradeRegisterList())
                {
                    yield return StartCoroutine(HttpApi.Send(request, (TradeMyRegisterInfo res) =>
                    {
                        this.OnSyncTradeRegisterList(res.trades);
                    }));
                }
            }
            finally
            {
                Loading = false;
            }
        }

        /// <summary>
        /// Plays the click sound first, then fetches the seller's player and the wish players for
        /// one trade.
        /// </summary>
        private IEnumerator GetConfirmWaitPlayerInfo(Trade tradeInfo)
        {
            SoundManager.Instance.PlaySoundByKey("COMMON_BTN_02");

            Loading = true;
            try
            {
                using (HttpRequest request = HttpApi.GetWishPlayerList(tradeInfo.id))
                {
                    yield return StartCoroutine(HttpApi.Send(request, (TradeWishPlayerList res) =>
                    {
                        // Opens the close popup in its wish-list state, with the trade and both
                        // players from the response.
                        UIManager.Instance.Popup<TradeClosePopup>().Open(tradeInfo, res.sellerPlayer, res.wishPlayers, TradeClosePopupState.WishPlayerList);
                    }));
                }
            }
            finally
            {
                Loading = false;
            }
        }

        /// <summary>
        /// Sends the status as its enum name, for example CANCELED_ALIAS. Only on success does it
        /// open TradeClosePopup, for the trade found at that slot index when the response arrives.
        /// </summary>
        private IEnumerator OnClickUnRegister(int index, TradeStatus status)
        {
            Loading = true;
            try
            {
                using (HttpRequest request = HttpApi.TradeRegisterCancel(tradeMyRegisterInfos.trades[index].id, status.ToString()))
                {
                    yield return StartCoroutine(HttpApi.Send(request, (HttpRequest res) =>
                     {
                         UIManager.Instance.Popup<TradeClosePopup>().Open(tradeMyRegisterInfos.trades[index], status);
                     }));
                }
            }
            finally
            {
                Loading = false;
            }
        }

        private void OnClickTakeTradeCard(int index)
        {
            // Started by name with the slot's trade as the argument, so a tab switch's
            // StopAllCoroutines also ends it.
            StartCoroutine("GetConfirmWaitPlayerInfo", tradeMyRegisterInfos.trades[index]);
        }

        private void OnClickUnRegisterTradeCard(int index, TradeRegisterPopupType type)
        {
            // The button pressed decides the type, so the same popup opens either for Withdrawal
            // or for UnRegister.
            UIManager.Instance.Popup<TradeRegisterPopup>().Open(tradeMyRegisterInfos.trades[index], type);
        }

        private void OnClickRegisterList(int index, TradeTicketType ticket)
        {
            // Opens card selection in Register mode with the ticket kind of the pressed button,
            // and passes null for the first two arguments.
            UIManager.Instance.Popup<TradeSelectCardPopup>().Open(null, null, TradeSelectCardPopupType.Register, ticket);
        }

        private void OnClickNormalTradeGuide()
        {
            UIManager.Instance.Popup<TradePTicketPopup>().Open();
        }

        private void OnClickReturnClose(int index)
        {
            // Cancels with CANCELED_AFTER_CLOSE, the status that showed this slot's
            // ReturnCloseBtn.
            StartCoroutine(OnClickUnRegister(index, TradeStatus.CANCELED_AFTER_CLOSE));
        }

        private void OnClickReturnAlias(int index)
        {
            // Cancels with CANCELED_ALIAS, the status that showed this slot's ReturnAliasBtn.
            StartCoroutine(OnClickUnRegister(index, TradeStatus.CANCELED_ALIAS));
        }

        #endregion

        /// <summary>
        /// 트레이드샵에서 구해온 거래 목록 표시
        /// </summary>
        private void OnDrawTradeShopPlayer(GameObject go, object value)
        {
            // Only a Trade value is drawn, and any other value leaves the item as it was.
            var tradeInfo = value as Trade;
            if (tradeInfo != null)
            {
                tradeInfo.ResetTimer();

                SetRemainSecond(go.Find<UILabel>("Frame/LimitTime"), tradeInfo.RemainSecond);

                TradeRemainSecond tradeRemainSecond = new TradeRemainSecond
                {
                    label = go.Find<UILabel>("Frame/LimitTime"),
                    tradeInfo = tradeInfo
                };

                // Overwrites the label's entry, which is what makes the chain for the trade this
                // label showed before end at its next tick.
                shopCountdowns[tradeRemainSecond.label] = tradeRemainSecond;
                StartCoroutine("TradeRemainTimeCounting", tradeRemainSecond);
                
                // A trade listed by the player's own team gets the "My" marker and has its
                // collider turned off, so the item cannot be tapped or long-pressed.
                go.Find("My").SetActive(tradeInfo.sellerTeamName == CommonData.team.name);
                go.GetComponent<BoxCollider>().enabled = tradeInfo.sellerTeamName != CommonData.team.name;
                Player player = new Player()
                {
                    playerOriginId = tradeInfo.sellerReleasePlayerOriginId,
                    limitPassCount = tradeInfo.sellerReleasePlayerLimitPassCount
                };

                go.GetComponent<PlayerCardSlot>().OnDataChange(player);

                // Only BIG, MIDDLE and SMALL set the badge, so any other volume keeps the sprite
                // from the last draw.
                if (tradeInfo.tradeVolume == TradeVolume.BIG)
                {
                    go.Find<UISprite>("Badge").spriteName = "Badge_L";
                }
                if (tradeInfo.tradeVolume == TradeVolume.MIDDLE)
                {
                    go.Find<UISprite>("Badge").spriteName = "Badge_M";
                }
                if (tradeInfo.tradeVolume == TradeVolume.SMALL)
                {
                    go.Find<UISprite>("Badge").spriteName = "Badge_S";
                }

                go.Find("Frame/RegisterName").GetComponent<UILabel>().text = tradeInfo.sellerTeamName;

                // Follows the same wish-row rules as the register slots, except that unused rows
                // here get alpha 76.
                for (int i = 0; i < this.maxWantCardCount; i++)
                {
                    if (i < tradeInfo.wishPlayerOriginIds.Length)
                    {
                        PlayerOrigin info = CommonData.FindPlayerOrigin(tradeInfo.wishPlayerOriginIds[i]);
                        if (info != null)
                        {
                            go.Find("Frame/WantList{0}/Label", i).GetComponent<UILabel>().text = info.DisplayName;
                            go.Find("Frame/WantList{0}", i).GetComponent<UISprite>().spriteName = info.positionGroup == PositionGroup.BATTER ? "trade_pannel_blue" : "trade_pannel_red";
                            go.Find("Frame/WantList{0}", i).GetComponent<UISprite>().color = new Color32(255, 255, 255, 255);
                            go.Find("Frame/WantList{0}/Icon", i).GetComponent<UISprite>().SetActive(true);
                            SpriteStyles.SmallTeamLogo(go.Find("Frame/WantList{0}/Icon", i).GetComponent<UISprite>(), info.teamOrigin);
                        }
                    }
                    else
                    {
                        go.Find("Frame/WantList{0}/Label", i).GetComponent<UILabel>().text = string.Empty;
                        go.Find("Frame/WantList{0}", i).GetComponent<UISprite>().spriteName = "trade_pannel_blue";
                        go.Find("Frame/WantList{0}", i).GetComponent<UISprite>().color = new Color32(255, 255, 255, 76);
                        go.Find("Frame/WantList{0}/Icon", i).GetComponent<UISprite>().SetActive(false);
                    }
                }
            }
        }

        /// <summary>
        /// Reloads the shop, and turns the Record badge on or off according to tradeSuccess.
        /// </summary>
        private void OnSyncTradeShopList(bool tradeSuccess)
        {
            StartCoroutine("GetTradeList");
            Find("TabButtons/Record/New").SetActive(tradeSuccess);
        }

        /// <summary>
        /// Uses the current filter, volume and sort. The response also replaces tradeListInfo and
        /// the ticket fields, so the shop header shows the new counts.
        /// </summary>
        private IEnumerator GetTradeList()
        {
            Loading = true;
            try
            {
                using (HttpRequest request = HttpApi.GetTradeList(filter, volume, sort))
                {
                    yield return StartCoroutine(HttpApi.Send(request, (TradeListInfo res) =>
                    {
                        tradeListInfo = res;
                        SetTicketInfo(tradeListInfo.tradeTickets);
                        this.tradeShopInfos = tradeListInfo.trades;
                        Find<DataHolder>("Shop/Scroll/Data").Data = this.tradeShopInfos;
                        Find("Shop/Empty").SetActive(this.tradeShopInfos.Count <= 0);
                        this.SetHeaderInfo();
                    }));
                }
            }
            finally
            {
                Loading = false;
            }
        }

        /// <summary>
        /// Fetches the seller's player and the wish players for one trade, then opens the wish card
        /// list popup with them and the trade.
        /// </summary>
        private IEnumerator LoadTradePlayerInfo(Trade tradeInfo)
        {
            Loading = true;
            try
            {
                using (HttpRequest request = HttpApi.GetWishPlayerList(tradeInfo.id))
                {
                    yield return StartCoroutine(HttpApi.Send(request, (TradeWishPlayerList res) =>
                    {
                        UIManager.Instance.Popup<TradePlayerWantCardListPopup>().Open(res.sellerPlayer, res.wishPlayers, tradeInfo);
                    }));
                }
            }
            finally
            {
                Loading = false;
            }
        }

        /// <summary>
        /// 트레이드 필터 버튼 클릭 함수
        /// </summary>
        IEnumerator OnClickFilterChange()
        {
            // Opens with the stored filter, or with an all-players filter when none has been
            // chosen yet.
            var popup = UIManager.Instance.Popup<PlayerFilterPopup>().Open(
                filter ?? new PlayerFilter(PlayerFilterType.All), null, false);

            // Polls once per frame until the popup closes.
            while (!popup.IsClosed)
            {
                yield return null;
            }
            // Any result other than OK keeps the previous filter and does not reload.
            if (popup.Result != PopupResults.OK) yield break;

            filter = popup.ResultParam;
            // Waits for the reload, so this coroutine ends only after the new list is bound.
            yield return StartCoroutine("GetTradeList");
        }

        /// <summary>
        /// 트레이드 정렬 버튼 클릭 함수
        /// </summary>
        IEnumerator OnClickSortChange()
        {
            // Opens with the stored sort, or with no sort field when none has been chosen yet; the
            // rest follows the same steps as the filter change.
            var popup = UIManager.Instance.Popup<PlayerSortPopup>().Open(
                sort ?? new PlayerSortOption { sortBy = PlayerSortField.None });

            while (!popup.IsClosed)
            {
                yield return null;
            }
            if (popup.Result != PopupResults.OK) yield break;

            sort = popup.ResultParam;
            yield return StartCoroutine("GetTradeList");
        }

        /// <summary>
        /// 투자금 필터 버튼 클릭 함수
        /// </summary>
        IEnumerator OnClickVolume()
        {
            // Opens with the current volume, which may be null, then waits for the popup and
            // applies the result only on OK.
            var popup = UIManager.Instance.Popup<TradeVolumePopup>().Open(volume);

            while (!popup.IsClosed)
            {
                yield return null;
            }
            if (popup.Result != PopupResults.OK) yield break;

            volume = popup.ResultParam;
            yield return StartCoroutine("GetTradeList");
        }

        private void OnClickTradeShopPlayer(GameObject go)
        {
            // Reads the trade that the item was last drawn with. Own trades never get here,
            // because their collider is off.
            var tradeInfo = go.GetComponent<DataHolder>().Data as Trade;

            // Started by name, so a tab switch's StopAllCoroutines also ends it.
            StartCoroutine("LoadTradePlayerInfo", tradeInfo);
        }
    }
}
