/*
 * Drives an inventory screen with three tabs: a player card list where cards are picked for
 * release or locking, a limit-break list, and a grid of sub-skill books that can be combined.
 * Show(tab) stores the tab and asks the server for the locker count. On success the reply updates
 * the limits on CommonData.user, Show(count) shows the layer, and the stored tab is built again,
 * while OnShow and tab clicks go through SetCurrentTab. Card data is read from CommonData.players,
 * and popups opened here get OnClose callbacks that clear selections or reload data. Server calls
 * go through SendForReply, and each waiting coroutine keeps Loading set until its request is done.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Valvador.Data;
using Valvador.Http;
using Valvador.NGUI;
using Valvador.Resource;
using Valvador.UI;
using HRBall.Components;
using HRBall.DataModel;
using HRBall.Layer;
using HRBall.Popup;
using Valvador;
using UnityEngine;

namespace HRBall.View
{
    /// <summary>
    /// UI objects are reached through Find with slash-separated path strings such as
    /// "PlayerList/BottomFrame/ReleaseBtn", so each string is tied to the names of the layer's
    /// objects.
    /// </summary>
    public class InventoryView : UIView
    {
        /// <summary>
        /// Passed as the type argument to LayerUtils.SetupTabs and SelectTab. SetCurrentTab
        /// switches on these three values, and PlayerList is the default tab for Show.
        /// </summary>
        public enum InventoryTabs
        {
            PlayerList = 0,
            LimitBreak,
            Skill
        }
        
        /// <summary>
        /// Card list for the PlayerList tab. Its Selections drive the release, lock and
        /// deselect-all buttons, and the last entry in Selections is the one shown in the bottom
        /// frame.
        /// </summary>
        [SerializeField]
        private PlayerCardList inventoryList;
        
        /// <summary>
        /// Card list for the LimitBreak tab. Only its first selection is used, both for the bottom
        /// frame and for the limit-break popup.
        /// </summary>
        [SerializeField]
        private PlayerCardList limitbreakList;

        /// <summary>
        /// Backing list for limitbreakList.Players. InitLimitBreakPlayers replaces it with the
        /// sorted result of CommonData.GetAllLimitBreakablePlayers.
        /// </summary>
        private List<Player> limitBreakPlayers = new List<Player>();

        /// <summary>
        /// Candidates for the low-grade bulk release. It stays null until
        /// CheckLowGradeAllReleaseBtn first runs, and that happens only in OnSyncPlayers, so the
        /// bulk button's click does nothing before a Refresh.
        /// </summary>
        private List<Player> releaseLowGradePlayers = null;

        //SubSkillBook
        private SubSkillBookData subSkillBookData;        
        private GameObject batterObj;
        private GameObject pitcherObj;           
        /// <summary>
        /// Skill-book button that is currently highlighted, or null when none is. Its GameObject
        /// name is parsed as a SubSkillBookGrade by OnClickSkillCombineBtn.
        /// </summary>
        private GameObject selectedSkillObj;
        
        /// <summary>
        /// Tab to build. Show sets it before the layer is visible, and it is read again when the
        /// locker-count reply arrives and in OnShow.
        /// </summary>
        private InventoryTabs currentTab;
        
        /// <summary>
        /// Cached on the first Show(count) call through a scene-wide FindObjectOfType lookup.
        /// </summary>
        private InventoryButtons inventoryButtons;
        
        /// <summary>
        /// Entry point: plays the screen's BGM, stores the tab and starts the locker-count request.
        /// The layer itself is shown only once that request succeeds, through Show(int).
        /// </summary>
        public void Show(InventoryTabs tabs = InventoryTabs.PlayerList)
        {
            SingletonMonoBehaviour<SoundManager>.Instance.PlayBgm(BgmKey);

            currentTab = tabs;
            // Started on UIManager rather than on this view, since Unity will not start a
            // coroutine on an inactive object, and this view's layer is shown only later, in
            // Show(int).
            UIManager.Instance.StartCoroutine(GetPlayerLockerCount());
        }
        
        /// <summary>
        /// Called from the locker-count reply with the server's count. It shows the layer, then
        /// hands the count to InventoryButtons.
        /// </summary>
        public void Show(int count)
        {
            ShowLayer();

            if (inventoryButtons == null)
            {
                inventoryButtons = FindObjectOfType<InventoryButtons>();
            }

            inventoryButtons.ShowLockerCount(count);
        }

        /// <summary>
        /// Runs once. It wires each tab button so that a click goes through SetCurrentTab with that
        /// tab's enum value.
        /// </summary>
        protected override void OnFirstShow()
        {
            LayerUtils.SetupTabs<InventoryTabs>(this, (go, tab) =>
            {
                SetCurrentTab(tab);
            });
        }

        protected override void OnShow()
        {
            SetCurrentTab(currentTab);
            // Turns off the skill tab's combine button and shows its Off panel. It reads no
            // sub-skill-book data, so it can run before any GetSubSkillBook reply.
            SetSubSkillBookCount();
        }
        
        /// <summary>
        /// Selects the tab in the UI and rebuilds its content: the player list at once, the
        /// limit-break list either directly or through the tutorial coroutine, and the skill tab
        /// through a server request.
        /// </summary>
        private void SetCurrentTab(InventoryTabs tab)
        {
            currentTab = tab;
            LayerUtils.SelectTab(this, tab);

            switch (currentTab)
            {
                case InventoryTabs.PlayerList:
                    InitPlayerList();
                    break;
                case InventoryTabs.LimitBreak:

                    //TutorialCheck 
                    if (CommonData.user.tutorialTriggers != null)
                    {
                        // While the PLAYER_LIMIT_PASS tutorial trigger is set, the normal list is
                        // not built. Instead the bottom frame is emptied, its button is disabled,
                        // and GetLimitBreakTutorial opens the guided popup.
                        if (CommonData.user.tutorialTriggers.Contains(TutorialTrigger.PLAYER_LIMIT_PASS))
                        {
                            Find<DataHolder>("LimitBreak/BottomFrame/Selection").Data = null;
                            Find<UIButton>("LimitBreak/BottomFrame/LimitBreakBtn").IsEnabled(false);
                            Find<UILabel>("LimitBreak/BottomFrame/LimitBreakBtn/Label").ButtonGrayed3(false);
                            Find<EffectManager>("LimitBreak/BottomFrame/LimitBreakBtn/Effect").Set(false);

                            // The coroutine is named here as a string, so a rename of
                            // GetLimitBreakTutorial must be matched here.
                            StartCoroutineWhenActive("GetLimitBreakTutorial");
                        }
                        else
                        {
                            // Outside the tutorial, the list is rebuilt and the bottom frame is
                            // updated from whatever selection remains after the rebuild.
                            InitLimitBreakPlayers();
                            OnClickLimitPlayer();
                        }
                    }
                    else
                    {
                        InitLimitBreakPlayers();
                        OnClickLimitPlayer();
                    }

                
                    break;
                case InventoryTabs.Skill:
                    // The skill data is loaded from the server each time this tab is chosen, and
                    // the grid is drawn in the reply handler. The coroutine is named by string,
                    // like the tutorial one.
                    StartCoroutineWhenActive("GetSubSkillBook");
                    break;
            }
        }

        /// <summary>
        /// Rebuilds both lists from CommonData.players while keeping the player-list selection,
        /// unlike InitPlayerList, which clears it. This is the only place where the low-grade
        /// release candidates are recomputed.
        /// </summary>
        private void OnSyncPlayers()
        {
            inventoryList.Players = CommonData.players.FindAll(p => p.status != PlayerStatus.BEFORE_CREATED);

            // NGUI color markup: the text opens with a color tag, "[-]" closes it before the
            // count, and the tag opens again after the count. Example: with 3 cards selected, the
            // first format argument is "[-]3[30C8FFFF]", and 10 is passed as the second.
            Find<UILabel>("PlayerList/BottomFrame/SelectPlayerInfo").text = "[30C8FFFF]" + string.Format(Localization.Get("inventory_locker_text02"), "[-]" +  inventoryList.Selections.Count + "[30C8FFFF]", 10);
            Find<UILabel>("PlayerList/Label").text = string.Format(Localization.Get("inventory_locker_text01"), inventoryList.Players.Count, "[00AEFFFF]" +  CommonData.user.maxPlayerLocker);

            // The bottom frame shows the last entry in Selections, not the first.
            if (inventoryList.Selections.Count > 0)
            {
                Find<DataHolder>("PlayerList/BottomFrame/Selection").Data = inventoryList.Selections[inventoryList.Selections.Count - 1];
            }

            CheckLowGradeAllReleaseBtn();

            // Calls ClearSelection on the limit-break list, so any limit-break selection made
            // before the sync is dropped here.
            InitLimitBreakPlayers();

            // If the limit-break list still has a selection, the bottom frame and button follow
            // its first entry. Otherwise the frame is emptied and the button, its label and its
            // effect are turned off.
            if (limitbreakList.Selections.Count > 0)
            {
                Find<DataHolder>("LimitBreak/BottomFrame/Selection").Data = limitbreakList.Selections[0];
                SetBottomUI();
            }
            else
            {
                Find<DataHolder>("LimitBreak/BottomFrame/Selection").Data = null;
                Find<UIButton>("LimitBreak/BottomFrame/LimitBreakBtn").IsEnabled(false);
                Find<UILabel>("LimitBreak/BottomFrame/LimitBreakBtn/Label").ButtonGrayed3(false);
                Find<EffectManager>("LimitBreak/BottomFrame/LimitBreakBtn/Effect").Set(false);
            }
        }

        /// <summary>
        /// Sends request; once it ends, onDone gets it and its reply as T (default unless OK).
        /// </summary>
        private HttpRequest SendForReply<T>(HttpRequest request, Action<HttpRequest, T> onDone)
        {
            // Subscribed before Send starts, so the done state cannot be missed. On failure onDone
            // gets default(T), which is null for these reply classes, hence the null checks in
            // every handler.
            request.OnStateChange += r => { if (r.IsDone) onDone(r, r.IsSuccess ? r.ResponseJson<T>() : default(T)); };
            // Run on UIManager, so the request keeps going even if this view is deactivated.
            // Callers only poll IsDone.
            UIManager.Instance.StartCoroutine(request.Send());
            return request;
        }

        /// <summary>
        /// Typed wrapper: picks the API name, and the reply is parsed as PlayerLockerCountReply.
        /// </summary>
        private HttpRequest GetPlayerLockerCount(Action<HttpRequest, PlayerLockerCountReply> onDone)
        {
            return SendForReply(HttpApi.Call("GetPlayerLockerCount"), onDone);
        }

        private HttpRequest GetSubSkillBookRequest(Action<HttpRequest, SubSkillBookReply> onDone)
        {
            return SendForReply(HttpApi.Call("GetSubSkillBook"), onDone);
        }

        /// <summary>
        /// Full locker-count flow used by Show. On a successful reply without error, it stores the
        /// player and change locker limits, shows the layer with the count and rebuilds the stored
        /// tab. Time-outs, other failures and replies with error set are only logged, and this call
        /// then does not show the layer.
        /// </summary>
        private IEnumerator GetPlayerLockerCount()
        {
            this.Loading = true;

            // The using block disposes the request once the wait loop ends. The handler itself
            // runs from OnStateChange, not from this loop.
            using (var request = this.GetPlayerLockerCount(
                (req, output) =>
                {
                    switch (req.ResultState)
                    {
                        case HttpResultStates.OK:
                            if (output != null)
                            {
                                if (output.error)
                                {
                                    Debug.LogWarning("error");
                                }
                                else
                                {
                                    CommonData.user.maxPlayerLocker = output.maxPlayerLocker;
                                    CommonData.user.maxChangeLocker = output.maxChangeLocker;
                                    Show(output.playerLockerCount);
                                    
                                    // Only PlayerList and LimitBreak are rebuilt here; the Skill
                                    // tab has no case.
                                    switch (currentTab)
                                    {
                                        case InventoryTabs.PlayerList:
                                            InitPlayerList();
                                            break;
                                        case InventoryTabs.LimitBreak:
                                            InitLimitBreakPlayers();
                                            OnClickLimitPlayer();
                                            break;
                                    }
                                }
                            }
                            break;
                        case HttpResultStates.TimedOut:
                            Debug.LogWarning("error");
                            break;
                        default:
                            Debug.LogWarning("error");
                            break;
                    }
                }
            ))
            {

                while (!request.IsDone)
                {
                    yield return null;
                }
            }

            Loading = false;
        }

        /// <summary>
        /// Same request and handling as GetPlayerLockerCount but without Show(count), so the layer
        /// is not shown again and InventoryButtons gets no new count. It runs after the limit-break
        /// popup closes in the tutorial, when only the limits and the current tab need updating.
        /// </summary>
        private IEnumerator GetTutorialPlayerLockerCount()
        {
            this.Loading = true;

            using (var request = this.GetPlayerLockerCount(
                (req, output) =>
                {
                    switch (req.ResultState)
                    {
                        case HttpResultStates.OK:
                            if (output != null)
                            {
                                if (output.error)
                                {
                                    Debug.LogWarning("error");
                                }
                                else
                                {
                                    CommonData.user.maxPlayerLocker = output.maxPlayerLocker;
                                    CommonData.user.maxChangeLocker = output.maxChangeLocker;

                                    switch (currentTab)
                                    {
                                        case InventoryTabs.PlayerList:
                                            InitPlayerList();
                                            break;
                                        case InventoryTabs.LimitBreak:
                                            InitLimitBreakPlayers();
                                            OnClickLimitPlayer();
                                            break;
                                    }
                                }
                            }
                            break;
                        case HttpResultStates.TimedOut:
                            Debug.LogWarning("error");
                            break;
                        default:
                            Debug.LogWarning("error");
                            break;
                    }
                }
            ))
            {

                while (!request.IsDone)
                {
                    yield return null;
                }
            }

            Loading = false;
        }

        /// <summary>
        /// Rebuilds the player tab from scratch: it lists cards other than BEFORE_CREATED, clears
        /// the selection, sets the count label to zero and disables release and lock before
        /// OnClickPlayer recomputes the whole bottom frame.
        /// </summary>
        private void InitPlayerList()
        {
            inventoryList.Players = CommonData.players.FindAll(p => p.status != PlayerStatus.BEFORE_CREATED);
            inventoryList.OnSelectionChange = OnClickPlayer;
            inventoryList.ClearSelection();

            // The count is a literal 0 because the selection was just cleared.
            Find<UILabel>("PlayerList/BottomFrame/SelectPlayerInfo").text = "[30C8FFFF]" + string.Format(Localization.Get("inventory_locker_text02"), "[-]" +  0 + "[30C8FFFF]", 10);
            Find<UILabel>("PlayerList/Label").text = string.Format(Localization.Get("inventory_locker_text01"), inventoryList.Players.Count, "[00AEFFFF]" +  CommonData.user.maxPlayerLocker);
            
            Find<UIButton>("PlayerList/BottomFrame/ReleaseBtn").isEnabled = false;
            Find<UIButton>("PlayerList/BottomFrame/LockBtn").isEnabled = false;
            
            // Brings the bottom frame, the button states and the count label in line with the
            // now-empty selection.
            OnClickPlayer();        
        }

        /// <summary>
        /// Selection-change handler for the player list. It sets the bottom frame and the enabled
        /// state of release, lock and deselect-all from the current selections.
        /// </summary>
        private void OnClickPlayer()
        {
            if (inventoryList.Selections.Count > 0)
            {
                Find<DataHolder>("PlayerList/BottomFrame/Selection").Data = inventoryList.Selections[inventoryList.Selections.Count - 1];
            }
            else
            {
                Find<DataHolder>("PlayerList/BottomFrame/Selection").Data = null;
            }

            // Release is off when nothing is selected, or when any selected card is locked,
            // playing, the main player, or not in NORMAL status. Find returns the first such card,
            // and Contains is true when one is found. Example: three cards are selected and one is
            // locked, so release stays off while lock stays on.
            if (inventoryList.Selections.Contains(inventoryList.Selections.Find(p => p.locked || p.IsPlaying || p.mainPlayer || p.status != PlayerStatus.NORMAL)) || inventoryList.Selections.Count == 0)
            {
                Find<UIButton>("PlayerList/BottomFrame/ReleaseBtn").isEnabled = false;
                Find<UILabel>("PlayerList/BottomFrame/ReleaseBtn/Label").ButtonGrayed3(false);
            }
            else
            {
                Find<UIButton>("PlayerList/BottomFrame/ReleaseBtn").isEnabled = true;
                Find<UILabel>("PlayerList/BottomFrame/ReleaseBtn/Label").ButtonGrayed3(true);
            }
            
            // Lock and deselect-all only need a non-empty selection, so locked or playing cards
            // can still be sent to the lock popup.
            if (inventoryList.Selections.Count == 0)
            {
                Find<UIButton>("PlayerList/BottomFrame/LockBtn").isEnabled = false;
                Find<UILabel>("PlayerList/BottomFrame/LockBtn/Label").ButtonGrayed3(false);
                
                Find<UIButton>("PlayerList/BottomFrame/UnSelectAllBtn").isEnabled = false;
                Find<UILabel>("PlayerList/BottomFrame/UnSelectAllBtn/Label").ButtonGrayed3(false);
            }
            else
            {
                Find<UIButton>("PlayerList/BottomFrame/LockBtn").isEnabled = true;
                Find<UILabel>("PlayerList/BottomFrame/LockBtn/Label").ButtonGrayed3(true);
                
                Find<UIButton>("PlayerList/BottomFrame/UnSelectAllBtn").isEnabled = true;
                Find<UILabel>("PlayerList/BottomFrame/UnSelectAllBtn/Label").ButtonGrayed3(true);
            }

            

            Find<UILabel>("PlayerList/BottomFrame/SelectPlayerInfo").text = "[30C8FFFF]" + string.Format(Localization.Get("inventory_locker_text02"), "[-]" +  inventoryList.Selections.Count + "[30C8FFFF]", 10);
        }

        /// <summary>
        /// Collects the cards the bulk release may take: unlocked, not playing, not the main
        /// player, NORMAL status and origin grade NORMAL. The button is on only when at least one
        /// such card exists, and the list is kept as it is for the click handler.
        /// </summary>
        private void CheckLowGradeAllReleaseBtn()
        {
            releaseLowGradePlayers = CommonData.players.FindAll(p=>p.locked == false && p.IsPlaying == false && p.mainPlayer==false && p.status == PlayerStatus.NORMAL && p.PlayerOrigin.grade == PlayerGrade.NORMAL);

            if (releaseLowGradePlayers != null && releaseLowGradePlayers.Count > 0)
            {
                Find<UIButton>("PlayerList/BottomFrame/LowAllReleaseBtn").isEnabled = true;
                Find<UILabel>("PlayerList/BottomFrame/LowAllReleaseBtn/Label").ButtonGrayed3(true);
            }
            else
            {
                Find<UIButton>("PlayerList/BottomFrame/LowAllReleaseBtn").isEnabled = false;
                Find<UILabel>("PlayerList/BottomFrame/LowAllReleaseBtn/Label").ButtonGrayed3(false);
            }
        }

        
        /// <summary>
        /// Opens the release popup with the candidates gathered at the last sync, not a fresh
        /// query. Closing the popup clears the player-list selection.
        /// </summary>
        public void OnClickLowGradeAllReleaseBtn()
        {
            if (releaseLowGradePlayers != null && releaseLowGradePlayers.Count > 0)
            {
                var p = UIManager.Instance.Popup<InventoryPlayerPopup>().Open(releaseLowGradePlayers, InventoryPlayerPopup.MenuType.Release);
                
                p.OnClose = (_p) =>
                {
                    inventoryList.ClearSelection();
                };        
            }
        }

        public void OnClickReleaseBtn()
        {
            // The selection is copied into a new list, so the ClearSelection in OnClose does not
            // empty the list the popup was given.
            var p = UIManager.Instance.Popup<InventoryPlayerPopup>().Open(new List<Player>(inventoryList.Selections), InventoryPlayerPopup.MenuType.Release);
            
            p.OnClose = (_p) =>
            {
                inventoryList.ClearSelection();
            };
        }

        public void OnClickLockBtn()
        {
            // Same as release but in Lock mode. Any non-empty selection is allowed, and closing
            // the popup clears it.
            var p = UIManager.Instance.Popup<InventoryPlayerPopup>().Open(new List<Player>(inventoryList.Selections), InventoryPlayerPopup.MenuType.Lock);
            
            p.OnClose = (_p) =>
            {
                inventoryList.ClearSelection();
            };
        }

        /// <summary>
        /// Plays the button sound, clears all selections and rebuilds the count label from
        /// Selections.Count after the clear.
        /// </summary>
        public void OnClickUnSelectAllBtn()
        {
            SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("COMMON_BTN_02");
            
            inventoryList.ClearSelection();
            
            Find<UILabel>("PlayerList/BottomFrame/SelectPlayerInfo").text = "[30C8FFFF]" + string.Format(Localization.Get("inventory_locker_text02"), "[-]" +  inventoryList.Selections.Count + "[30C8FFFF]", 10);
        }

        /// <summary>
        /// Rebuilds the limit-break list from CommonData.GetAllLimitBreakablePlayers, sorted by the
        /// origin's personCode in ascending order, and routes its selection changes to
        /// OnClickLimitPlayer.
        /// </summary>
        private void InitLimitBreakPlayers()
        {
            limitBreakPlayers.Clear();

            limitBreakPlayers = CommonData.GetAllLimitBreakablePlayers();

            // List.Sort is not stable, so cards that share a personCode may come out in any order
            // among themselves. Example: codes 12, 5, 12 sort to 5, 12, 12.
            limitBreakPlayers.Sort((Player x, Player y) => { return x.PlayerOrigin.personCode.CompareTo(y.PlayerOrigin.personCode); });
            
            // limitbreakList.Players now refers to the same list object as limitBreakPlayers.
            limitbreakList.Players = limitBreakPlayers;
            limitbreakList.ClearSelection();
            limitbreakList.OnSelectionChange = OnClickLimitPlayer;
        }

        /// <summary>
        /// Needs at least one limit-break selection, which both callers check first. The button,
        /// label and effect are on only when that card's IsLimitBreakable is true.
        /// </summary>
        private void SetBottomUI()
        {
            var player = limitbreakList.Selections[0];

            if (player.IsLimitBreakable)
            {
                Find<UIButton>("LimitBreak/BottomFrame/LimitBreakBtn").isEnabled = true;
                Find<UILabel>("LimitBreak/BottomFrame/LimitBreakBtn/Label").ButtonGrayed3(true);
                Find<EffectManager>("LimitBreak/BottomFrame/LimitBreakBtn/Effect").Set(true);
            }
            else
            {
                Find<UIButton>("LimitBreak/BottomFrame/LimitBreakBtn").isEnabled = false;
                Find<UILabel>("LimitBreak/BottomFrame/LimitBreakBtn/Label").ButtonGrayed3(false);
                Find<EffectManager>("LimitBreak/BottomFrame/LimitBreakBtn/Effect").Set(false);
            }
        }

        /// <summary>
        /// Selection-change handler for the limit-break list. It shows the first selected card and
        /// its button state, or clears the frame when nothing is selected.
        /// </summary>
        private void OnClickLimitPlayer()
        {
            if (limitbreakList.Selections.Count > 0)
            {
                Find<DataHolder>("LimitBreak/BottomFrame/Selection").Data = limitbreakList.Selections[0];
                SetBottomUI();
                //TutorialCheck 
                if (CommonData.user.tutorialTriggers != null)
                {
                    // In the PLAYER_LIMIT_PASS tutorial, the tutorial popup is opened if it is not
                    // already active, and the limit-break button's collider is added to it through
                    // AddTouch.
                    if (CommonData.user.tutorialTriggers.Contains(TutorialTrigger.PLAYER_LIMIT_PASS))
                    {
                        TutorialPopup tutorialPopup = UIManager.Instance.Popup<TutorialPopup>();
                        if (!TutorialPopup.IsActive)
                            tutorialPopup.Open();
                        tutorialPopup.AddTouch(Find<BoxCollider>("LimitBreak/BottomFrame/LimitBreakBtn"));
                    }
                }

            }
            else
            {
                Find<DataHolder>("LimitBreak/BottomFrame/Selection").Data = null;
                
                Find<UIButton>("LimitBreak/BottomFrame/LimitBreakBtn").IsEnabled(false);
                Find<UILabel>("LimitBreak/BottomFrame/LimitBreakBtn/Label").ButtonGrayed3(false);
                Find<EffectManager>("LimitBreak/BottomFrame/LimitBreakBtn/Effect").Set(false);
            }
        }

        /// <summary>
        /// Precondition: limitbreakList has at least one selection, since Selections[0] is read
        /// directly. OnClickLimitPlayer keeps the button disabled while the selection is empty.
        /// </summary>
        public void OnClickLimitBreakBtn()
        {
            //TutorialCheck 
            if (CommonData.user.tutorialTriggers != null)
            {
                if (CommonData.user.tutorialTriggers.Contains(TutorialTrigger.PLAYER_LIMIT_PASS))
                {
                    // During the tutorial the popup also gets the whole list. On close the list is
                    // rebuilt and the limits are fetched again without showing the layer again.
                    // The normal path sets no OnClose here.
                    var p = UIManager.Instance.Popup<LimitBreakPopup>().Open(limitbreakList.Players, limitbreakList.Selections[0]);
                    
                    p.OnClose = _p =>
                        {
                            InitLimitBreakPlayers();
                            StartCoroutine(GetTutorialPlayerLockerCount());
                        };
                }
                else
                {
                    UIManager.Instance.Popup<LimitBreakPopup>().Open(limitbreakList.Selections[0]);
                }
            }
            else
            {
                UIManager.Instance.Popup<LimitBreakPopup>().Open(limitbreakList.Selections[0]);
            }
        }
        
        public void OnClickGuideBtn()
        {
            // Opens the guide popup with the "LimitBreak" key, whichever tab is active.
            UIManager.Instance.Popup<GuidePopup>().Open("LimitBreak");
        }
        
        /// <summary>
        /// Tutorial limit-break flow: marks the tutorial card locally, waits for the server's
        /// tutorial list, then opens the popup with that list and the card. It yields until the
        /// LimitBreakPopup is no longer active, and refreshes the limits through
        /// GetTutorialPlayerLockerCount when the popup closes.
        /// </summary>
        private IEnumerator GetLimitBreakTutorial()
        {
            this.Loading = true;

            // The tutorial's card is found by its fixed origin id; its status is set to LIMITBREAK
            // in local data before the popup opens.
            var player = CommonData.players.Find(p => p.playerOriginId == 300628);

            player.status = PlayerStatus.LIMITBREAK;

            // Waits for GetLimitBreakTutorialData to finish, so CommonData.limitBreakTutorialData
            // is set before the popup reads it.
            yield return StartCoroutine(GetLimitBreakTutorialData(player.id));
            
            var popup = UIManager.Instance.Popup<LimitBreakPopup>().Open(CommonData.limitBreakTutorialData, player);
            
            popup.OnClose = _p =>
                {
                    StartCoroutine(GetTutorialPlayerLockerCount());
                };
            
            // Polls the popup every frame. Loading is turned off inside the loop, so the loading
            // state does not stay on over the open popup.
            while (UIManager.Instance.FindPopup<LimitBreakPopup>().IsActive)
            {
                Loading = false;
                yield return null;
            }
            
            Loading = false;
        }

        /// <summary>
        /// The server's players for the limit-break tutorial, into CommonData.limitBreakTutorialData.
        /// </summary>
        private IEnumerator GetLimitBreakTutorialData(long playerId)
        {
            // The request runs as a coroutine on this view, and the callback replaces the shared
            // CommonData.limitBreakTutorialData.
            yield return StartCoroutine(HttpApi.Send<List<Player>>(HttpApi.Call("GetLimitBreakTutorialData", "playerId", playerId), players => { CommonData.limitBreakTutorialData = players; }));
        }

        /// <summary>
        /// Rebuilds the lists from CommonData.players where the view stands, without showing it again.
        /// </summary>
        public void Refresh()
        {
            OnSyncPlayers();
        }

        /// <summary>
        /// Draws the skill grid from subSkillBookData, which must already be set. First the bottom
        /// frame and the highlight are reset, then each SubSkillBookGrade value gets its small icon
        /// and amount.
        /// </summary>
        private void RenderSubSkillBooks()
        {
            ResetSkillSelected();

            foreach(SubSkillBookGrade item in Enum.GetValues(typeof(SubSkillBookGrade)))
            {
                               
                // The path is formatted from the enum value's name, so every grade needs both an
                // entry in subSkillBooks and a child of that name under Skill/SkillData.
                Find<UITexture>("Skill/SkillData/{0}", item).mainTexture = SingletonMonoBehaviour<ResourceLoader>.Instance.LoadFrom<Texture>("item", subSkillBookData.subSkillBooks[item].resourceInfo.imageSmallFileName);
                Find<UILabel>("Skill/SkillData/{0}/Count", item).text = subSkillBookData.subSkillBooks[item].amount.ToString();
            }
            SetSubSkillBookCount();


        }

        /// <summary>
        /// Disables the combine button and its effect, and shows the Off panel in place of the On
        /// panel.
        /// </summary>
        private void SetSubSkillBookCount()
        {
            Find<UIButton>("Skill/BottomFrame/CombineBtn").isEnabled = false;
            Find<UILabel>("Skill/BottomFrame/CombineBtn/Label").ButtonGrayed3(false);
            Find<EffectManager>("Skill/BottomFrame/CombineBtn/Effect").Set(false);
            
            Find("Skill/BottomFrame/On").SetActive(false);
            Find("Skill/BottomFrame/Off").SetActive(true);
        }

        /// <summary>
        /// Clears the skill selection: turns combine off, shows the Off panel with the GRADE1
        /// material count and hides the previous button's "Selected" child. It needs
        /// subSkillBookData, since the label reads its GRADE1 combine entry.
        /// </summary>
        private void ResetSkillSelected()
        {
            
            Find<UIButton>("Skill/BottomFrame/CombineBtn").isEnabled = false;
            Find<UILabel>("Skill/BottomFrame/CombineBtn/Label").ButtonGrayed3(false);
            Find<EffectManager>("Skill/BottomFrame/CombineBtn/Effect").Set(false);
            
            Find("Skill/BottomFrame/On").SetActive(false);
            Find("Skill/BottomFrame/Off").SetActive(true);

            Find<UILabel>("Skill/BottomFrame/Off/Label").text = string.Format(Localization.Get("inventory_popup_skillCombination_text05"), subSkillBookData.subSkillBookCombineMaterials[SubSkillBookGrade.GRADE1].materialCount);

            // When nothing was highlighted, only the panel reset above applies.
            if (selectedSkillObj == null)
                return;
            selectedSkillObj.transform.Find("Selected").gameObject.SetActive(false);
            selectedSkillObj = null;
        }

        /// <summary>
        /// Fills the On panel for one grade. GRADE7 never gets a combine. Other grades enable
        /// combine once the owned amount reaches the material count. Example: amount 5 with
        /// materialCount 3 enables it, while amount 2 keeps it off.
        /// </summary>
        private void SetSkillBottomBtn(SubSkillBookGrade subSkillBookGrade)
        {
            Find("Skill/BottomFrame/On").SetActive(true);
            Find("Skill/BottomFrame/Off").SetActive(false);

            Find<UILabel>("Skill/BottomFrame/On/Name").text = string.Format(Localization.Get("inventory_popup_skillCombination_text08"), subSkillBookData.subSkillBooks[subSkillBookGrade].resourceInfo.itemNameJp);

            if(subSkillBookGrade == SubSkillBookGrade.GRADE7)
            {
                Find<UIButton>("Skill/BottomFrame/CombineBtn").isEnabled = false;
                Find<UILabel>("Skill/BottomFrame/CombineBtn/Label").ButtonGrayed3(false);
                Find<UILabel>("Skill/BottomFrame/On/Des").text = Localization.Get("inventory_popup_skillCombination_text10");
                Find<EffectManager>("Skill/BottomFrame/CombineBtn/Effect").Set(false);
            }
            else
            {
                if (subSkillBookData.subSkillBooks[subSkillBookGrade].amount >= subSkillBookData.subSkillBookCombineMaterials[subSkillBookGrade].materialCount)
                {
                    Find<UIButton>("Skill/BottomFrame/CombineBtn").isEnabled = true;
                    Find<UILabel>("Skill/BottomFrame/CombineBtn/Label").ButtonGrayed3(true);
                    Find<EffectManager>("Skill/BottomFrame/CombineBtn/Effect").Set(true);
                }
                else
                {
                    Find<UIButton>("Skill/BottomFrame/CombineBtn").isEnabled = false;
                    Find<UILabel>("Skill/BottomFrame/CombineBtn/Label").ButtonGrayed3(false);
                    Find<EffectManager>("Skill/BottomFrame/CombineBtn/Effect").Set(false);
                }
                // The description names the material count, this grade's book and the book of the
                // enum value one above it, so every grade below GRADE7 needs grade + 1 to have an
                // entry in subSkillBooks.
                Find<UILabel>("Skill/BottomFrame/On/Des").text = string.Format(Localization.Get("inventory_popup_skillCombination_text09"), subSkillBookData.subSkillBookCombineMaterials[subSkillBookGrade].materialCount, subSkillBookData.subSkillBooks[subSkillBookGrade].resourceInfo.itemNameJp, subSkillBookData.subSkillBooks[subSkillBookGrade + 1].resourceInfo.itemNameJp);
            }
            
        }

        /// <summary>
        /// Opens the combine popup for the highlighted button's grade, parsed from its GameObject
        /// name. Closing the popup runs GetSubSkillBookRefresh, which is started by its name as a
        /// string.
        /// </summary>
        public void OnClickSkillCombineBtn()
        {

            var p = UIManager.Instance.Popup<SkillCombinePopup>().Open(subSkillBookData, (SubSkillBookGrade)Enum.Parse(typeof(SubSkillBookGrade), selectedSkillObj.name));
            p.OnClose = (_p) =>
            {
                StartCoroutine("GetSubSkillBookRefresh");
            };
        }

        /// <summary>
        /// Handles a click on a skill-book button whose name must parse as a SubSkillBookGrade. A
        /// click with nothing highlighted selects the button, a click on the highlighted button
        /// clears the selection, and a click on another button moves the highlight and updates the
        /// On panel.
        /// </summary>
        public void OnClickSkillBtn(GameObject sender)
        {
            SubSkillBookGrade subSkillBookGrade = (SubSkillBookGrade)Enum.Parse(typeof(SubSkillBookGrade), sender.name);
            Texture texture = SingletonMonoBehaviour<ResourceLoader>.Instance.LoadFrom<Texture>("item", subSkillBookData.subSkillBooks[subSkillBookGrade].resourceInfo.imageBigFileName);

            // The big icon is set on every click, before the branches, even a click that clears
            // the selection. If the texture does not load, the previous icon stays.
            if (texture != null)
                Find<UITexture>("Skill/BottomFrame/On/sb").mainTexture = texture;
                                                
            if (selectedSkillObj == null)
            {
                selectedSkillObj = sender;
                selectedSkillObj.transform.Find("Selected").gameObject.SetActive(true);

                SetSkillBottomBtn(subSkillBookGrade);
            }
            else if(selectedSkillObj.name == sender.name)
            {
                ResetSkillSelected();
           }
            else
            {
                SetSkillBottomBtn(subSkillBookGrade);

                selectedSkillObj.transform.Find("Selected").gameObject.SetActive(false);
                selectedSkillObj = sender;
                selectedSkillObj.transform.Find("Selected").gameObject.SetActive(true);
            }

            //탭 튜토리얼
            if(CommonData.user.tutorialTriggers != null && CommonData.user.tutorialTriggers.Contains(TutorialTrigger.COMBINE_SUB_SKILL_BOOK) && TutorialPopup.IsActive == true)
            {
                TutorialPopup tutorialFocus = UIManager.Instance.Popup<TutorialPopup>();
                tutorialFocus.AddTouch(Find<BoxCollider>("Skill/BottomFrame/CombineBtn"));
            }
        }

        /// <summary>
        /// Loads sub-skill-book data for the Skill tab. On a successful reply without error, it
        /// stores output.data and redraws the grid, which also clears any selection. Failures are
        /// only logged and leave the earlier data in place.
        /// </summary>
        private IEnumerator GetSubSkillBook()
        {
            this.Loading = true;

            using (var request = this.GetSubSkillBookRequest(
                (req, output) =>
                    {
                        switch (req.ResultState)
                        {
                            case HttpResultStates.OK:
                                if (output != null)
                                {
                                    if (output.error)
                                    {
                                        Debug.LogWarning("error");
                                    }
                                    else
                                    {
                                        subSkillBookData = output.data;
                                        RenderSubSkillBooks();

                                    }
                                }
                                break;
                            case HttpResultStates.TimedOut:
                                Debug.LogWarning("error");
                                break;
                            default:
                                Debug.LogWarning("error");
                                break;
                        }
                    }
                ))
            {
                while (!request.IsDone)
                {
                    yield return null;
                }
            }
            
            Loading = false;
        }

        /// <summary>
        /// Refresh after combining: stores the new data and redraws icons and counts without
        /// ResetSkillSelected, then fills the On panel for the server's lastSelectedBookGrade. The
        /// highlight is not moved, so selectedSkillObj still points at the button chosen before the
        /// popup opened.
        /// </summary>
        private IEnumerator GetSubSkillBookRefresh()
        {
            this.Loading = true;

            using (var request = this.GetSubSkillBookRequest(
                (req, output) =>
                {
                    switch (req.ResultState)
                    {
                        case HttpResultStates.OK:
                            if (output != null)
                            {
                                if (output.error)
                                {
                                    Debug.LogWarning("error");
                                }
                                else
                                {
                                    subSkillBookData = output.data;
                                    
                                    foreach(SubSkillBookGrade item in Enum.GetValues(typeof(SubSkillBookGrade)))
                                    {
                                        Find<UITexture>("Skill/SkillData/{0}", item).mainTexture = SingletonMonoBehaviour<ResourceLoader>.Instance.LoadFrom<Texture>("item", subSkillBookData.subSkillBooks[item].resourceInfo.imageSmallFileName);
                                        Find<UILabel>("Skill/SkillData/{0}/Count", item).text = subSkillBookData.subSkillBooks[item].amount.ToString();
                                    }
                                    
                                    SetSkillBottomBtn(subSkillBookData.lastSelectedBookGrade);
                                }
                            }
                            break;
                        case HttpResultStates.TimedOut:
                            Debug.LogWarning("error");
                            break;
                        default:
                            Debug.LogWarning("error");
                            break;
                    }
                }
            ))
            {
                while (!request.IsDone)
                {
                    yield return null;
                }
            }
            
            Loading = false;
        }
    }
}
