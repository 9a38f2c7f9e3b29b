/*
 * Shows a special attendance event as a scrolling row of per-day player cards and a list of daily
 * missions, both bound from one SpecialAttendance model kept in a field. Open pads the card list
 * to one entry per mission, shows the popup, and for a NEW event opens the guide popup (only when
 * today's mission is day 1) and then the reward popup. Card buttons open confirmation popups whose
 * OK handlers start coroutines that call the server, replace the whole model with the response,
 * pad it again and rebind the cards so DrawCard recomputes every card. A face-down card is turned
 * over by an animation handed this popup, and EndCardOpenAnimation then posts the open and fetches
 * the big card.
 */
namespace HRBall.Popup
{
    using UnityEngine;
    using Valvador.NGUI;
    using System;
    using Valvador.UI;
    using Components;
    using Valvador.Data;
    using Valvador.Http;
    using Valvador.Resource;
    using System.Collections;
    using DataModel;

    public class AttendanceSpecialPopup : NGUIPopup
    {

        /// <summary>
        /// Replaced as a whole after each successful request, so any list read from it earlier is
        /// stale once a coroutine finishes.
        /// </summary>
        private SpecialAttendance specialAttendance;
        /// <summary>
        /// Starts as an empty player on each Open and is overwritten by DrawCard whenever it draws
        /// a card in HOLD status; the hold popup receives it as the current hold.
        /// </summary>
        private SpecialAttendancePlayer nowHoldPlayer;

        public AttendanceSpecialPopup() : base()
        {
        }

        public PopupState Open(SpecialAttendance specialAttendance)
        {
            this.specialAttendance = specialAttendance;
            // Reset here so a hold recorded during an earlier opening is not passed to the hold
            // popup before the cards are drawn again.
            this.nowHoldPlayer = new SpecialAttendancePlayer();
            // Padding has to happen before ShowPopup, because OnShow binds the player list and
            // DrawCard needs one card per mission.
            this.InitCard();
            this.ShowPopup();
            this.CheckGuide();
            return this.state;
        }

        protected override void OnFirstShow()
        {
            // Per card item, OnCreateCard wires the buttons once when the item is created,
            // DrawCard runs on every binding, and a long press asks for the big card.
            this.Find<DataScrollPanel>("CardList/Scroll/Data").OnCreateItem = new DataPanel.CreateItemDelegate(this.OnCreateCard);
            this.Find<DataScrollPanel>("CardList/Scroll/Data").RenderItem = new DataPanel.RenderItemDelegate(this.DrawCard);
            this.Find<DataScrollPanel>("CardList/Scroll/Data").AddChildEventListener(new DataEvents { 
                OnLongPress = new Action<DataEventSource>(this.OnLongPressCard)
             });
            this.Find<DataScrollPanel>("MissionList/Scroll/Data").RenderItem = new DataPanel.RenderItemDelegate(this.DrawMission);
            EventDelegate.Add(this.Find<UIButton>("GuideBtn").onClick, new EventDelegate.Callback(this.OnClickGuideBtn));
        }

        protected override void OnShow()
        {
            // Assigning Data renders each element through the RenderItem delegates registered in
            // OnFirstShow.
            this.Find<DataHolder>("CardList/Scroll/Data").Data = this.specialAttendance.specialAttendancePlayers;
            this.Find<DataHolder>("MissionList/Scroll/Data").Data = this.specialAttendance.specialAttendanceMissions;
            // The texture name comes from the lowercased grade code; a code of "A" would give
            // "img_spacial_a".
            string resourceName = string.Format("img_spacial_{0}", PlayerGradeUtils.GetCode(this.specialAttendance.rewardPlayerGrade).ToLower());
            this.Find<UITexture>("Texture").mainTexture = ResourceLoader.Instance.LoadFrom<Texture>("common", resourceName);
        }

        private void CheckGuide()
        {
            // Only a NEW event opens the guide and reward popups automatically; any other status
            // opens nothing extra.
            if (this.specialAttendance.status == SpecialAttendanceStatus.NEW)
            {
                SpecialAttendanceMission mission = this.specialAttendance.specialAttendanceMissions.Find(p => p.todayMission);
                // On day 1 the guide comes first and the reward popup opens only from its OnClose;
                // on later days the reward popup opens at once.
                if (mission.day == 1)
                {
                    PopupState state = UIManager.Instance.Popup<AttendanceSpecialGuidePopup>().Open();
                    state.OnClose = p =>
                    {
                        CheckReward();
                    };
                }
                else
                {
                    CheckReward();
                }
            }
        }

        private void CheckReward()
        {
            SpecialAttendanceMission mission = this.specialAttendance.specialAttendanceMissions.Find(p => p.todayMission);
            // The reward popup opens only if some mission is flagged todayMission.
            if (mission != null)
            {
                UIManager.Instance.Popup<AttendanceSpecialRewardPopup>().Open(mission);
            }
        }
        
        /// <summary>
        /// Pads the player list with placeholder cards so there is one card per mission, numbering
        /// them as if the existing entries were days 1 to count. With 2 players and 7 missions it
        /// adds days 3 to 7. If there are already as many players as missions, nothing is added.
        /// </summary>
        private void InitCard()
        {
            int count = this.specialAttendance.specialAttendancePlayers.Count;
            for (int i = count; i < this.specialAttendance.specialAttendanceMissions.Count; i++)
            {
                this.specialAttendance.specialAttendancePlayers.Add(new SpecialAttendancePlayer { day = i + 1 });
            }
        }

        private void OnCreateCard(GameObject go)
        {
            // The item carries a PlayerRenderer either directly or as the Card of a
            // PlayerCardSlot. Its own long-press action is switched off, and long presses are
            // handled by OnLongPressCard, which is registered on the list.
            PlayerRenderer component = go.GetComponent<PlayerRenderer>() ?? go.GetComponent<PlayerCardSlot>().Card;
            component.LongPressAction = PlayerRenderer.LongPressActions.None;
            // The handlers capture the item GameObject, not its data, so each click reads whatever
            // data is bound to the item at that moment.
            EventDelegate.Add(UIUtils.Find<UIButton>(go, "ConfirmBtn").onClick, () => OnClickConfirmBtn(go));
            EventDelegate.Add(UIUtils.Find<UIButton>(go, "HoldBtn").onClick, () => OnClickHoldBtn(go));
            EventDelegate.Add(UIUtils.Find<UIButton>(go, "ScoutBtn").onClick, () => OnClickScoutBtn(go));
        }

        private void OnClickConfirmBtn(GameObject go)
        {
            // Hands the animation this popup before playing it; turning the card over continues in
            // EndCardOpenAnimation, which receives the card's GameObject.
            UIUtils.Find<AttendanceSpecialCardAnimation>(go, "Card").Init(this);
            UIUtils.Find<Animation>(go, "Card").Play("AttendanceSpecialCard");
        }

        private void OnClickHoldBtn(GameObject go)
        {
            SpecialAttendancePlayer dataObject = go.GetComponent<DataHolder>().Data as SpecialAttendancePlayer;
            // The hold popup gets both the current hold (an empty player if no HOLD card has been
            // drawn) and the tapped card; OK posts a hold for the tapped card's day.
            PopupState state = UIManager.Instance.Popup<AttendanceHoldPopup>().Open(this.nowHoldPlayer, dataObject);
            state.OnOK = p =>
            {
                StartCoroutine(PostSpecialAttendanceHold(dataObject.day));
            };
        }

        private void OnClickScoutBtn(GameObject go)
        {
            SpecialAttendancePlayer dataObject = go.GetComponent<DataHolder>().Data as SpecialAttendancePlayer;
            // OK posts the tapped card's day together with its player origin id to the
            // changeChance endpoint.
            PopupState state = UIManager.Instance.Popup<AttendanceRecruitPopup>().Open(dataObject.playerOriginId);
            state.OnOK = p =>
            {
                StartCoroutine(PostSpecialAttendanceScout(dataObject.day, dataObject.playerOriginId));
            };
        }

        private void OnClickGuideBtn()
        {
            UIManager.Instance.Popup<AttendanceSpecialGuidePopup>().Open();
        }

        private void OnLongPressCard(DataEventSource source)
        {
            DataHolder picker = (object)source as DataHolder;
            SpecialAttendancePlayer dataObject = picker.Data as SpecialAttendancePlayer;
            // The big card is requested only for face-up cards, which are the ones whose Card/Back
            // is hidden.
            if (UIUtils.Find(((Component)source).transform, "Card/Back").activeSelf == false)
            {
                StartCoroutine(GetSpecialAttendanceBigCard(dataObject.day));
            }
        }

        public void EndCardOpenAnimation(GameObject go)
        {
            StartCoroutine(OpenPlayerBigCard(go));
        }

        IEnumerator OpenPlayerBigCard(GameObject go)
        {
            // go is the Card child of the list item, so the bound data is read from the DataHolder
            // on its parent.
            SpecialAttendancePlayer dataObject = ((Component)go.transform.parent).GetComponent<DataHolder>().Data as SpecialAttendancePlayer;
            // Waits for the open request, which replaces and pads the model but does not rebind.
            // The next line rebinds so the opened card is drawn face up, and only then is the big
            // card fetched.
            yield return StartCoroutine(PostSpecialAttendanceOpen(dataObject.day));
            this.Find<DataHolder>("CardList/Scroll/Data").Data = specialAttendance.specialAttendancePlayers;
            StartCoroutine(GetSpecialAttendanceBigCard(dataObject.day));
        }

        private void DrawCard(GameObject go, object value)
        {
            var model = value as SpecialAttendancePlayer;
            
            // Lets drags that start on the card's slot scroll the card list.
            UIUtils.Find<Transform>(go, "Card/Slot").GetChild(0).gameObject.AddComponent<UIDragScrollView>().scrollView = this.Find<UIScrollView>("CardList/Scroll");
            // Every draw first resets the item to face down, at full alpha and with all buttons
            // and the hold marker hidden, so the branches below only switch on what their state
            // needs.
            UIUtils.Find<UIWidget>(go, string.Empty).alpha = 1f;
            UIUtils.Find<UILabel>(go, "Day").text = string.Format(Localization.Get("dailySpecial_popup_text09"), model.day);
            UIUtils.Find(go, "Card/Slot").SetActive(false);
            UIUtils.Find(go, "Card/Back").SetActive(true);
            UIUtils.Find(go, "ConfirmBtn").SetActive(false);
            UIUtils.Find(go, "HoldBtn").SetActive(false);
            UIUtils.Find(go, "ScoutBtn").SetActive(false);
            UIUtils.Find(go, "Hold").SetActive(false);
            var texture = ResourceLoader.Instance.LoadFrom<Texture>("common", "CardBack_" + PlayerGradeUtils.GetCode(this.specialAttendance.rewardPlayerGrade).ToLower());
            UIUtils.Find<UITexture>(go, "Card/Back").mainTexture = texture;
            // An origin id of 0 means no player has been assigned, so the card stays face down
            // with no buttons.
            if (model.playerOriginId != 0L)
            {
                UIUtils.Find<PlayerCardSlot>(go, string.Empty).OnDataChange(CommonData.FindPlayerOrigin(model.playerOriginId));
                if (model.status == SpecialAttendancePlayerStatus.OPEN)
                {
                    UIUtils.Find(go, "Card/Slot").SetActive(true);
                    UIUtils.Find(go, "Card/Back").SetActive(false);
                    // Only today's card gets a button: Hold while remainDay is nonzero, Scout when
                    // it is 0. With remainDay 0 and todayPlayer true, Scout shows and Hold does
                    // not.
                    UIUtils.Find(go, "HoldBtn").SetActive((this.specialAttendance.remainDay != 0 && model.todayPlayer));
                    UIUtils.Find(go, "ScoutBtn").SetActive((this.specialAttendance.remainDay == 0 && model.todayPlayer));
                    // Open cards from other days are dimmed to half alpha.
                    UIUtils.Find<UIWidget>(go, string.Empty).alpha = !model.todayPlayer ? 0.5f : 1f;
                }
                else if (model.status == SpecialAttendancePlayerStatus.HOLD)
                {
                    // Records the held card so the next hold popup receives it as the current
                    // hold.
                    nowHoldPlayer = model;
                    UIUtils.Find(go, "Card/Slot").SetActive(true);
                    UIUtils.Find(go, "Card/Back").SetActive(false);
                    UIUtils.Find(go, "Hold").SetActive(true);
                    // Makes sure a today player exists before the Find calls below read its
                    // status.
                    if (this.specialAttendance.specialAttendancePlayers.FindAll(p => p.todayPlayer == true).Count > 0)
                    {
                        // On the held card, Scout appears only when remainDay is 0 and today's
                        // card is already open; in that same case the hold marker is hidden below.
                        UIUtils.Find(go, "ScoutBtn").SetActive(this.specialAttendance.remainDay == 0 && this.specialAttendance.specialAttendancePlayers.Find(p => p.todayPlayer == true).status == SpecialAttendancePlayerStatus.OPEN);
                        if (this.specialAttendance.remainDay == 0)
                        {
                            if (this.specialAttendance.specialAttendancePlayers.Find(p => p.todayPlayer == true).status == SpecialAttendancePlayerStatus.OPEN)
                            {
                                UIUtils.Find(go, "Hold").SetActive(false);
                            }
                        }
                    }
                }
                else
                {
                    // Any other status with an assigned player shows the confirm button, which
                    // starts turning the card over.
                    UIUtils.Find(go, "ConfirmBtn").SetActive(true);
                    UIUtils.Find<UILabel>(go, "ConfirmBtn/Label").text = Localization.Get("dailySpecial_button_confirm");
                }
            }
        }

        private void DrawMission(GameObject go, object value)
        {
            var model = value as SpecialAttendanceMission;
            // ASSET rewards read as "Name 500", while other item types read as "Name x3".
            string text1 = model.rewardItemType != "ASSET" ? " x" : " ";
            UIUtils.Find<UILabel>(go, "Day").text = string.Format(Localization.Get("dailySpecial_popup_text09"), model.day);
            UIUtils.Find<UILabel>(go, "Mission").text = model.msn;
            UIUtils.Find<UILabel>(go, "Reward").text = model.rewardItemName + text1 + model.rewardItemAmount;
            UIUtils.Find<UISprite>(go, string.Empty).spriteName = !model.todayMission ? "MissionPannel_off" : "MissionPannel_on";
            // The NGUI color tag tints the goal part, giving text such as "2/" followed by the
            // colored goal 5.
            UIUtils.Find<UILabel>(go, "Count").text = model.currentCount + "/[00AEFFFF]" + model.goalCount;
            // The progress count shows until the mission is achieved, and then the Clear marker
            // replaces it.
            UIUtils.Find(go, "Count").SetActive(!model.achieve);
            UIUtils.Find(go, "Clear").SetActive(model.achieve);
        }

        IEnumerator PostSpecialAttendanceOpen(int day)
        {
            // Loading stays set for the whole request; the finally block clears it whether or not
            // the request succeeds.
            this.Loading = true;
            try
            {
                using (HttpRequest request = HttpApi.Request("POST", "/dailySpecialAttendance/nextPlayer/day/" + day))
                {
                    yield return request.Send();
                    if (request.IsSuccess == true)
                    {
                        // The model is replaced and padded again; the card list is rebound by the caller.
                        this.specialAttendance = request.Deserialize<SpecialAttendance>();
                        // Rebinding is left to OpenPlayerBigCard, which waits for this coroutine
                        // to finish.
                        this.InitCard();
                    }
                }
            }
            finally
            {
                Loading = false;
            }
        }

        IEnumerator PostSpecialAttendanceHold(int day)
        {
            this.Loading = true;
            try
            {
                using (HttpRequest request = HttpApi.Request("POST", "/dailySpecialAttendance/hold/day/" + day))
                {
                    yield return request.Send();
                    if (request.IsSuccess == true)
                    {
                        // The list is rebound so the cards show the new hold state and held player.
                        this.specialAttendance = request.Deserialize<SpecialAttendance>();
                        this.InitCard();
                        this.Find<DataHolder>("CardList/Scroll/Data").Data = this.specialAttendance.specialAttendancePlayers;
                    }
                }
            }
            finally
            {
                Loading = false;
            }
        }

        IEnumerator PostSpecialAttendanceScout(int day, long playerOriginId)
        {
            this.Loading = true;
            try
            {
                using (HttpRequest request = HttpApi.Request("POST", "/dailySpecialAttendance/changeChance/day/" + day + "/playerOriginId/" + playerOriginId))
                {
                    yield return request.Send();
                    if (request.IsSuccess == true)
                    {
                        // The list is rebound so the cards' buttons follow the new model.
                        this.specialAttendance = request.Deserialize<SpecialAttendance>();
                        this.InitCard();
                        this.Find<DataHolder>("CardList/Scroll/Data").Data = this.specialAttendance.specialAttendancePlayers;
                    }
                }
            }
            finally
            {
                Loading = false;
            }
        }

        IEnumerator GetSpecialAttendanceBigCard(int day)
        {
            this.Loading = true;
            try
            {
                using (HttpRequest request = HttpApi.Request("GET", "/dailySpecialAttendance/bigCard/day/" + day))
                {
                    yield return request.Send();
                    if (request.IsSuccess == true)
                    {
                        // Only the model is replaced here; the card list is not rebound and
                        // InitCard is not run.
                        this.specialAttendance = request.Deserialize<SpecialAttendance>();
                    }
                }
            }
            finally
            {
                Loading = false;
            }
        }
    }
}
