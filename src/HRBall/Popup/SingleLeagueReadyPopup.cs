/*
 * Shows the pre-game screen for a single-league match: the expected experience and gold ranges,
 * the ball cost, the day's buffs, the interrupt toggle and two item slots, then starts the game on
 * the server. Item choice works in two stages. While the item panel is open, clicks change only
 * the pending picks, dummyItem1 and dummyItem2. Apply sends them to the server and then copies
 * them into the committed picks, selectItem1 and selectItem2, while Close puts the committed picks
 * back. OnShow, RenderPopup and the start requests all read both param and readyData, so both must
 * be set first. When the user is on the single-league start tutorial step, several handlers queue
 * touches that walk the player from a slot to an item, then to Apply or Close, then to Start.
 */
using Valvador.Data;
using Valvador.Http;
using Valvador.NGUI;
using Valvador.Resource;
using Valvador.UI;
using HRBall.Common;
using HRBall.DataModel;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace HRBall.Popup
{
    public class SingleLeagueReadyPopup : GameReadyPopup
    {
        /// <summary>
        /// Slot being edited in the item panel, 1 or 2. OnClickSkillItem, RenderIngameItems and
        /// SetButton branch on it, so each slot-open handler sets it before redrawing the grid.
        /// </summary>
        private int itemPage = 1;
        /// <summary>
        /// Set by Open(param). It supplies the game id, the round and both teams, and OnShow reads
        /// it without a null check.
        /// </summary>
        private SingleLeagueReadyPopupParam param;
        /// <summary>
        /// Ready overview from the server, replaced each time GetReadyPopupData succeeds. The start
        /// requests take the game id and tutorial step from here.
        /// </summary>
        private SingleLeagueGameOverview readyData;
        /// <summary>
        /// During the tutorial step, holds the last rendered grid cell whose amount is above zero.
        /// OnClickItem1 points the tutorial touch at it.
        /// </summary>
        private GameObject tutorialItem;
        /// <summary>
        /// Item data behind the slots. It is rebuilt from the slot cells in RenderIngameItems,
        /// SetItemResult and SetItemButton, and the start coroutines send whatever it holds at that
        /// moment.
        /// </summary>
        private IngameItem selectIngameItem1, selectIngameItem2;
        /// <summary>
        /// selectItem1/2 are the committed grid cells per slot, and dummyItem1/2 the pending cells
        /// while the panel is open. A null value means the slot is empty.
        /// </summary>
        private GameObject selectItem1, selectItem2, dummyItem1, dummyItem2;
        /// <summary>
        /// Item bonus ranges that SetItemResult adds to the base experience and gold ranges. Each
        /// apply creates them fresh.
        /// </summary>
        private IngameItemEffectRange effectExp, effectGold;

        public SingleLeagueReadyPopup()
        {
        }

        /// <summary>
        /// Renders from an overview already in hand and shows the layer. Unlike the other overload,
        /// it neither clears the item slots nor calls the server.
        /// </summary>
        public void Open(SingleLeagueGameOverview readyData)
        {
            this.readyData = readyData;

            ShowLayer();
            RenderPopup();

            // The tutorial popup is opened only when it is not already active, so the two
            // narration lines and the slot-1 touch are appended to a running tutorial instead of
            // restarting it.
            if (CommonData.user.tutorialStep == TutorialStep.SINGLE_LEAGUE_GAME_START)
            {
                TutorialPopup tutorial = UIManager.Instance.Popup<TutorialPopup>();
                if (!TutorialPopup.IsActive)
                    tutorial.Open();

                tutorial.AddMent("navi_03", "tutorial_scenario_singleLeague04", false);
                tutorial.AddMent("navi_02", "tutorial_scenario_singleLeague04_1", false);
                tutorial.AddTouch(Find<BoxCollider>("Data/Item1"));
            }
        }

        /// <summary>
        /// Clears both slots, then fetches the overview for param.gameId. RenderPopup runs only
        /// once that request succeeds.
        /// </summary>
        public void Open(SingleLeagueReadyPopupParam param)
        {
            this.param = param;

            ResetItemPanel();
            UIManager.Instance.StartCoroutine(this.GetReadyPopupData(param.gameId));
        }

        /// <summary>
        /// Wires the grid callbacks and buttons. CreateIngameItems runs when a cell is created and
        /// RenderIngameItems each time a cell is bound to an item.
        /// </summary>
        protected override void OnFirstShow()
        {
            Find<DataGridPanel>("ItemPanel/Items/Scroll/Grid").RenderItem = this.RenderIngameItems;
            Find<DataGridPanel>("ItemPanel/Items/Scroll/Grid").OnCreateItem = this.CreateIngameItems;

            EventDelegate.Add(Find<UIButton>("Frame/StartBtn").onClick, this.OnClickGameStart);
            EventDelegate.Add(Find<UIButton>("Frame/RotateBtn").onClick, this.OnClickRotateBtn);
            EventDelegate.Add(Find<UIButton>("Data/Item1").onClick, this.OnClickItem1);
            EventDelegate.Add(Find<UIButton>("Data/Item2").onClick, this.OnClickItem2);
            EventDelegate.Add(Find<UIButton>("ItemPanel/Frame/CloseBtn").onClick, OnClickCloseItemPopup);
            EventDelegate.Add(Find<UIButton>("ItemPanel/Frame/ApplyBtn").onClick, OnClickApplyItemBtn);

            // Holding either interrupt button shows AutoPanel until release, but only when
            // skip-interrupt mode is off (see OnPressed).
            Find<UIEventListener>("Data/On").onPress = OnPressed;
            Find<UIEventListener>("Data/Off").onPress = OnPressed;

            // Plays the button sound on every click of On or Off, even when OnClickToggle changes
            // nothing.
            EventDelegate.Add(Find<UIButton>("Data/On").onClick, () => SoundManager.Instance.PlaySoundByKey("COMMON_BTN_02"));
            EventDelegate.Add(Find<UIButton>("Data/Off").onClick, () => SoundManager.Instance.PlaySoundByKey("COMMON_BTN_02"));

            // The Dev, Win and Lose buttons are shown only when the build's display text contains
            // DEV or ALPHA. Their click handlers are OnClickGameStartDev, OnClickWinBtn and
            // OnClickLoseBtn.
            if (BuildPhaseSetting.Instance.displayText.Contains("DEV") || BuildPhaseSetting.Instance.displayText.Contains("ALPHA"))
            {
                this.Find("DevBtn").SetActive(true);
                this.Find("WinBtn").SetActive(true);
                this.Find("LoseBtn").SetActive(true);
            }
            else
            {
                this.Find("DevBtn").SetActive(false);
                this.Find("WinBtn").SetActive(false);
                this.Find("LoseBtn").SetActive(false);
            }
        }

        /// <summary>
        /// Fills the title with the round, plus the logo, name and power of each team from param.
        /// It blanks the experience, gold and ball-cost labels, which RenderPopup and SetItemResult
        /// fill.
        /// </summary>
        protected override void OnShow()
        {
            Find<UILabel>("Frame/Title").Text(Localization.Get("singleLeague_play_text03"), param.round);
            SpriteStyles.LargeTeamLogo(Find<UISprite>("Data/AwayLogo"), param.awayGameTeam.team.preferedTeam.Value);
            SpriteStyles.LargeTeamLogo(Find<UISprite>("Data/HomeLogo"), param.homeGameTeam.team.preferedTeam.Value);

            Find<UILabel>("Data/AwayTeamName").text = param.awayGameTeam.team.name;
            Find<UILabel>("Data/HomeTeamName").text = param.homeGameTeam.team.name;

            Find<UILabel>("Data/AwayTeamPower").text = param.awayGameTeam.team.power.ToString();
            Find<UILabel>("Data/HomeTeamPower").text = param.homeGameTeam.team.power.ToString();

            Find<UILabel>("Data/Exp/Value").text = string.Empty;
            Find<UILabel>("Data/Gold/Value").text = string.Empty;

            Find<UILabel>("Frame/StartBtn/Ball").text = string.Empty;

            // The three event markers read readyData, so the overview must be loaded before the
            // popup shows.
            this.Find("Data/Exp/Event").SetActive(readyData.expEvent);
            this.Find("Data/Gold/Event").SetActive(readyData.goldEvent);
            this.Find("Data/BallEvent").SetActive(readyData.ballCostEvent);
        }

        /// <summary>
        /// Has an effect only in skip-interrupt mode. The pressed button is disabled and turns
        /// white while the other is enabled in blue, so the disabled one marks the current state.
        /// For example, pressing On sets CommonData.isInterrupt to false, greys On and enables Off.
        /// RenderPopup uses the same mapping.
        /// </summary>
        public void OnClickToggle(GameObject sender)
        {
            if (readyData.skipInterruptMode)
            {
                if (sender.name == "On")
                {
                    CommonData.isInterrupt = false;
                    Find<UIButton>("Data/On").IsEnabled(false);
                    Find<UILabel>("Data/On/Label").color = Color.white;

                    Find<UIButton>("Data/Off").IsEnabled(true);
                    Find<UILabel>("Data/Off/Label").color = new Color32(0, 176, 255, 255);
                }
                else
                {
                    CommonData.isInterrupt = true;
                    Find<UIButton>("Data/On").IsEnabled(true);
                    Find<UILabel>("Data/On/Label").color = new Color32(0, 176, 255, 255);

                    Find<UIButton>("Data/Off").IsEnabled(false);
                    Find<UILabel>("Data/Off/Label").color = Color.white;
                }
            }
        }

        /// <summary>
        /// When skip-interrupt mode is off, the toggle does nothing else, and pressing it only
        /// shows AutoPanel while the finger is down.
        /// </summary>
        private void OnPressed(GameObject go, bool isPress)
        {
            if (!readyData.skipInterruptMode)
                this.Find("AutoPanel").SetActive(isPress);
        }

        /// <summary>
        /// Opens the item panel for slot 1. The pending pick starts out as the committed one, so
        /// Close can go back to it and SetButton and SetDesc reflect it.
        /// </summary>
        private void OnClickItem1()
        {
            this.itemPage = 1;

            dummyItem1 = selectItem1 == null ? null : selectItem1;
            SetButton(selectItem1);
            SetDesc(selectItem1);
            // The arrow x of 98 points at slot 1; OnClickItem2 uses 210 for slot 2.
            Find<Transform>("ItemPanel/Frame/Arrow").localPosition = new Vector3(98, -90, 0);

            Find("ItemPanel").SetActive(true);
            // Rows of four items, rounded up. For example, 9 items gives 9/4+1 = 3 rows and 8
            // items gives 2. The frame then becomes 192+120*3 = 552 high and the grid y becomes
            // (3-1)*120 = 240, which keeps the first row at the top.
            int depth = readyData.ingameItems.Count % 4 != 0 ? readyData.ingameItems.Count / 4 + 1 : readyData.ingameItems.Count / 4;
            Find<UISprite>("ItemPanel/Frame/S_frame").Size(516, (192 + (120 * depth)));
            // The data is assigned before Redraw and itemPage is set earlier, so RenderIngameItems
            // binds the new list and marks slot 1's committed item.
            Find<DataHolder>("ItemPanel/Items/Scroll/Grid").Data = readyData.ingameItems;
            Find<DataGridPanel>("ItemPanel/Items/Scroll/Grid").Redraw();
            Find<Transform>("ItemPanel/Items/Scroll/Grid").localPosition = new Vector2(-180, (depth - 1) * 120);

            // Turns the slot's highlight effect off while its panel is open. SetItemButton turns
            // it back on after an apply that leaves an item in the slot.
            Find<EffectManager>("Data/Item1").Set(false);

            // This must come after Redraw, which sets tutorialItem. If a usable item exists, the
            // tutorial makes the player touch it and then Apply; otherwise it sends them to Close.
            if (CommonData.user.tutorialStep == TutorialStep.SINGLE_LEAGUE_GAME_START)
            {
                TutorialPopup tutorial = UIManager.Instance.Popup<TutorialPopup>();
                if (!TutorialPopup.IsActive)
                    tutorial.Open();

                if (tutorialItem != null)
                {
                    tutorial.AddTouch(Find<BoxCollider>("ItemPanel/Items/Scroll/Grid/{0}", tutorialItem.name));
                    tutorial.AddTouch(Find<BoxCollider>("ItemPanel/Frame/ApplyBtn"));
                }
                else
                {
                    tutorial.AddTouch(Find<BoxCollider>("ItemPanel/Frame/CloseBtn"));
                }
            }
        }

        /// <summary>
        /// Same as OnClickItem1 but for slot 2, with the arrow at x 210 and no tutorial steps.
        /// </summary>
        private void OnClickItem2()
        {
            this.itemPage = 2;

            dummyItem2 = selectItem2 == null ? null : selectItem2;
            SetButton(selectItem2);
            SetDesc(selectItem2);
            Find<Transform>("ItemPanel/Frame/Arrow").localPosition = new Vector3(210, -90, 0);

            Find("ItemPanel").SetActive(true);
            int depth = readyData.ingameItems.Count % 4 != 0 ? readyData.ingameItems.Count / 4 + 1 : readyData.ingameItems.Count / 4;
            Find<UISprite>("ItemPanel/Frame/S_frame").Size(516, (192 + (120 * depth)));
            Find<DataHolder>("ItemPanel/Items/Scroll/Grid").Data = readyData.ingameItems;
            Find<DataGridPanel>("ItemPanel/Items/Scroll/Grid").Redraw();
            Find<Transform>("ItemPanel/Items/Scroll/Grid").localPosition = new Vector2(-180, (depth - 1) * 120);

            Find<EffectManager>("Data/Item2").Set(false);
        }

        /// <summary>
        /// Toggles the pending pick for the slot being edited. With nothing pending, the clicked
        /// cell is marked. Clicking the pending cell again unmarks it and empties the pick.
        /// Clicking a different cell moves the mark there. Dimmed cells can still be picked;
        /// SetButton then keeps Apply disabled for them.
        /// </summary>
        public void OnClickSkillItem(GameObject go)
        {
            if (this.itemPage == 1)
            {
                if (dummyItem1 == null)
                {
                    UIUtils.Find(go, "Select").SetActive(true);
                    dummyItem1 = go;
                }
                else
                {
                    UIUtils.Find(dummyItem1, "Select").SetActive(false);

                    if (dummyItem1 == go)
                    {
                        UIUtils.Find(go, "Select").SetActive(false);
                        dummyItem1 = null;
                    }
                    else
                    {
                        UIUtils.Find(go, "Select").SetActive(true);
                        dummyItem1 = go;
                    }
                }

                // Refreshes Apply and the description from the new pending pick; for a null pick,
                // SetDesc clears the text.
                SetButton(dummyItem1);
                SetDesc(dummyItem1);

            }
            else {
                if (dummyItem2 == null)
                {
                    UIUtils.Find(go, "Select").SetActive(true);
                    dummyItem2 = go;
                }
                else
                {
                    UIUtils.Find(dummyItem2, "Select").SetActive(false);

                    if (dummyItem2 == go)
                    {
                        UIUtils.Find(go, "Select").SetActive(false);
                        dummyItem2 = null;
                    }
                    else
                    {
                        UIUtils.Find(go, "Select").SetActive(true);
                        dummyItem2 = go;
                    }
                }

                SetButton(dummyItem2);
                SetDesc(dummyItem2);
            }
        }

        /// <summary>
        /// Discards the pending picks by restoring the committed ones. Select marks left on cells
        /// are rebuilt from the committed picks on the next Redraw.
        /// </summary>
        private void OnClickCloseItemPopup()
        {
            Find("ItemPanel").SetActive(false);
            dummyItem1 = selectItem1;
            dummyItem2 = selectItem2;
            // In the tutorial, leaving the panel moves the next required touch to the Start
            // button.
            if(CommonData.user.tutorialStep == TutorialStep.SINGLE_LEAGUE_GAME_START)
            {
                TutorialPopup tutorial = UIManager.Instance.Popup<TutorialPopup>();
                if (!TutorialPopup.IsActive)
                    tutorial.Open();
                tutorial.AddTouch(Find<BoxCollider>("Frame/StartBtn"));
            }
        }

        private void OnClickApplyItemBtn()
        {
            // Starts SetItemResult by name, so the picks are committed only after the server call
            // inside it returns.
            StartCoroutine("SetItemResult");
        }

        /// <summary>
        /// Turns the pending picks into item data, reports them to the server and then commits
        /// them. GetInGameItemResult resets the pending picks to the committed ones when the
        /// request fails, so the commit at the end then leaves the slots as they were. It then
        /// redraws the slot icons, marks any experience or gold boost, and recomputes the shown
        /// ranges.
        /// </summary>
        private IEnumerator SetItemResult()
        {

            effectExp = new IngameItemEffectRange();
            effectGold = new IngameItemEffectRange();

            // The pending picks' data is taken before the request. SetItemButton below rebuilds it
            // from the committed picks, so after a failed request it reverts.
            selectIngameItem1 = dummyItem1 != null ? dummyItem1.GetComponent<DataHolder>().Data as IngameItem : null;
            selectIngameItem2 = dummyItem2 != null ? dummyItem2.GetComponent<DataHolder>().Data as IngameItem : null;

            yield return StartCoroutine(GetInGameItemResult(GameMode.SINGLE_LEAGUE, 0, param.gameId));

            selectItem1 = dummyItem1;
            selectItem2 = dummyItem2;

            Find("ItemPanel").SetActive(false);
            SetItemButton();

            // A boost marker shows when either slot's item has that effect type. For example, an
            // EXP item in slot 1 and an empty slot 2 shows only the experience marker.
            bool isExp = false;
            bool isGold = false;

            if (selectIngameItem1 != null)
            {
                if (selectIngameItem1.effectType == IngameItemEffectType.EXP)
                    isExp = true;

                if (selectIngameItem1.effectType == IngameItemEffectType.GOLD)
                    isGold = true;
            }

            if (selectIngameItem2 != null)
            {
                if (selectIngameItem2.effectType == IngameItemEffectType.EXP)
                    isExp = true;

                if (selectIngameItem2.effectType == IngameItemEffectType.GOLD)
                    isGold = true;
            }

            Find("Data/Exp/Item").SetActive(isExp);
            Find("Data/Gold/Item").SetActive(isGold);
            // Each range is the base plus the item range. For example, a base of 100~150 with an
            // effect of 10~20 shows 110~170.
            Find<UILabel>("Data/Exp/Value").Text("{0}~{1}", readyData.fromExp + effectExp.from, readyData.toExp + effectExp.to);
            Find<UILabel>("Data/Gold/Value").Text("{0}~{1}", readyData.fromGold + effectGold.from, readyData.toGold + effectGold.to);
            // Repositions the tables so the layout follows the new label widths and marker
            // visibility.
            Find<UITable>("Data/Exp").Reposition();
            Find<UITable>("Data/Gold").Reposition();

            // In the tutorial, the next required touch after applying is the Start button.
            if (CommonData.user.tutorialStep == TutorialStep.SINGLE_LEAGUE_GAME_START)
            {
                TutorialPopup tutorial = UIManager.Instance.Popup<TutorialPopup>();
                if (!TutorialPopup.IsActive)
                    tutorial.Open();

                tutorial.AddTouch(Find<BoxCollider>("Frame/StartBtn"));
            }
        }

        /// <summary>
        /// After the rotation popup closes, the overview is fetched again so the screen reflects
        /// any lineup changes made there.
        /// </summary>
        private void OnClickRotateBtn()
        {
            UIManager.Instance.Popup<SingleLeagueRotationPopup>().Open(readyData, param.gameId).OnClose = delegate
            {
                StartCoroutine(this.GetReadyPopupData(param.gameId));
            };
        }

        /// <summary>
        /// The game starts only when the user's balls cover the cost. For example, with 3 balls and
        /// a cost of 5 the charge popup opens instead, told whether the user holds any charge
        /// tickets.
        /// </summary>
        private void OnClickGameStart()
        {
            if (CommonData.user.ball >= readyData.ballCost)
                StartCoroutine("GameStart");
            else
                UIManager.Instance.Popup<BallChargePopup>().Open(CommonData.user.ballChargeTicket > 0);
        }

        /// <summary>
        /// Clears the committed and pending picks and the item text. SetItemButton then nulls the
        /// item data and shows the empty-slot sprites.
        /// </summary>
        private void ResetItemPanel()
        {
            selectItem1 = null;
            selectItem2 = null;

            dummyItem1 = null;
            dummyItem2 = null;

            Find<UILabel>("ItemPanel/ItemsInfo/Title").text = string.Empty;
            Find<UILabel>("ItemPanel/ItemsInfo/Desc").text = string.Empty;

            SetItemButton();

            Find("Data/Item1/Texture").SetActive(false);
            Find("Data/Item2/Texture").SetActive(false);
            Find<EffectManager>("Data/Item1").Set(false);
            Find<EffectManager>("Data/Item2").Set(false);
        }

        /// <summary>
        /// Each cell's own button calls OnClickSkillItem with that cell, which the lambda captures
        /// once at creation.
        /// </summary>
        private void CreateIngameItems(GameObject go)
        {
            EventDelegate.Add(UIUtils.Find<UIButton>(go, string.Empty).onClick, () => OnClickSkillItem(go));
        }

        /// <summary>
        /// Binds one grid cell: its small image, its amount, its Dim and Select marks, and during
        /// the tutorial the tutorialItem candidate.
        /// </summary>
        private void RenderIngameItems(GameObject go, object value)
        {
            IngameItem item = value as IngameItem;

            UIUtils.Find<UITexture>(go, string.Empty).mainTexture = ResourceLoader.Instance.LoadFrom<Texture>("item", item.resourceInfo.imageSmallFileName);
            UIUtils.Find<UILabel>(go, "Amount").text = item.amount.ToString();

            bool isExceptionItemType;
            bool isExceptionItemType2 = false;

            // Rebuilds the committed items' data as a side effect, which SetButton later compares
            // against.
            selectIngameItem1 = selectItem1 == null ? null : selectItem1.GetComponent<DataHolder>().Data as IngameItem;
            selectIngameItem2 = selectItem2 == null ? null : selectItem2.GetComponent<DataHolder>().Data as IngameItem;

            isExceptionItemType = selectIngameItem1 != null && selectIngameItem1.effectType == item.effectType;
            isExceptionItemType2 = selectIngameItem2 != null && selectIngameItem2.effectType == item.effectType;

            // A cell is dimmed when its amount is 0 or its effect type matches either committed
            // slot's item, including the slot being edited. For example, with a GOLD item in slot
            // 2, every GOLD item is dimmed on both pages.
            UIUtils.Find(go, "Dim").SetActive((item.amount == 0 ? true : (isExceptionItemType ? true : isExceptionItemType2)));

            // The Select mark follows the committed pick of the slot being edited, matched by item
            // id.
            if (this.itemPage == 1)
            {
                UIUtils.Find(go, "Select").SetActive(selectIngameItem1 != null && selectIngameItem1.id == item.id);
            }
            else
            {
                UIUtils.Find(go, "Select").SetActive(selectIngameItem2 != null && selectIngameItem2.id == item.id);
            }

            // Grid order decides which cell the tutorial uses: each cell with stock overwrites
            // tutorialItem, so the last one rendered wins.
            if (CommonData.user.tutorialStep == TutorialStep.SINGLE_LEAGUE_GAME_START)
            {
                if(item.amount > 0)
                    tutorialItem = go;
            }
        }

        /// <summary>
        /// Draws the overview parts that don't depend on item choice: the base ranges, the ball
        /// cost, the buffs, the interrupt toggle and the friend or rival marker.
        /// </summary>
        private void RenderPopup()
        {
            Find<UILabel>("Data/Exp/Value").Text("{0}~{1}", readyData.fromExp, readyData.toExp);
            Find<UILabel>("Data/Gold/Value").Text("{0}~{1}", readyData.fromGold, readyData.toGold);
            Find<UITable>("Data/Exp").Reposition();
            Find<UITable>("Data/Gold").Reposition();

            Find<UILabel>("Frame/StartBtn/Ball").text = readyData.ballCost.ToString();

            // One batter label and one pitcher label are filled and shown per buff entry, numbered
            // from 1. For example, two entries fill BatterBuff1/2 and PitcherBuff1/2. Labels
            // beyond the count are left as they are.
            for (int i = 0; i < readyData.todayGrowthTypeBuff.Count; i++)
            {
                Find<UILabel>("Frame/BatterGrid/BatterBuff" + (i + 1)).text = readyData.todayGrowthTypeBuff[i].batterBuffGrowthType.ToLocalizedString();
                Find<UILabel>("Frame/PitcherGrid/PitcherBuff" + (i + 1)).text = readyData.todayGrowthTypeBuff[i].pitcherBuffGrowthType.ToLocalizedString();
                Find("Frame/BatterGrid/BatterBuff" + (i + 1)).SetActive(true);
                Find("Frame/PitcherGrid/PitcherBuff" + (i + 1)).SetActive(true);
            }

            // In skip-interrupt mode, the toggle shows the current CommonData.isInterrupt with
            // OnClickToggle's mapping. Without that mode, interrupt is forced on.
            if (readyData.skipInterruptMode)
            {
                if (CommonData.isInterrupt)
                {
                    Find<UIButton>("Data/On").IsEnabled(true);
                    Find<UILabel>("Data/On/Label").color = new Color32(0, 176, 255, 255);

                    Find<UIButton>("Data/Off").IsEnabled(false);
                    Find<UILabel>("Data/Off/Label").color = Color.white;
                }
                else
                {
                    Find<UIButton>("Data/On").IsEnabled(false);
                    Find<UILabel>("Data/On/Label").color = Color.white;

                    Find<UIButton>("Data/Off").IsEnabled(true);
                    Find<UILabel>("Data/Off/Label").color = new Color32(0, 176, 255, 255);
                }
            }
            else
            {
                CommonData.isInterrupt = true;
                Find<UIButton>("Data/On").IsEnabled(true);
                Find<UILabel>("Data/On/Label").color = new Color32(0, 176, 255, 255);

                Find<UIButton>("Data/Off").IsEnabled(false);
                Find<UILabel>("Data/Off/Label").color = Color.white;
            }

            // In either branch, the marker follows awayGameTeam.matchType: FRIEND shows Friend,
            // RIVAL shows Rival, and any other value hides both.
            if (param.awayGameTeam.team.userId == CommonData.user.id)
            {
                if (param.awayGameTeam.matchType == MatchType.FRIEND)
                {
                    Find("Data/Rival").SetActive(false);
                    Find("Data/Friend").SetActive(true);
                }
                else if (param.awayGameTeam.matchType == MatchType.RIVAL)
                {
                    Find("Data/Rival").SetActive(true);
                    Find("Data/Friend").SetActive(false);
                }
                else
                {
                    Find("Data/Rival").SetActive(false);
                    Find("Data/Friend").SetActive(false);
                }
            }
            else
            {
                if (param.awayGameTeam.matchType == MatchType.FRIEND)
                {
                    Find("Data/Rival").SetActive(false);
                    Find("Data/Friend").SetActive(true);
                }
                else if (param.awayGameTeam.matchType == MatchType.RIVAL)
                {
                    Find("Data/Rival").SetActive(true);
                    Find("Data/Friend").SetActive(false);
                }
                else
                {
                    Find("Data/Rival").SetActive(false);
                    Find("Data/Friend").SetActive(false);
                }
            }
        }

        /// <summary>
        /// Reads the cell's data as Item, not IngameItem. A null cell or data that isn't an Item
        /// clears both labels.
        /// </summary>
        private void SetDesc(GameObject go)
        {
            Item item = null;

            if (go != null)
            {
                item = go.GetComponent<DataHolder>().Data as Item;
            }

            if (item == null)
            {
                Find<UILabel>("ItemPanel/ItemsInfo/Title").text = string.Empty;
                Find<UILabel>("ItemPanel/ItemsInfo/Desc").text = string.Empty;
                return;
            }

            Find<UILabel>("ItemPanel/ItemsInfo/Title").text = item.resourceInfo.itemNameJp;
            Find<UILabel>("ItemPanel/ItemsInfo/Desc").text = item.resourceInfo.description;
        }

        /// <summary>
        /// Apply is enabled only when the pending cell holds an item with stock whose effect type
        /// differs from both committed slot items. For example, with an EXP item committed in slot
        /// 1, picking another EXP item for slot 2 leaves Apply disabled.
        /// </summary>
        private void SetButton(GameObject go)
        {
            IngameItem item = null;

            if (go != null)
            {
                item = go.GetComponent<DataHolder>().Data as IngameItem;
            }

            if (item != null)
            {
                bool isExceptionItemType;
                bool isExceptionItemType2 = false;

                isExceptionItemType = selectIngameItem1 == null || (selectIngameItem1.effectType != item.effectType);
                isExceptionItemType2 = selectIngameItem2 == null || (selectIngameItem2.effectType != item.effectType);

                // The button, the label grey-out and the effect use the same condition so they
                // stay in step.
                Find<UIButton>("ItemPanel/Frame/ApplyBtn").isEnabled = item.amount == 0 ? false : (!isExceptionItemType ? false : isExceptionItemType2);
                Find<UILabel>("ItemPanel/Frame/ApplyBtn/Label").ButtonGrayed4(item.amount == 0 ? false : (!isExceptionItemType ? false : isExceptionItemType2));
                Find<EffectManager>("ItemPanel/Frame/ApplyBtn").Set(item.amount == 0 ? false : (!isExceptionItemType ? false : isExceptionItemType2));
            }
            else
            {
                // With no pending item, Apply stays enabled only while the slot has a committed
                // item, so applying with nothing picked empties the slot.
                GameObject selectingItem = (this.itemPage == 1 ? selectItem1 : selectItem2);
                Find<UIButton>("ItemPanel/Frame/ApplyBtn").isEnabled = selectingItem != null;
                Find<UILabel>("ItemPanel/Frame/ApplyBtn/Label").ButtonGrayed4(selectingItem != null);
                Find<EffectManager>("ItemPanel/Frame/ApplyBtn").Set(selectingItem != null);
            }
        }

        /// <summary>
        /// Redraws both slot buttons from the committed picks. A missing item image falls back to
        /// the generic box texture. An empty slot shows its placeholder sprite and turns its effect
        /// off.
        /// </summary>
        private void SetItemButton()
        {
            selectIngameItem1 = selectItem1 == null ? null : selectItem1.GetComponent<DataHolder>().Data as IngameItem;
            selectIngameItem2 = selectItem2 == null ? null : selectItem2.GetComponent<DataHolder>().Data as IngameItem;

            if (selectIngameItem1 != null)
            {
                if (ResourceLoader.Instance.LoadFrom<Texture>("item", selectIngameItem1.resourceInfo.imageSmallFileName) != null)
                    Find<UITexture>("Data/Item1/Texture").mainTexture = ResourceLoader.Instance.LoadFrom<Texture>("item", selectIngameItem1.resourceInfo.imageSmallFileName);
                else
                    Find<UITexture>("Data/Item1/Texture").mainTexture = ResourceLoader.Instance.LoadFrom<Texture>("item", "item_ingameItemBox_001");

                Find("Data/Item1/Sprite").SetActive(false);
                Find("Data/Item1/Texture").SetActive(true);
                Find<EffectManager>("Data/Item1").Set(true);
            }
            else 
            {
                Find<UITexture>("Data/Item1/Texture").mainTexture = null;
                Find("Data/Item1/Sprite").SetActive(true);
                Find<EffectManager>("Data/Item1").Set(false);
                Find("Data/Item1/Texture").SetActive(false);
            }

            if (selectIngameItem2 != null)
            {
                if (ResourceLoader.Instance.LoadFrom<Texture>("item", selectIngameItem2.resourceInfo.imageSmallFileName) != null)
                    Find<UITexture>("Data/Item2/Texture").mainTexture = ResourceLoader.Instance.LoadFrom<Texture>("item", selectIngameItem2.resourceInfo.imageSmallFileName);
                else
                    Find<UITexture>("Data/Item2/Texture").mainTexture = ResourceLoader.Instance.LoadFrom<Texture>("item", "item_ingameItemBox_001");

                Find("Data/Item2/Sprite").SetActive(false);
                Find("Data/Item2/Texture").SetActive(true);
                Find<EffectManager>("Data/Item2").Set(true);
            }
            else
            {
                Find<UITexture>("Data/Item2/Texture").mainTexture = null;
                Find("Data/Item2/Sprite").SetActive(true);
                Find<EffectManager>("Data/Item2").Set(false);
                Find("Data/Item2/Texture").SetActive(false);
            }
        }

        /// <summary>
        /// Pairs a grid cell with an item id, which starts at -1.
        /// </summary>
        private class SelectItem
        {
            public GameObject itemObj;
            public int id = -1;
        }

        /// <summary>
        /// Tells the server which boost items are in play for this game. The league id is always
        /// sent as 0 here, and the response body is never read; only its success is.
        /// </summary>
        private IEnumerator GetInGameItemResult(GameMode gameMode, long leagueId, long gameId)
        {
            /////////////////////////
            // 타석 아이템 결과 전송 //
            /////////////////////////
            HttpRequest request = HttpApi.Request("POST", "/user/ingame-item/result", HttpApi.Body("gameMode", gameMode, "leagueId", leagueId, "gameId", gameId));

                yield return request.Send();

                // Clears the Loading flag once the request returns, whether it succeeded or not.
                Loading = false;

            // A refused or failed request keeps the committed picks, which SetItemResult then
            // commits again.
            if (!request.IsSucceeded)
            {
                dummyItem1 = selectItem1;
                dummyItem2 = selectItem2;
            }
        }

        /// <summary>
        /// Fetches the ready overview and redraws the screen. If the response reports failure, the
        /// old readyData and screen stay as they were.
        /// </summary>
        private IEnumerator GetReadyPopupData(long gameId)
        {
            HttpRequest request = HttpApi.Request("GET", string.Format("/league/single/game/{0}/ready/overview", gameId));

            yield return request.Send();

            Loading = false;

            if (request.Response.success)
            {
                this.readyData = request.Response.getData<SingleLeagueGameOverview>();
                RenderPopup();
            }
        }

        /// <summary>
        /// Builds the start request from the selected item data, in slot 1 then slot 2 order, each
        /// with index 0. The item list stays null when neither slot holds an item.
        /// </summary>
        private IEnumerator GameStart()
        {
            Item firstItem = null, secondItem = null;
            List<Item> items = null;

            if (selectIngameItem1 != null)
            {
                firstItem = new Item
                {
                    data = selectIngameItem1,
                    index = 0
                };
            }

            if (selectIngameItem2 != null)
            {
                secondItem = new Item
                {
                    data = selectIngameItem2,
                    index = 0
                };
            }

            if (firstItem != null || secondItem != null)
            {
                items = new List<Item>();

                if (firstItem != null) items.Add(firstItem);
                if (secondItem != null) items.Add(secondItem);
            }

            LeagueGameStartParam param = new LeagueGameStartParam()
            {
                gameId = this.readyData.gameId,
                items = items
            };

            // The game id comes from readyData here, while the item report and the overview fetch
            // use param.gameId.
            HttpRequest request = HttpApi.Request("PUT", string.Format("/league/game/{0}/start", this.readyData.gameId), param.ToJson());

            yield return request.Send();

            Loading = false;
            var response = request.Response;

            if (response.success)
            {
                LeagueStartData data = response.getData<LeagueStartData>();
                LeagueGameData game = data.leagueGame;

                // My team is the away team when its user id matches the current user; otherwise it
                // is the home team. The opponent is the other one.
                data.myTeam = game.awayGameTeam.team.userId == CommonData.user.id ? game.awayGameTeam : game.homeGameTeam;
                data.opTeam = game.awayGameTeam.team.userId == CommonData.user.id ? game.homeGameTeam : game.awayGameTeam;
                data.leagueType = LeagueType.Single;

                data.noBuyContinue = game.noBuyContinue;
                data.needBallCost = game.ballCost;
                data.ballChargeTicket = game.ballChargeTicket;

                User user = CommonData.user;

                user.todayGamePlay = data.todayGamePlay;
                user.stageCurrentPoint = data.stageCurrentPoint;
                user.ball = game.remainBall;
                // Stamina is usedStamina plus addStamina when present. For example, 30 and 5 gives
                // 35, and 30 with no addStamina gives 30.
                user.stamina = data.usedStamina + (data.addStamina.HasValue ? data.addStamina.Value : 0);
                user.gold = data.gold;

                user.singlePlay.win = data.serialWinCount;
                // The tutorial step is taken from the overview fetched before the game, not from
                // the start response.
                user.tutorialStep = this.readyData.tutorialStep;

                // On the in-game tutorial step, singleLeagueWin mirrors the away team's
                // th.selected flag.
                if (user.tutorialStep == TutorialStep.SINGLE_LEAGUE_INGAME)
                {
                    if (game.awayGameTeam.th.selected)
                        user.singleLeagueWin = true;
                    else
                        user.singleLeagueWin = false;
                }

                // Closes the tutorial, guide and character-list popups if they are open.
                UIManager.Instance.FindPopup<TutorialPopup>()?.Close();
                UIManager.Instance.FindPopup<GuidePopup>()?.Close();
                UIManager.Instance.FindPopup<CharacterListPopup>()?.Close();

                // The overview's sound settings become both the normal and the ending-tutorial
                // device settings.
                DeviceLocalSetting.bgmOn = DeviceLocalSetting.endingTutoBgmOn = readyData.bgmOn;
                DeviceLocalSetting.sfxOn = DeviceLocalSetting.endingTutoSfxOn = readyData.sfxOn;

                // Hiding Start after a successful start keeps it from being tapped a second time.
                Find("Frame/StartBtn").SetActive(false);

                SoundManager.Instance.PlaySoundByKey("COMMON_BTN_02");
                SoundManager.Instance.PlayBgm("BGM_PLAY");
                // Random.value is at least 0.5 about half the time, so the two ready voices are
                // picked about evenly.
                SoundManager.Instance.PlaySoundByKey(UnityEngine.Random.value >= 0.5f ? "PLAYREADY_VOICE_1" : "PLAYREADY_VOICE_2");

                // Runs EndGame, which posts the end request and then returns home.
                UIManager.Instance.StartCoroutine(this.EndGame());
            }
        }

        /// <summary>
        /// Posts the end request for readyData.gameId and goes home once it returns, without
        /// checking the response.
        /// </summary>
        private IEnumerator EndGame()
        {
            HttpRequest request = HttpApi.Request("POST", string.Format("/league/single/game/{0}/end", this.readyData.gameId));

            yield return request.Send();
            HRBallUIManager.Instance.GoToHome();

            Loading = false;
        }

        public void OnClickGameStartDev()
        {
            StartCoroutine("GameStartDev");
        }

        /// <summary>
        /// Starts GameStartDecision with a WIN decision; OnClickLoseBtn passes LOSS.
        /// </summary>
        public void OnClickWinBtn()
        {
            StartCoroutine("GameStartDecision", GameDecision.WIN);
        }

        public void OnClickLoseBtn()
        {
            StartCoroutine("GameStartDecision", GameDecision.LOSS);
        }

        /// <summary>
        /// Sends the same start request as GameStart and handles a success the same way.
        /// </summary>
        private IEnumerator GameStartDev()
        {
            Item firstItem = null, secondItem = null;
            List<Item> items = null;

            if (selectIngameItem1 != null)
            {
                firstItem = new Item
                {
                    data = selectIngameItem1,
                    index = 0
                };
            }

            if (selectIngameItem2 != null)
            {
                secondItem = new Item
                {
                    data = selectIngameItem2,
                    index = 0
                };
            }

            if (firstItem != null || secondItem != null)
            {
                items = new List<Item>();

                if (firstItem != null) items.Add(firstItem);
                if (secondItem != null) items.Add(secondItem);
            }

            LeagueGameStartParam param = new LeagueGameStartParam()
            {
                gameId = this.readyData.gameId,
                items = items
            };

            HttpRequest request = HttpApi.Request("PUT", string.Format("/league/game/{0}/start", this.readyData.gameId), param.ToJson());

            yield return request.Send();

            Loading = false;
            var response = request.Response;

            if (response.success)
            {
                LeagueStartData data = response.getData<LeagueStartData>();
                LeagueGameData game = data.leagueGame;

                data.myTeam = game.awayGameTeam.team.userId == CommonData.user.id ? game.awayGameTeam : game.homeGameTeam;
                data.opTeam = game.awayGameTeam.team.userId == CommonData.user.id ? game.homeGameTeam : game.awayGameTeam;
                data.leagueType = LeagueType.Single;

                data.noBuyContinue = game.noBuyContinue;
                data.needBallCost = game.ballCost;
                data.ballChargeTicket = game.ballChargeTicket;

                User user = CommonData.user;

                user.todayGamePlay = data.todayGamePlay;
                user.stageCurrentPoint = data.stageCurrentPoint;
                user.ball = game.remainBall;
                user.stamina = data.usedStamina + (data.addStamina.HasValue ? data.addStamina.Value : 0);
                user.gold = data.gold;

                user.singlePlay.win = data.serialWinCount;
                user.tutorialStep = this.readyData.tutorialStep;

                if (user.tutorialStep == TutorialStep.SINGLE_LEAGUE_INGAME)
                {
                    if (game.awayGameTeam.th.selected)
                        user.singleLeagueWin = true;
                    else
                        user.singleLeagueWin = false;
                }

                UIManager.Instance.FindPopup<TutorialPopup>()?.Close();
                UIManager.Instance.FindPopup<GuidePopup>()?.Close();
                UIManager.Instance.FindPopup<CharacterListPopup>()?.Close();

                DeviceLocalSetting.bgmOn = DeviceLocalSetting.endingTutoBgmOn = readyData.bgmOn;
                DeviceLocalSetting.sfxOn = DeviceLocalSetting.endingTutoSfxOn = readyData.sfxOn;

                Find("Frame/StartBtn").SetActive(false);

                SoundManager.Instance.PlaySoundByKey("COMMON_BTN_02");
                SoundManager.Instance.PlayBgm("BGM_PLAY");
                SoundManager.Instance.PlaySoundByKey(UnityEngine.Random.value >= 0.5f ? "PLAYREADY_VOICE_1" : "PLAYREADY_VOICE_2");

                UIManager.Instance.StartCoroutine(this.EndGame());
            }
        }

        /// <summary>
        /// Works like GameStart but calls the decision endpoint, sending gameDecision in both the
        /// path and the body. selects stays null.
        /// </summary>
        private IEnumerator GameStartDecision(GameDecision gameDecision)
        {
            Item firstItem = null, secondItem = null;
            List<Item> items = null;
            List<int> selects = null;

            if (selectIngameItem1 != null)
            {
                firstItem = new Item
                {
                    data = selectIngameItem1,
                    index = 0
                };
            }

            if (selectIngameItem2 != null)
            {
                secondItem = new Item
                {
                    data = selectIngameItem2,
                    index = 0
                };
            }

            if (firstItem != null || secondItem != null)
            {
                items = new List<Item>();
                if (firstItem != null) items.Add(firstItem);
                if (secondItem != null) items.Add(secondItem);
            }

            LeagueGameStartParam param = new LeagueGameStartParam()
            {
                gameId = this.readyData.gameId,
                items = items,
                gameDecision = gameDecision,
                selects = selects
            };

            // The decision's enum name becomes the last path segment, for example WIN.
            HttpRequest request = HttpApi.Request("PUT", string.Format("/league/game/{0}/start/decision/{1}", this.readyData.gameId, gameDecision), param.ToJson());

            yield return request.Send();

            Loading = false;
            Response response = request.Response;

            if (response.success)
            {
                LeagueStartData data = response.getData<LeagueStartData>();
                LeagueGameData game = data.leagueGame;

                data.myTeam = game.awayGameTeam.team.userId == CommonData.user.id ? game.awayGameTeam : game.homeGameTeam;
                data.opTeam = game.awayGameTeam.team.userId == CommonData.user.id ? game.homeGameTeam : game.awayGameTeam;
                data.leagueType = LeagueType.Single;

                data.noBuyContinue = game.noBuyContinue;
                data.needBallCost = game.ballCost;
                data.ballChargeTicket = game.ballChargeTicket;

                User user = CommonData.user;

                user.todayGamePlay = data.todayGamePlay;
                user.stageCurrentPoint = data.stageCurrentPoint;
                user.ball = game.remainBall;
                user.stamina = data.usedStamina + (data.addStamina.HasValue ? data.addStamina.Value : 0);
                user.gold = data.gold;

                user.singlePlay.win = data.serialWinCount;
                user.tutorialStep = this.readyData.tutorialStep;

                if (user.tutorialStep == TutorialStep.SINGLE_LEAGUE_INGAME)
                {
                    if (game.awayGameTeam.th.selected)
                        user.singleLeagueWin = true;
                    else
                        user.singleLeagueWin = false;
                }

                UIManager.Instance.FindPopup<TutorialPopup>()?.Close();
                UIManager.Instance.FindPopup<GuidePopup>()?.Close();
                UIManager.Instance.FindPopup<CharacterListPopup>()?.Close();

                DeviceLocalSetting.bgmOn = DeviceLocalSetting.endingTutoBgmOn = readyData.bgmOn;
                DeviceLocalSetting.sfxOn = DeviceLocalSetting.endingTutoSfxOn = readyData.sfxOn;

                Find("Frame/StartBtn").SetActive(false);

                SoundManager.Instance.PlaySoundByKey("COMMON_BTN_02");
                SoundManager.Instance.PlayBgm("BGM_PLAY");
                SoundManager.Instance.PlaySoundByKey(UnityEngine.Random.value >= 0.5f ? "PLAYREADY_VOICE_1" : "PLAYREADY_VOICE_2");

                UIManager.Instance.StartCoroutine(this.EndGame());
            }
        }
    }
}
