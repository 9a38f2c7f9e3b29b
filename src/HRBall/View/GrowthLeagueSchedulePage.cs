/*
 * Drives the growth-league schedule screen: a top panel for the growth player, position, buffs,
 * stage and round, and a middle list of up to five games with a highlighted spot panel over the
 * current or final game. Each public Show overload stores the schedule and ends in the private
 * Show, which recomputes roundState, refreshes the label and buttons, renders every game and
 * slides the list in. Buttons start coroutines that post start-round, play-remaining-game or
 * finish-round requests and open popups with the results; rendering itself starts finish-round
 * when the last game already has a score. A chain of NGUI tweens, linked by method names in
 * callWhenFinished, reveals results game by game from startAnimationIndex to finishAnimationIndex
 * and then opens the ready popup or posts finish-round. roundState must be recomputed before the
 * label, button and render methods read it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using HRBall.DataModel;
using HRBall.Layer;
using Valvador.UI;
using Valvador.NGUI;
using Valvador.Http;
using Valvador.Data;
using HRBall.Popup;

namespace HRBall.View
{
    public class GrowthLeagueSchedulePage: UIView
    {
        /// <summary>
        /// Page state derived from the schedule by CheckRoundState: None while the round has not
        /// started, Interrupt while a started round still has an unplayed interruption game,
        /// FinishInterrupt otherwise.
        /// </summary>
        enum RoundState
        {
            None,
            Interrupt,
            FinishInterrupt
        }

        private RoundState roundState;

        public TextAsset testAsset;
        /// <summary>
        /// Easing curve shared by the list slide, the list fade and the score slide tweens.
        /// </summary>
        public AnimationCurve curve;

        /// <summary>
        /// Current schedule; every render, button and request method reads it, and it is replaced
        /// by the Show overloads and by a successful start-round response.
        /// </summary>
        private GrowthLeagueSchedule schedule;

        /// <summary>
        /// Value returned by IsCacelOnBack; Show, FinishTween and the ready-popup path all reset it
        /// to false.
        /// </summary>
        private bool isAnimation;

        /// <summary>
        /// Local positions of the spot panel for game slots 0 to 4, spaced 135 units apart on one
        /// row. Game indexes are used directly as keys, so a schedule index above 4 has no entry
        /// and the Dictionary indexer throws.
        /// </summary>
        private Dictionary<int, Vector3> spotPanelPosDic;

        /// <summary>
        /// Inclusive range of game indexes the timeline chain animates; FinishTween advances
        /// startAnimationIndex until it passes finishAnimationIndex.
        /// </summary>
        private int startAnimationIndex;
        private int finishAnimationIndex;

        public GrowthLeagueSchedulePage() : base()
        { 
            spotPanelPosDic = new Dictionary<int, Vector3>()
            {
                { 0,  new Vector3(-270.0f, -80.0f, 0.0f) },
                { 1,  new Vector3(-135.0f, -80.0f, 0.0f) },
                { 2,  new Vector3(0.0f, -80.0f, 0.0f) },
                { 3,  new Vector3(135.0f, -80.0f, 0.0f) },
                { 4,  new Vector3(270.0f, -80.0f, 0.0f) },
            };
        }

        /// <summary>
        /// Returns the isAnimation flag unchanged.
        /// </summary>
        public bool IsCacelOnBack
        {
            get
            {
                return isAnimation;
            }
        }

        /// <summary>
        /// Entry used when a stage starts: the stage-start popup is shown first, and the page is
        /// only rendered once that popup closes.
        /// </summary>
        public void Show(GrowthLeagueStageStartData data)
        {
            schedule = data.GrowthLeagueSchedule;

            PopupState popupState = UIManager.Instance.Popup<GrowthLeagueStageStartPopup>().Open(data);

            // This runs before CheckRoundState, so it uses the previous roundState; the private
            // Show sets the label again once the state is recomputed.
            SetIngLabel(false);
            UIManager.Instance.CurrentFooters.Find(p => p.name == "GrowthLeagueButtons").As<GrowthLeagueButtons>().SetButtonState(true);

            popupState.OnClose = p =>
            {
                Show();
            };
        }
        /// <summary>
        /// Entry without a popup: stores the schedule and renders at once.
        /// </summary>
        public void Show(GrowthLeagueSchedule scheduleData)
        {
            schedule = scheduleData;
   
            SetIngLabel(false);
            UIManager.Instance.CurrentFooters.Find(p => p.name == "GrowthLeagueButtons").As<GrowthLeagueButtons>().SetButtonState(true);
 
            Show();         
        }

		/// <summary>
		/// Shared render path for both public Show overloads; it requires schedule to be set.
		/// </summary>
		private void Show()
		{
            isAnimation = false;

            gameObject.SetActive(true);

            // Must come before SetIngLabel, SetButtonState and RenderSchedule, because all three
            // branch on roundState.
            CheckRoundState();
            SetIngLabel(false);
            // Runs after SetIngLabel so that, before the round starts, its hiding of the Ing label
            // wins over SetIngLabel activating it.
            SetButtonState(schedule);

            RenderTopUI(schedule);
            RenderSchedule(schedule.growthLeagueGameSummaries);

            // Starts the entry animation last, after the content has been rendered.
            MoveScheduleList();
		}

        public void Init()
        {
            
        }

        public GrowthLeagueSchedule GetSchedule()
        {
            return schedule;
        }

        /// <summary>
        /// Slides the game list in from local origin to y = -82 and fades it in. The spot panel
        /// stays hidden until the slide's callback ScaleSpotPanel runs.
        /// </summary>
        private void MoveScheduleList()
        {
            // Hides the spot panel and turns off its effect so it does not show during the slide,
            // whatever RenderSchedule set.
            Find("MidUI/SpotPanel").GetComponent<EffectManager>().Set(false);
            Find("MidUI/SpotPanel").SetActive(false);
            Find("MidUI/ScheduleList").GetComponent<Transform>().localPosition = Vector3.zero;

            var scheduleListTween = TweenPosition.Begin(Find("MidUI/ScheduleList"), 0.5f, new Vector3(0.0f, -82.0f));
            scheduleListTween.animationCurve = curve;
            scheduleListTween.eventReceiver = gameObject;
            scheduleListTween.delay = 0.3f;
            // NGUI calls this method by name on eventReceiver when the tween ends, so renaming
            // ScaleSpotPanel breaks the chain silently.
            scheduleListTween.callWhenFinished = "ScaleSpotPanel";
            scheduleListTween.ResetToBeginning();

            // The fade lasts 2 seconds against the 0.5 second slide, so the list is still fading
            // in when the spot panel appears.
            var alphaListTween = UITweener.Begin<TweenAlpha>(Find("MidUI/ScheduleList"), 2.0f);          
            alphaListTween.from = 0.0f;
            alphaListTween.to = 1.0f;
            scheduleListTween.delay = 0.3f;
            alphaListTween.animationCurve = curve;
            alphaListTween.eventReceiver = gameObject;
            alphaListTween.ResetToBeginning();
        }

        /// <summary>
        /// Callback of the list slide: shows the spot panel with its effect and pops it from 0.8 to
        /// full scale over 0.1 seconds.
        /// </summary>
        private void ScaleSpotPanel()
        {
            Find("MidUI/SpotPanel").GetComponent<EffectManager>().Set(true);
            Find("MidUI/SpotPanel").SetActive(true);
            Find("MidUI/SpotPanel").GetComponent<Transform>().localScale = new Vector3(0.8f, 0.8f);
            var spotPanelTween = TweenScale.Begin(Find("MidUI/SpotPanel"), 0.1f, new Vector3(1.0f, 1.0f, 1.0f));
            spotPanelTween.eventReceiver = gameObject;
            spotPanelTween.ResetToBeginning();
        }

        /// <summary>
        /// Sets roundState from schedule.roundStarted and the game summaries; it must run before
        /// anything that reads roundState.
        /// </summary>
        private void CheckRoundState()
        {
            // Index of the first game that is marked as an interruption game and still unplayed;
            // -1 when there is none. Only the started branch uses it.
            int index = schedule.growthLeagueGameSummaries.FindIndex(p => CheckPlayInterruptGame(p, p.interruptionGame));

            if (!schedule.roundStarted)
            {
                roundState = RoundState.None;
            }
            else
            {
                if (index != -1)
                {
                    roundState = RoundState.Interrupt;
                } 
                else
                {
                    roundState = RoundState.FinishInterrupt;
                }

                Debug.Log(roundState);
            }
        }

        /// <summary>
        /// True only when isInterrupt is set and the away score is still -1, the value this page
        /// treats as an unplayed game. Example: an interruption game with away score 3 returns
        /// false.
        /// </summary>
        private bool CheckPlayInterruptGame(GrowthLeagueGameSummary summary, bool isInterrupt)
        {
            if (isInterrupt && summary.awayTeamScore == -1)
            {
                return true;
            }
            
            return false;
        }

		/// <summary>
		/// Sets up the Ing label under MidData. With isNow true it blinks through its TweenAlpha;
		/// with false the blink stops and the text follows roundState.
		/// </summary>
		private void SetIngLabel(bool isNow)
		{
            Find("MidUI/MidData/Ing").SetActive(true);

			if (isNow)
			{        
				Find("MidUI/MidData/Ing").GetComponent<TweenAlpha>().enabled = true;
                Find("MidUI/MidData/Ing").GetComponent<UILabel>().text = Localization.Get("instructiveLeague_playball_startRound02");
            }
			else
			{
				Find("MidUI/MidData/Ing").GetComponent<TweenAlpha>().enabled = false;
				// Stopping the TweenAlpha can leave the label part-faded, so the color is reset to
				// opaque white.
				Find("MidUI/MidData/Ing").GetComponent<UILabel>().color = new Color32(255, 255, 255, 255);

                // Only Interrupt gets text27; None and FinishInterrupt both get text28.
                if (roundState == RoundState.Interrupt)
                {
                    Find("MidUI/MidData/Ing").GetComponent<UILabel>().text = Localization.Get("instructiveLeague_playball_text27");
                }
                else
                {
                    Find("MidUI/MidData/Ing").GetComponent<UILabel>().text = Localization.Get("instructiveLeague_playball_text28");
                }
			}
		}

        /// <summary>
        /// Both buttons are hidden first and exactly one is shown again: RoundStartBtn before the
        /// round starts, StateBtn after.
        /// </summary>
        private void SetButtonState(GrowthLeagueSchedule schdeduleData)
        {
            Find("MidUI/StateBtn").GetComponent<EffectManager>().Set(false);
            Find("MidUI/RoundStartBtn").SetActive(false);
            Find("MidUI/StateBtn").SetActive(false);

            if (!schdeduleData.roundStarted)
            {
                // Hides the Ing label that SetIngLabel activated, since no round is running yet.
                Find("MidUI/MidData/Ing").SetActive(false);
                Find("MidUI/RoundStartBtn").SetActive(true);

            	// Shows the ball cost that OnClickRoundStartBtn compares with the user's balls.
            	Find("MidUI/RoundStartBtn/Price").GetComponent<UILabel>().Text("{0}", schdeduleData.ballCost);   
            }
            else
            {
                // The Colider object is active while the timeline chain runs, so the state button
                // and its effect stay disabled until the chain switches it off.
                Find("MidUI/StateBtn").GetComponent<EffectManager>().Set(!Find("Colider").activeSelf);
                
                Find("MidUI/StateBtn").GetComponent<UIButton>().IsEnabled(!Find("Colider").activeSelf);
                Find("MidUI/StateBtn").SetActive(true);
                Find("MidUI/StateBtn/State").GetComponent<UILabel>().ButtonGrayed3(true);

                // A started round only has Interrupt or FinishInterrupt, so one of these two texts
                // is always set here.
                if (roundState == RoundState.Interrupt)
                {
                    Find("MidUI/StateBtn/State").GetComponent<UILabel>().text = Localization.Get("common_button_gameReady");
                }
                else if (roundState == RoundState.FinishInterrupt)
                {
                    Find("MidUI/StateBtn/State").GetComponent<UILabel>().text = Localization.Get("common_button_leagueContinue");
                }           
            }
        }

		/// <summary>
		/// Fills the top panel and the stage and round labels from the schedule and the growth
		/// player's record.
		/// </summary>
		private void RenderTopUI(GrowthLeagueSchedule data)
		{
			// Assumes the growth player is present in CommonData.players; no null check follows
			// the lookup.
			Player player = CommonData.players.Find(p => p.id == data.growthPlayer.playerId); 

            Find("TopUI/Name").GetComponent<UILabel>().text = player.DisplayName;
			Find("TopUI/Level").GetComponent<UILabel>().Text("Lv.{0}", player.level);

            Find("TopUI/PlayerOrderTitle").GetComponent<UILabel>().text = player.IsBatter ? Localization.Get("common_record_battingOrder") : Localization.Get("common_record_pitcher_pitchingOrder");

            Find("TopUI/Point").GetComponent<UILabel>().Text("{0:#,##0}", data.growthPlayer.evaluationPoint);
 
			Find("MidUI/MidData/Difficulty").GetComponent<UILabel>().Text(data.difficulty.GetLocalizationName());

            // The checks run in order and the first match wins; the closer CL reuses the
            // starting-order text, RELIEF_1 and RELIEF_2 get their own texts, and any other order
            // falls to reliever01.
            if (LineupOrderUtils.IsBatter(data.growthPlayer.lineupOrder))
            {
                Find("TopUI/PlayerPosition").GetComponent<UILabel>().Text(Localization.Get("common_postion_battingLineup"), LineupOrderUtils.GetOrder(data.growthPlayer.lineupOrder));
            }
            else if (LineupOrderUtils.IsStarter(data.growthPlayer.lineupOrder))
            {
                Find("TopUI/PlayerPosition").GetComponent<UILabel>().Text(Localization.Get("common_position_pitcher_startingOrder"), LineupOrderUtils.GetOrder(data.growthPlayer.lineupOrder));
            }
            else if (LineupOrderUtils.IsBullpenPitcher(data.growthPlayer.lineupOrder) && data.growthPlayer.lineupOrder == LineupOrder.CL)
            {
                Find("TopUI/PlayerPosition").GetComponent<UILabel>().Text(Localization.Get("common_position_pitcher_startingOrder"), LineupOrderUtils.GetOrder(data.growthPlayer.lineupOrder));
            }
            else if (data.growthPlayer.lineupOrder == LineupOrder.RELIEF_1)
            {
                Find("TopUI/PlayerPosition").GetComponent<UILabel>().Text(Localization.Get("common_position_pitcher_reliever03"), LineupOrderUtils.GetOrder(data.growthPlayer.lineupOrder));
            }
            else if (data.growthPlayer.lineupOrder == LineupOrder.RELIEF_2)
            {
                Find("TopUI/PlayerPosition").GetComponent<UILabel>().Text(Localization.Get("common_position_pitcher_reliever02"), LineupOrderUtils.GetOrder(data.growthPlayer.lineupOrder));
            }
            else
            {
                Find("TopUI/PlayerPosition").GetComponent<UILabel>().Text(Localization.Get("common_position_pitcher_reliever01"), LineupOrderUtils.GetOrder(data.growthPlayer.lineupOrder));
            }
            
            var cPlayer = CommonData.FindPlayer(data.growthPlayer.playerId);
            var trainingType = cPlayer.growthType; 

            Find("TopUI/Position").GetComponent<UILabel>().text = trainingType.ToLocalizedString();
         
            if (data.trainingExpBuff != 0) // 훈련 야구공 경험치
            {
                // Zero is excluded above and negative values already carry a minus sign, so only
                // positive values get a "+": 5 shows "+5", -3 shows "-3". The experience buff
                // takes precedence, so the ability buff is shown only when the experience buff is
                // 0.
                var trainingExpBuffString = data.trainingExpBuff <= 0 ? data.trainingExpBuff.ToString() : "+" + data.trainingExpBuff.ToString();

                Find("TopUI/trainingBuff/Value").GetComponent<UILabel>().Text(Localization.Get("instructiveLeague_playball_text24"), trainingExpBuffString);
                Find("TopUI/trainingBuff/Value").GetComponent<UILabel>().color = new Color32(255, 255, 255, 255);
                Find("TopUI/trainingBuff").GetComponent<UISprite>().SpriteName("buffpannel_on");
            }
            else if (data.trainingAbilityBuff != 0) // 훈련 야구공 능력치
            {   
                var trainingAbilityBuffString = data.trainingAbilityBuff <= 0 ? data.trainingAbilityBuff.ToString() : "+" + data.trainingAbilityBuff.ToString();

                Find("TopUI/trainingBuff/Value").GetComponent<UILabel>().Text(Localization.Get("instructiveLeague_playball_text17"), trainingAbilityBuffString);
                Find("TopUI/trainingBuff/Value").GetComponent<UILabel>().color = new Color32(255, 255, 255, 255);
                Find("TopUI/trainingBuff").GetComponent<UISprite>().SpriteName("buffpannel_on");
            }         
            else
            {   
                // With no training buff the slot shows the fallback text in blue with the off
                // sprite.
                Find("TopUI/trainingBuff/Value").GetComponent<UILabel>().Text(Localization.Get("instructiveLeague_play_text37"));
                Find("TopUI/trainingBuff/Value").GetComponent<UILabel>().color = new Color32(57, 134, 255, 255);
                Find("TopUI/trainingBuff").GetComponent<UISprite>().SpriteName("buffpannel_off");
            }

            // The event-card buff has its own slot and uses the same sign rule as the training
            // buffs.
            if (data.eventCardAbilityBuff != 0)
            {  
                var eventCardAbilityBuffString = data.eventCardAbilityBuff <= 0 ? data.eventCardAbilityBuff.ToString() : "+" + data.eventCardAbilityBuff.ToString();

                Find("TopUI/eventCardBuff/Value").GetComponent<UILabel>().Text(Localization.Get("instructiveLeague_playball_text17"), eventCardAbilityBuffString);
                Find("TopUI/eventCardBuff/Value").GetComponent<UILabel>().color = new Color32(255, 255, 255, 255);
                Find("TopUI/eventCardBuff").GetComponent<UISprite>().SpriteName("buffpannel_on");
            }
            else
            {
                Find("TopUI/eventCardBuff/Value").GetComponent<UILabel>().Text(Localization.Get("instructiveLeague_play_text37"));
                Find("TopUI/eventCardBuff/Value").GetComponent<UILabel>().color = new Color32(57, 134, 255, 255);
                Find("TopUI/eventCardBuff").GetComponent<UISprite>().SpriteName("buffpannel_off");
            }

            Find("MidUI/MidData/Stage").GetComponent<UILabel>().text = string.Format(Localization.Get("instructiveLeague_start_stage01"), data.stage);
            Find("MidUI/MidData/Round").GetComponent<UILabel>().text = string.Format(Localization.Get("instructiveLeague_start_round01"), data.round);

            // Hands the player record to the Slot's DataHolder.
            Find("TopUI/Slot").GetComponent<DataHolder>().Data = CommonData.players.Find(p => p.id == data.growthPlayer.playerId);
		}

        /// <summary>
        /// Renders every game into the list items Game0..GameN and places the spot panel. Example
        /// with scores [3-1, 2-2, -1, -1, -1]: game 2 goes into the spot panel at (0, -80) and all
        /// five go into the list. With all five scored, games 0 to 3 go into the list, game 4 goes
        /// into the spot panel at (270, -80), and PostFinishRound starts. An empty list changes
        /// nothing.
        /// </summary>
        private void RenderSchedule(List<GrowthLeagueGameSummary> scheduleList)
        {
            var scheduleItem = Find("MidUI/ScheduleList");
            var isInterrupt = false;

            for (int i = 0; i < scheduleList.Count; ++i)
            {
                // Puts the spot game in its end pose, score at x = 0 and 1.2 scale, the pose the
                // timeline animation finishes in.
                Find("MidUI/SpotPanel/SpotGame/Score").GetComponent<Transform>().localPosition = new Vector3(0.0f, -81.0f, 0.0f);
                Find("MidUI/SpotPanel/SpotGame").GetComponent<Transform>().localScale = new Vector3(1.2f, 1.2f, 1f);

                // Only the first unplayed game is placed in the spot panel; isInterrupt blocks
                // later ones. That game is still also rendered into its list item below.
                if (scheduleList[i].awayTeamScore == -1 && !isInterrupt)
                {
                    Find("MidUI/SpotPanel").GetComponent<Transform>().localPosition = spotPanelPosDic[i];

                    RenderScheduleItem(Find("MidUI/SpotPanel/SpotGame"), scheduleList[i]);

                    isInterrupt = true;
                }

                // A scored last game means the round has been played out: the spot panel shows it
                // with its result visible, and finishing the round is requested at once.
                if (i == scheduleList.Count -1 && scheduleList[i].awayTeamScore != -1)
                {
                    Find("MidUI/SpotPanel").GetComponent<Transform>().localPosition = spotPanelPosDic[i];
                    Find("MidUI/SpotPanel/SpotGame/Result").GetComponent<UISprite>().alpha = 1.0f;

                    RenderScheduleItem(Find("MidUI/SpotPanel/SpotGame"), scheduleList[i]);

                    isInterrupt = true;
                    // Started by method name, so the coroutine name must match PostFinishRound
                    // exactly.
                    StartCoroutine("PostFinishRound");
                }
                else
                {
                    // Every game except a scored last game gets its list item, so in the finished
                    // case the last list slot is not rendered here.
                    RenderScheduleItem(scheduleItem.Find("Game{0}", i), scheduleList[i]);
                }

                // Sets the same visibility on every pass: hidden before the round starts, shown
                // otherwise.
                switch(roundState)
                {
                    case RoundState.None:
                        Find("MidUI/SpotPanel").SetActive(false);
                        break;

                    default:
                        Find("MidUI/SpotPanel").SetActive(true);
                        break;
                }
            }
        }

        /// <summary>
        /// Renders one game into a list item or the spot game. Scores display as away-home, and the
        /// result is read from the player's side: with homeAway AWAY the player is the away team,
        /// so 5-3 is a win; at home, 5-3 is a loss.
        /// </summary>
        private void RenderScheduleItem(GameObject go, GrowthLeagueGameSummary summary)
        {
            // Result is shown and its optional effect cleared first, so a reused item does not
            // keep an earlier win effect.
            go.Find("Result").SetActive(true);

            if (go.Find<EffectManager>("Result") != null)
            {
                go.Find<EffectManager>("Result").Set(false);
            }           

            // -1 marks an unplayed game, which shows "-" and hides the result.
            if (summary.awayTeamScore != -1)
            {
                go.Find<UILabel>("Score").Text("{0}-{1}", summary.awayTeamScore, summary.homeTeamScore);

                // Equal scores are a draw on either side; only a win turns on the result effect.
                if (summary.homeAway == HomeAway.AWAY)
                {
                    if (summary.awayTeamScore > summary.homeTeamScore)
                    {
                        go.Find<UISprite>("Result").spriteName = "txt_win";

                        if (go.Find<EffectManager>("Result") != null)
                        {
                            go.Find<EffectManager>("Result").Set(true);
                        }
                    } 
                    else if (summary.awayTeamScore < summary.homeTeamScore)
                    {
                        go.Find<UISprite>("Result").spriteName = "txt_lose";
                    }
                    else
                    {
                        go.Find<UISprite>("Result").spriteName = "txt_draw";
                    }
                }
                else
                {
                    if (summary.awayTeamScore > summary.homeTeamScore)
                    {
                        go.Find<UISprite>("Result").spriteName = "txt_lose";
                    }  
                    else if (summary.awayTeamScore < summary.homeTeamScore)
                    {
                        go.Find<UISprite>("Result").spriteName = "txt_win";

                        if (go.Find<EffectManager>("Result") != null)
                        {
                            go.Find<EffectManager>("Result").Set(true);
                        }
                    }
                    else
                    {
                        go.Find<UISprite>("Result").spriteName = "txt_draw";
                    }
                }
            }
            else
            {
                go.Find<UILabel>("Score").text = "-";
                go.Find("Result").SetActive(false);
            }       

            // The Inturrupt marker follows interruptionGame whether or not the game has a score.
            if (summary.interruptionGame)
            {
                go.Find("Inturrupt").SetActive(true);
            }
            else
            {
                go.Find("Inturrupt").SetActive(false);
            }     

            go.Find<UILabel>("Round").Text(Localization.Get("instructiveLeague_playball_text08"), summary.matchNumber);  

            // The logo is always the opponent's team.
            SpriteStyles.LargeTeamLogo(go.Find<UISprite>("Logo"), summary.otherTeamOrigin);        

            if (summary.homeAway == HomeAway.AWAY)
            {
                go.Find<UISprite>("HomeAway").spriteName = "tag_away";
            }
            else
            {
                go.Find<UISprite>("HomeAway").spriteName = "tag_home";
            }
        }

        /// <summary>
        /// Posts the start-round request. On success the stage-start popup opens with the response,
        /// the schedule is replaced and the footer buttons are enabled.
        /// </summary>
        private IEnumerator PostStartRound()
        {
            // The finally block clears Loading when the coroutine ends, including when it is
            // stopped early and its iterator disposed.
            try
            {
                using (var request = HttpApi.Call("PostGrowthLeagueStartRound"))
                {
                    Loading = true;

                    yield return request.Send();

                    if (request.IsSucceeded)
                    { 
                        var popupState = UIManager.Instance.Popup<GrowthLeagueStageStartPopup>().Open(request.ResponseJson<GrowthLeagueStageStartData>());

                        schedule = request.ResponseJson<GrowthLeagueStageStartData>().GrowthLeagueSchedule;

                        UIManager.Instance.CurrentFooters.Find(p => p.name == "GrowthLeagueButtons").As<GrowthLeagueButtons>().SetButtonState(true);
                    }
                    else
                    {
                        // Only the InvalidNormal error code is handled: a sold-out message, then
                        // the lobby once it closes.
                        if (request.Error.code == ((int)LobbyErrorCode.InvalidNormal))
                        {
                            var popupState = UIManager.Instance.Popup<GoodsMessagePopup>().Open(Localization.Get("ActionError"), Localization.Get("common_popup_soldOut"), GoodsMessagePopup.MessagePopupSoundType.NEGATIVE, true);

                            popupState.OnClose = p =>
                            {
                                UIManager.Instance.View<LobbyView>().Show();
                            };
                        }
                    }
                }
            }
            finally
            {
                Loading = false;
            }
        }

        /// <summary>
        /// Plays the remaining interruption game and hands the result to
        /// ShowRoundFinishResultPopups; on failure an error popup leads back to the lobby.
        /// </summary>
        private IEnumerator PostPlayRemainGame()
        {
            try
            {
                // Requires a game with interruptionGame set; with none, Find returns null and
                // reading gameId throws before the request is made.
                using (var request = HttpApi.Call("PostGrowthLeaguePlayRemainGame", "gameId", schedule.growthLeagueGameSummaries.Find(p => p.interruptionGame).gameId))
                {
                    Loading = true;

                    yield return request.Send();

                    if (request.IsSucceeded)
                    {          
                        ShowRoundFinishResultPopups(request.ResponseJson<GrowthLeagueRoundResult>());
                    }
                    else
                    {
                        var popupState = UIManager.Instance.Popup<GoodsMessagePopup>().Open(Localization.Get("ActionError"), Localization.Get("common_popup_networkError"), GoodsMessagePopup.MessagePopupSoundType.NEGATIVE, true);

                        popupState.OnClose = p =>
                        {
                            UIManager.Instance.View<LobbyView>().Show();
                        };
                    }
                }
            }
            finally
            {
                Loading = false;
            }
        }

        /// <summary>
        /// Posts finish-round; on success the round result popup opens and, when it closes, the
        /// stage or league results follow. A failure shows an error popup and stays on this page.
        /// </summary>
        private IEnumerator PostFinishRound()
        {
            try
            {
                using (var request = HttpApi.Call("PostGrowthLeagueFinishRound"))
                {
                    Loading = true;

                    yield return request.Send();

                    if (request.IsSucceeded)
                    {
                        var result = request.ResponseJson<GrowthLeagueRoundResult>();
                        // The result is captured in a local so the close handler uses this
                        // response.
                        var popupState = UIManager.Instance.Popup<GrowthLeagueRoundResultPopup>().Open(schedule, result);
                        popupState.OnClose = p =>
                        {
                            ShowRoundFinishResultPopups(result);
                        };
                    }
                    else
                    {
                        UIManager.Instance.Popup<GoodsMessagePopup>().Open(Localization.Get("ActionError"), Localization.Get("common_popup_networkError"), GoodsMessagePopup.MessagePopupSoundType.NEGATIVE, true);
                    }
                }
            }
            finally
            {
                Loading = false;
            }
        }

        /// <summary>
        /// With neither a stage result nor a league result the round simply continues, so only the
        /// schedule is refreshed; otherwise the stage end popup opens. The refresh requires the
        /// current view to be a GrowthLeagueView, since the as cast yields null for any other view.
        /// </summary>
        private void ShowRoundFinishResultPopups(GrowthLeagueRoundResult result)
        {
            if (result.stageResult == null && result.leagueResult == null)
            {
                ((UIManager.Instance.CurrentView as GrowthLeagueView)).RefreshSchedule();
            } 
            else
            {
                UIManager.Instance.Popup<GrowthLeagueStageEndSimplePopup>().Open(schedule, result);
            }        
        }

        /// <summary>
        /// Starts the round when the user has at least ballCost balls. Otherwise the charge popup
        /// opens, told whether the user holds any charge ticket.
        /// </summary>
        public void OnClickRoundStartBtn()
		{
            if (CommonData.user.ball >= schedule.ballCost)
            {
                StartCoroutine("PostStartRound");
            }
            else
            {
                UIManager.Instance.Popup<BallChargePopup>().Open(CommonData.user.ballChargeTicket > 0);
            }
        }

        /// <summary>
        /// In Interrupt the interrupted game is opened directly in the ready popup; any other state
        /// posts play-remaining-game.
        /// </summary>
        public void OnClickStateBtn()
		{
            if (roundState == RoundState.Interrupt)
            {
                OpenReadyPopup(false);
            }
            else
            {
                StartCoroutine("PostPlayRemainGame");
            }
		}

		public void OnClickInfoBtn()
		{
            UIManager.Instance.Popup<GuidePopup>().Open("GrowthLeague");
        }

        // 타임라인 연출
        private void StartScheduleTween(bool FirstAnimation)
        { 
            // Step one of the timeline chain StartScheduleTween, StartScoreTween, RollbackTween,
            // FinishTween, which repeats once per game from startAnimationIndex to
            // finishAnimationIndex. Both indexes must be valid list indexes and keys of
            // spotPanelPosDic.
            SoundManager.Instance.PlaySoundByKey("GROWTH_NEXT_SCHEDULE");
            // Activating Colider is what disables the state button in SetButtonState until the
            // chain turns it off again.
            Find("Colider").SetActive(true);

            // ResetTween sets the start pose: panel hidden, score offset to x = 130, scale 1.0 and
            // result transparent.
            ResetTween();

            Find("MidUI/SpotPanel").GetComponent<Transform>().localPosition = spotPanelPosDic[startAnimationIndex];
            RenderScheduleItem(Find("MidUI/SpotPanel/SpotGame"), schedule.growthLeagueGameSummaries[startAnimationIndex]);
            Find("MidUI/SpotPanel").SetActive(true);

            // Grows the spot game to 1.2 scale over 0.3 seconds.
            var spotPanelTween = TweenScale.Begin(Find("MidUI/SpotPanel/SpotGame"), 0.3f, new Vector3(1.2f, 1.2f, 1.2f));
            spotPanelTween.eventReceiver = gameObject;
            spotPanelTween.ResetToBeginning();

            // When only one game is left and it is the interruption game, no score is revealed:
            // the end pose is applied at once and the ready popup opens with its transition, which
            // ends the chain here.
            if (startAnimationIndex == finishAnimationIndex && schedule.growthLeagueGameSummaries[startAnimationIndex].interruptionGame)
            {
                Find("MidUI/SpotPanel/SpotGame/Score").GetComponent<Transform>().localPosition = new Vector3(0.0f, -81.0f, 0.0f);
                Find("MidUI/SpotPanel/SpotGame/Result").GetComponent<UISprite>().alpha = 1.0f;
                Find("Colider").SetActive(false);
                OpenReadyPopup(true);
            }
            else
            {
                spotPanelTween.callWhenFinished = "StartScoreTween";
            }
        }

        /// <summary>
        /// Slides the score from x = 130 to 0 and fades the result in, both over 0.3 seconds; the
        /// slide's callback continues the chain.
        /// </summary>
        private void StartScoreTween()
		{
            var position = Find("MidUI/SpotPanel/SpotGame/Score");
			var positionTween = TweenPosition.Begin(position, 0.3f, new Vector3(0.0f, -81.0f));
			positionTween.animationCurve = curve;
			positionTween.eventReceiver = gameObject;
            positionTween.callWhenFinished = "RollbackTween";
			positionTween.ResetToBeginning();

            var result = Find("MidUI/SpotPanel/SpotGame/Result");
            TweenAlpha alphaTween = TweenAlpha.Begin(result, 0.3f, 1.0f);
            alphaTween.from = 0.0f;
            alphaTween.to = 1.0f;
            alphaTween.ResetToBeginning();
        }

        /// <summary>
        /// Shrinks the spot game from 1.2 back to 1.0, then calls FinishTween.
        /// </summary>
        private void RollbackTween()
        {
            var spotPanelTween = TweenScale.Begin(Find("MidUI/SpotPanel/SpotGame"), 0.3f, new Vector3(1.0f, 1.0f, 1.0f));
            spotPanelTween.from = new Vector3(1.2f, 1.2f, 1.2f);
            spotPanelTween.eventReceiver = gameObject;
            spotPanelTween.callWhenFinished = "FinishTween";
            spotPanelTween.ResetToBeginning();

            // The result is hidden as soon as the shrink starts, so a result shows in the spot
            // panel only while the game is being revealed.
            Find("MidUI/SpotPanel/SpotGame/Result").GetComponent<UISprite>().alpha = 0.0f;
        }

        /// <summary>
        /// Copies the revealed game into its list item, then moves on. Example: start 1, finish 3
        /// animates games 1, 2 and 3, and the fourth call ends the chain.
        /// </summary>
        private void FinishTween()
        {
            RenderScheduleItem(Find("MidUI/ScheduleList/Game{0}", startAnimationIndex), schedule.growthLeagueGameSummaries[startAnimationIndex]);

            ++startAnimationIndex;

            if (startAnimationIndex <= finishAnimationIndex)
            {
                StartScheduleTween(false);
            }
            else
            {
                isAnimation = false;

                // At the end of the chain an Interrupt state opens the ready popup for the
                // interrupted game; any other state requests finish-round.
                if (roundState == RoundState.Interrupt)
                {
                    Find("Colider").SetActive(false);
                    OpenReadyPopup(true);
                }
                else
                {     
                    StartCoroutine("PostFinishRound");
                    Find("Colider").SetActive(false);
                }
            }
        }

        /// <summary>
        /// Builds the ready popup parameters from the first interruption game, with or without the
        /// transition popup first. The schedule must contain such a game, or reading gameId throws.
        /// </summary>
        private void OpenReadyPopup(bool playAnimation)
        {
            var param = new GrowthLeagueReadyPopupParam();

            var summaries = schedule.growthLeagueGameSummaries.Find(p => p.interruptionGame == true);

            param.gameId = summaries.gameId;

            // The player's preferred team fills the side given by homeAway and the opponent the
            // other side, the same reading RenderScheduleItem uses for wins.
            if (summaries.homeAway == HomeAway.AWAY)
            {
                param.homeOrigin = summaries.otherTeamOrigin;
                param.awayOrigin = CommonData.team.preferedTeam.Value;
            }
            else
            {
                param.homeOrigin = CommonData.team.preferedTeam.Value;
                param.awayOrigin = summaries.otherTeamOrigin;
            }

            param.homeAway = summaries.homeAway;
            param.matchNumber = summaries.matchNumber;
            param.trainingExpBuff = schedule.trainingExpBuff;
            param.trainingAbilityBuff = schedule.trainingAbilityBuff;
            param.eventCardAbilityBuff = schedule.eventCardAbilityBuff;

            // With the transition, the ready popup opens only after the transition popup closes.
            if (playAnimation)
            {
                SetIngLabel(false);

                var popupState = UIManager.Instance.Popup<GrowthLeagueIngameMovePopup>().Open(Localization.Get("instructiveLeague_intervene_start01"), "GROWTH_CHANGE_PHASE");
                popupState.OnClose = p =>
                {
                    OpenReadyPopup(param);
                };
            }
            else
            {
                OpenReadyPopup(param);
            }

            // Runs right away, not after the popups close, so the state button is refreshed as
            // soon as the caller has switched Colider off.
            SetButtonState(schedule);
        }

        private void OpenReadyPopup(GrowthLeagueReadyPopupParam param)
        {
            // 성장 리그 준비 팝업
            isAnimation = false;
            UIManager.Instance.Popup<GrowthLeagueReadyPopup>().Open(param);
        }

        /// <summary>
        /// Sets the start pose of the reveal animation; RenderSchedule applies the matching end
        /// pose.
        /// </summary>
        private void ResetTween()
        {
            Find("MidUI/SpotPanel").SetActive(false);

            Find("MidUI/SpotPanel/SpotGame/Score").GetComponent<Transform>().localPosition = new Vector3(130.0f, -81.0f, 0.0f);
            Find("MidUI/SpotPanel/SpotGame").GetComponent<Transform>().localScale = new Vector3(1.0f, 1.0f, 1.0f);

            Find("MidUI/SpotPanel/SpotGame/Result").GetComponent<UISprite>().alpha = 0.0f;
        }

        /// <summary>
        /// Only deactivates the page; schedule and roundState stay as they are until the next Show.
        /// </summary>
        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
