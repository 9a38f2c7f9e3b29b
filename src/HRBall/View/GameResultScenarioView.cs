/*
 * Runs the results screen that follows a scenario match. Show stores the match result, state,
 * scenario data and chosen player, plays the background music, turns off any MgrInGameController
 * in the scene, and starts the SetInfo coroutine. A PERFECT result first plays a newspaper page
 * and waits for the Next button, then the score gauge, result list, reward and star sequence play
 * in order. Each stage waits by polling a bool once per frame; tween callbacks, NewsPapaerAniEnd
 * and the Next button set these flags. Each result list row is drawn by its own ShowListEffect
 * coroutine, and the retry button posts a retry request to the server before turning itself off.
 */
using Valvador.Data;
using Valvador.Http;
using Valvador.NGUI;
using Valvador.Resource;
using Valvador.UI;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

using HRBall.Common;
using HRBall.DataModel;
using HRBall.Popup;

namespace HRBall.View
{
    public class GameResultScenarioView : UIView
    {
        /// <summary>
        /// Animator on this view's own GameObject, set in OnFirstShow; SetNewsPaper plays its
        /// newspaper clip from the start.
        /// </summary>
        Animator paperAni;

        /// <summary>
        /// Result of the finished match, set by Show; Update, both display stages, the retry logic
        /// and the exit handler all read it.
        /// </summary>
        ScenarioGameResult gameResult;
        IngameState ingameState;
        ScenarioGameData scenarioGameData;
        /// <summary>
        /// Rows bound to the result list, set from ingameState.AllPA in SetResultState;
        /// ShowListEffect looks up a row's index in this list and uses it in AllPA and
        /// scenarioPaOrigins.
        /// </summary>
        List<PlateAppearance> paList = new List<PlateAppearance>();
        IngamePlayer selectPlayer;
        /// <summary>
        /// Found by type when Show runs and deactivated if one exists; nothing here turns it back
        /// on.
        /// </summary>
        MgrInGameController mgrInGameController;

        /// <summary>
        /// Each flag is set to true by a finish callback and polled once per frame by a coroutine
        /// that waits on it. bTweenEndResultListState is only ever set to true, so once the last
        /// list row's tween ends, every later row stops waiting at once.
        /// </summary>
        bool bTweenEndResult;
        bool bTweenEndResultListState;
        bool bTweenEndStar;
        bool bNewspaperAniEnd;
        bool bTweenEndNewspaperResult;
        bool bClickNextBtn;
        /// <summary>
        /// While this is non-null, Update copies the slider tween's progress into the gauge value
        /// label; it is nulled when the tween ends or before a new one is made.
        /// </summary>
        TweenSlider tweenSlide;

        public GameResultScenarioView()
        {

        }

        /// <summary>
        /// All four fields are stored before SetInfo starts, because the coroutine reads each of
        /// them.
        /// </summary>
        public void Show(ScenarioGameResult gameResult, IngameState ingameState, ScenarioGameData scenarioGameData, IngamePlayer selectPlayer)
        {
            this.gameResult = gameResult;
            this.ingameState = ingameState;
            this.scenarioGameData = scenarioGameData;
            this.selectPlayer = selectPlayer;

            Valvador.SingletonMonoBehaviour<SoundManager>.Instance.PlayBgm(BgmKey);

            ShowLayer();

            mgrInGameController = FindObjectOfType<MgrInGameController>();
            // If the scene has no controller, the deactivation is skipped.
            if(mgrInGameController != null)
            {
                mgrInGameController.SetActive ( false );
            }

            StartCoroutine(SetInfo());
        }

        /// <summary>
        /// Loads the fixed textures and wires the buttons and the list renderer. paperAni is
        /// assigned only here, and SetNewsPaper needs it.
        /// </summary>
        protected override void OnFirstShow()
        {

            Find<UITexture>("Background").mainTexture = Valvador.SingletonMonoBehaviour<ResourceLoader>.Instance.LoadFrom<Texture>("background", "com_bg_003");

            Find<UITexture>("ResultState/Frame/Texture").mainTexture = Valvador.SingletonMonoBehaviour<ResourceLoader>.Instance.LoadFrom<Texture>("game", "championship_bg");

            Find<UITexture>("Newspaper/Paper/Frame/Texture").mainTexture = Valvador.SingletonMonoBehaviour<ResourceLoader>.Instance.LoadFrom<Texture>("game", "txt_paper_copy");
            Find<UITexture>("Newspaper/Paper/Frame/Logo").mainTexture = Valvador.SingletonMonoBehaviour<ResourceLoader>.Instance.LoadFrom<Texture>("game", "paper_rogo");

            EventDelegate.Add(Find<UIButton>("ResultState/Buttons/ExitBtn").onClick, OnClick_ExitBtn);
            EventDelegate.Add(Find<UIButton>("ResultState/Buttons/RetryBtn").onClick, OnClick_RetryBtn);
            Find<DataScrollPanel>("ResultState/Info/ResultList/Scroll/Data").RenderItem = OnDrawResultItem;

            EventDelegate.Add(Find<UIButton>("Newspaper/NextBtn").onClick, OnClick_NextBtn);

            Find<DataScrollPanel>("ResultState/Info/ResultList/Scroll/Data").RenderItem = OnDrawResultItem;

            paperAni = GetComponent<Animator>();
        }

        void Update()
        {
            // Converts slider progress into points. For example, a stageClearPoint of 100 and a
            // SliderValue of 0.37 show 37.
            if(tweenSlide != null)
            {
                int val = Mathf.RoundToInt(gameResult.stageClearPoint * tweenSlide.SliderValue);
                Find<UILabel>("ResultState/Info/Gauage/Thumb/Value").text = val.ToString();
            }
        }

        /// <summary>
        /// Only a PERFECT result shows the newspaper. That stage ends only after Next is clicked,
        /// and then the result state runs.
        /// </summary>
        IEnumerator SetInfo()
        {
            if (gameResult.totalDecision == ScenarioDecision.PERFECT)
                yield return SetNewsPaper();

            yield return SetResultState();
        }

        /**
         *  SetNewsPaper().
         */

        IEnumerator SetNewsPaper()
        {
            // Only the newspaper panel is visible during this stage.
            Find("Newspaper").SetActive(true);
            Find("ResultState").SetActive(false);

            Valvador.SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("SCENARIO_NEWS_PAPER"); 

            string spriteName = string.Empty;
            // The sprite name stays empty for any decision other than these three.
            switch(gameResult.totalDecision)
            {
                case ScenarioDecision.PERFECT:
                    spriteName = "txt_perpect_L";
                    break;
                case ScenarioDecision.GOOD:
                    spriteName = "txt_good_L";
                    break;
                case ScenarioDecision.BAD:
                    spriteName = "txt_bad_L";
                    break;
            }
            Find<UISprite>("Newspaper/ResultStateText").spriteName = spriteName;
            Find<UISprite>("Newspaper/ResultStateText").MakePixelPerfect();

            Find<UILabel>("Newspaper/Paper/Info/HeadLineMain").text = gameResult.newsMainHeadline;
            Find<UILabel>("Newspaper/Paper/Info/HeadLineMain/Shadow").text = gameResult.newsMainHeadline;
            Find<UILabel>("Newspaper/Paper/Info/HeadLineSub").text = gameResult.newsSubHeadline;

            SpriteStyles.LargeTeamLogo(Find<UISprite>("Newspaper/Paper/Info/Away/TeamLogo"), scenarioGameData.ingame.awayTeam.preferedTeam.Value);
            Find<UILabel>("Newspaper/Paper/Info/Away/TeamName").text = scenarioGameData.ingame.awayTeam.name;
            Find<UILabel>("Newspaper/Paper/Info/Away/Score").text = ingameState.AwayScore.ToString();

            SpriteStyles.LargeTeamLogo(Find<UISprite>("Newspaper/Paper/Info/Home/TeamLogo"), scenarioGameData.ingame.homeTeam.preferedTeam.Value);
            Find<UILabel>("Newspaper/Paper/Info/Home/TeamName").text = scenarioGameData.ingame.homeTeam.name;
            Find<UILabel>("Newspaper/Paper/Info/Home/Score").text = ingameState.HomeScore.ToString();

            TextureStyles.LargePlayerCard(Find<UITexture>("Newspaper/Paper/Info/Card"), selectPlayer);

            // Reset before Play, so a flag left over from an earlier run cannot end the wait
            // early.
            bNewspaperAniEnd = false;

            paperAni.Play("Newspapaer", 0, 0);

            // Waits until NewsPapaerAniEnd is called.
            while(!bNewspaperAniEnd)
                yield return new WaitForEndOfFrame();

            // The finish callback is attached before the tween starts, so the end of this run is
            // caught.
            Find<UITweener>("Newspaper/ResultStateText").SetOnFinished(TweenEnd_NewspaperResult);

            Find<UITweener>("Newspaper/ResultStateText").PlayForward();

            bTweenEndNewspaperResult = false;

            while(!bTweenEndNewspaperResult)
                yield return new WaitForEndOfFrame();

            // Next appears only after the headline tween ends. OnClick_NextBtn then sets
            // bClickNextBtn, which ends this coroutine.
            Find("Newspaper/NextBtn").SetActive(true);
            Find("Newspaper/NextLabel").SetActive(true);

            bClickNextBtn = false;

            while(!bClickNextBtn)
                yield return new WaitForEndOfFrame();
        }

        /**
         *  SetResultState().
         */

        IEnumerator SetResultState()
        {
            Find("Newspaper").SetActive(false);
            Find("ResultState").SetActive(true);

            // The size tag is used only for a Turkish or German system language, and the Korean
            // localization language picks 80. For example, 50 of 100 in that case gives
            // "[FF0000FF][size=80]50[-][/size]/100".
            string fsSize = "60";
            if( Localization.language == "Korean" ) fsSize = "80";
            string msg = Localization.Format("[FF0000FF]{0}[-]/{1}", gameResult.stagePoint, gameResult.stageClearPoint);
            if(Application.systemLanguage == SystemLanguage.Turkish || Application.systemLanguage == SystemLanguage.German )
                msg = Localization.Format("[FF0000FF][size={2}]{0}[-][/size]/{1}", gameResult.stagePoint, gameResult.stageClearPoint, fsSize );

            Find<UILabel>("ResultState/Info/Gauage/Thumb/Label").text = msg;

            // Plays the value label's tween and waits for TweenEnd_Result before the slider
            // starts.
            Find<UITweener>("ResultState/Info/Gauage/Thumb/Value").SetOnFinished(TweenEnd_Result);
            Find<UITweener>("ResultState/Info/Gauage/Thumb/Value").PlayForward();

            bTweenEndResult = false;

            while(!bTweenEndResult)
                yield return new WaitForEndOfFrame();

            // Removes a slider tween left from an earlier run, so the AddMissingComponent call
            // below adds a new one rather than reusing a tween that is already running.
            if(tweenSlide != null)
            {
                DestroyImmediate(tweenSlide);
                tweenSlide = null;
            }

            var aniSlider = Find<UISlider>("ResultState/Info/Gauage/Background");
            // The gauge runs from the point before this match to the point after it, as a fraction
            // of stageClearPoint. For example, 30 before, 50 after and 100 total animate 0.3 to
            // 0.5 over 0.5 s. clearPoint must not be zero.
            aniSlider.value = (float)gameResult.fromStagePoint / gameResult.stageClearPoint;
            tweenSlide = NGUITools.AddMissingComponent<TweenSlider>(aniSlider.gameObject);
            tweenSlide.from = (float)gameResult.fromStagePoint / gameResult.stageClearPoint;
            tweenSlide.to = (float)gameResult.stagePoint / gameResult.stageClearPoint;
            tweenSlide.duration = 0.5f;
            tweenSlide.PlayForward();
            // When the slider's tween finishes it is destroyed, which stops Update from rewriting
            // the value label.
            tweenSlide.SetOnFinished(()=>{
                if(tweenSlide != null)
                {
                    DestroyImmediate(tweenSlide);
                    tweenSlide = null;
                }
            });
            // Shows the list, gauge, reward and star sections. The reward gauge and mission parts
            // stay hidden until the star sequence below turns them on.
            Valvador.SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("COM_ENERGY");

            Find("ResultState/Info/ResultList/Scroll").SetActive(true);
            Find("ResultState/Info/Gauage").SetActive(true);
            Find("ResultState/Info/Reward").SetActive(true);
            Find("ResultState/Info/Star").SetActive(true);
            Find("ResultState/Buttons").SetActive(true);

            Find("ResultState/Info/Reward/Gauage").SetActive(false);
            Find("ResultState/Info/Reward/Mission").SetActive(false);

            Find("ResultState/Info/ResultList/Background").SetActive(false);

            // The list is the game's PAs. ShowListEffect relies on paList positions matching AllPA
            // and scenarioPaOrigins.
            Find<DataHolder>("ResultState/Info/ResultList/Scroll/Data").Data = this.paList = ingameState.AllPA;
            // Scrolls the refilled list back to its start.
            Find<DataScrollPanel>("ResultState/Info/ResultList/Scroll/Data").ResetPosition();

            if(gameResult.totalDecision == ScenarioDecision.PERFECT)
            {
                // A PERFECT result with a player card reward uses the "_SCENE" sprite
                // variant. Every other case uses "_S".
                Find<UISprite>("ResultState/Info/Reward/Mission/Reward").spriteName = gameResult.mapClearReward?.resourceInfo?.imageSmallFileName + ( gameResult.mapClearReward?.itemType == ItemType.PLAYER_CARD.ToString() ? "_SCENE" : "_S");
            }
            else
            {
                Find<UISprite>("ResultState/Info/Reward/Mission/Reward").spriteName = gameResult.mapClearReward?.resourceInfo?.imageSmallFileName + "_S";
            }

            // A game that clears no map has no map clear reward: no sprite name and no text.
            var text = string.Empty;
            // When the reward has no resourceInfo, its itemType string serves as the localization
            // key.
            if(gameResult.mapClearReward?.resourceInfo != null)
            {
                var itemBenefit = gameResult.mapClearReward.resourceInfo;
                text = itemBenefit.itemNameJp;
            }
            else if(gameResult.mapClearReward != null)
            {
                text = Localization.Get(gameResult.mapClearReward.itemType);
            }
            Find<UILabel>("ResultState/Info/Reward/Mission/Text").text = text;
            // A player card reward also shows the card of the first player in the team's list.
            if ( gameResult.mapClearReward?.itemType == ItemType.PLAYER_CARD.ToString() )
            {
                // The card is parented under the reward sprite at local zero and unit scale, so it
                // sits on the sprite at the sprite's size.
                GameObject card = Instantiate( Valvador.SingletonMonoBehaviour<ResourceLoader>.Instance.LoadFrom< GameObject >( "UI/again", "Card") ) as GameObject;
                card.transform.parent = Find<UISprite>("ResultState/Info/Reward/Mission/Reward").transform;
                card.transform.localPosition = Vector3.zero;
                card.transform.localScale = Vector3.one;
                
                List<Player> pl = CommonData.players;
                TextureStyles.SmallPlayerCard( card.GetComponentInChildren< UITexture >(), pl[0] );
            }

            // The reward's own star stays hidden.
            Find("ResultState/Info/Reward/Mission/Reward/Star").SetActive(false);

            yield return new WaitForSeconds(0.5f);

            // A top-10 result adds a runtime texture badge, 65 by 24, under BestRecord and scales
            // it to one over 0.5 s.
            if (gameResult.top10)
            {
                GameObject go = new GameObject();
                go.transform.parent = Find<UISprite>("ResultState/Info/Reward/Mission/BestRecord").transform;
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;
                go.name = "Top10";

                TweenScale.Begin(go, 0.5f, Vector3.one);
                go.AddComponent<UITexture>().mainTexture = Valvador.SingletonMonoBehaviour<ResourceLoader>.Instance.LoadFrom<Texture >("game", "new_red_rank");
                go.GetComponent< UITexture >().width = 65;
                go.GetComponent< UITexture >().height = 24;
                go.GetComponent< UITexture >().shader = Resources.Load< Shader >( "Shader/MiniMapUI"); 
            }
            Valvador.SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("COM_POPUP");

            // Centers the stars at an 84-unit pitch within 830, using integer math. For example, 3
            // stars give (830 - 168) / 2 = 331, placing them at 331, 415 and 499; a single star
            // gives 415.
            var baseX = (830 - ( (gameResult.scenarioStarRewards.Count - 1) * 84 )) / 2;
            for(int i = 0; i < gameResult.scenarioStarRewards.Count; ++i)
            {
                // The star objects are named from 1. Both tween ends start at the current
                // position, then from.x is overridden with the laid-out x.
                var tweenMove = NGUITools.AddMissingComponent<TweenPosition>(Find("ResultState/Info/Reward/Gauage/Stars/{0}", i + 1));
                tweenMove.SetStartToCurrentValue();
                tweenMove.SetEndToCurrentValue();
                tweenMove.from.x = baseX + ( i * 84 );

                // Each star gets an effect instance placed at its center.
                GameObject star = Instantiate( Valvador.SingletonMonoBehaviour<ResourceLoader>.Instance.LoadFrom< GameObject >( "UI/result", "Effect_Star") ) as GameObject;
                star.transform.parent = Find<UITexture>("ResultState/Info/Reward/Gauage/Stars/{0}", i + 1).transform;
                star.transform.localScale = Vector3.one;
                star.transform.localPosition = Vector3.zero;
            }
            yield return new WaitForSeconds(0.5f);
            Find("Effect_Star_Thunder(Clone)").SetActive(false);

            // Same size and language rules as the stage point label, applied to mission stars.
            string fsSize_st = "60";
            if( Localization.language == "Korean" ) fsSize_st = "80";
            string msg_st = Localization.Format("[FF0000FF]{0}[-]/{1}", gameResult.missionProgress.star, gameResult.missionProgress.maxStar);
            if(Application.systemLanguage == SystemLanguage.Turkish || Application.systemLanguage == SystemLanguage.German )
            msg_st = Localization.Format("[FF0000FF][size={2}]{0}[-][/size]/{1}", gameResult.missionProgress.star, gameResult.missionProgress.maxStar, fsSize_st );

            Find<UILabel>("ResultState/Info/Reward/Mission/MissonStar/Value").text = msg_st;

            Valvador.SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("COM_ENERGY");
            // The fill is the fraction of mission stars earned, e.g. 3 of 12 gives 0.25.
            // maxStar must not be zero.
            Find<UITexture>("ResultState/Info/Reward/Mission/MissonStar/Star/Star").fillAmount = (float)gameResult.missionProgress.star / gameResult.missionProgress.maxStar;

            // The reward gauge and mission parts are revealed only after the star label and fill
            // are set.
            Find("ResultState/Info/Reward/Gauage").SetActive(true);
            Find("ResultState/Info/Reward/Mission").SetActive(true);

            yield return new WaitForSeconds(1f);

            // Experience is applied only after the whole sequence, then the retry button state is
            // decided.
            gameResult.ApplyExp();
            SetRetryButtonEnableState();
        }

        /// <summary>
        /// Retry is enabled only when retries remain, there is no map clear reward and the result
        /// is not PERFECT. For example, retryCount 1, no reward and GOOD enables it; the same with
        /// PERFECT disables it. The effect and the button are always set to the same state.
        /// </summary>
        void SetRetryButtonEnableState()
        {
            if (gameResult.retryCount > 0)
            {
                if (gameResult.mapClearReward != null)
                {
                    Find<EffectManager>("ResultState/Buttons/RetryBtn").Set(false);
                    Find<UIButton>("ResultState/Buttons/RetryBtn").isEnabled = false;
                }
                else if (gameResult.totalDecision != ScenarioDecision.PERFECT)
                {
                    Find<EffectManager>("ResultState/Buttons/RetryBtn").Set(true);
                    Find<UIButton>("ResultState/Buttons/RetryBtn").isEnabled = true;
                }
                else
                {
                    Find<EffectManager>("ResultState/Buttons/RetryBtn").Set(false);
                    Find<UIButton>("ResultState/Buttons/RetryBtn").isEnabled = false;
                }
            }
            else
            {
                Find<EffectManager>("ResultState/Buttons/RetryBtn").Set(false);
                Find<UIButton>("ResultState/Buttons/RetryBtn").isEnabled = false;
            }
        }

        /// <summary>
        /// Draws one list row. Its index comes from the first match in paList and is used for AllPA
        /// and scenarioPaOrigins, so those lists must line up. Only the last row starts the state
        /// tween, and every row waits for that tween before fixing its sprite size again.
        /// </summary>
        IEnumerator ShowListEffect(GameObject go, object obj)
        {
            string spriteName = string.Empty;
            string msg = string.Empty;
            // The color stays fully transparent for any decision outside the three cases.
            Color32 color = new Color32( 0, 0, 0, 0 );
            PlateAppearance pa = obj as PlateAppearance;
            // IndexOf returns -1 if the row object is not in paList.
            int index = paList.IndexOf( pa );

            switch(ingameState.AllPA[index].result.scenarioDecision)
            {
                case ScenarioDecision.PERFECT:
                    spriteName = "txt_perpect_S";
                    msg = scenarioGameData.scenarioPaOrigins[index].goalMsg;
                    color = new Color32(255, 64, 64, 255);
                    break;
                case ScenarioDecision.GOOD:
                    spriteName = "txt_good_S";
                    msg = pa.result.GetResultText(true);
                    color = new Color32(255, 255, 255, 255);
                    break;
                case ScenarioDecision.BAD:
                    spriteName = "txt_bad_S";
                    msg = pa.result.GetResultText(true);
                    color = new Color32(0, 128, 255, 255);
                    break;
            }

            go.Find<UISprite>("CurrnetState/State").spriteName = spriteName;
            go.Find<UISprite>("CurrnetState/State").MakePixelPerfect();

            // Only the row holding the list's last entry plays the pop-in tween. It starts at
            // scale zero and plays the card sound.
            if (paList.LastIndexOf( pa ) == paList.Count - 1)
            {
                go.Find("CurrnetState/State").transform.localScale = Vector3.zero;
                go.Find<UITweener>("CurrnetState/State").SetOnFinished(TweenEnd_ResultListState);
                go.Find<UITweener>("CurrnetState/State").PlayForward();
                Valvador.SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("INGAME_CARD");
            }

            // An away offense (the home side defending) selects the top-of-inning text.
            if (pa.Offense == HomeAway.AWAY)
                go.Find<UILabel>("PerfectState/Inning").text = string.Format(Localization.Get("common_topOfTheInning"),pa.Inning);
            else
                go.Find<UILabel>("PerfectState/Inning").text = string.Format(Localization.Get("common_bottomOfTheInning"),pa.Inning);

            // The goal message is shown in the perfect panel for every decision.
            go.Find<UILabel>("PerfectState/Msg").text = scenarioGameData.scenarioPaOrigins[ index ].goalMsg; 
            go.Find<UILabel>("PerfectState/Away/Name").text = scenarioGameData.ingame.awayTeam.preferedTeam.Value.GetAbbName(); 
            // The first score is the away side and the second is the home side, matching the name
            // labels.
            go.Find<UILabel>("PerfectState/Away/Score").text = pa.state.scores[0].ToString();
            go.Find<UILabel>("PerfectState/Home/Name").text = scenarioGameData.ingame.homeTeam.preferedTeam.Value.GetAbbName(); 
            go.Find<UILabel>("PerfectState/Home/Score").text = pa.state.scores[1].ToString();

            SetBallCountTactics(go, pa);

            go.Find<UILabel>("CurrnetState/Msg").text = msg;
            go.Find<UILabel>("CurrnetState/Msg").color = color;

            // Rows drawn before the last row's tween ends keep waiting here until it finishes.
            while (!bTweenEndResultListState)
                yield return new WaitForEndOfFrame();

            go.Find<UISprite>("CurrnetState/State").MakePixelPerfect();
        }

        /// <summary>
        /// Lights up to three ball and base indicators and up to two out and strike indicators. For
        /// example, 2 balls turn on Ball/1 and Ball/2 and turn off Ball/3. Base i follows
        /// IsRunnerExists for i cast to Runner.
        /// </summary>
        public void SetBallCountTactics( GameObject go, PlateAppearance pa )
        {
            for (int i = 1; i <= 3; i++)
            {
                if (i <= pa.state.balls)
                    go.Find("PerfectState/BallCount/Ball/{0}", i).SetActive(true);
                else
                    go.Find("PerfectState/BallCount/Ball/{0}", i).SetActive(false);
                if (pa.state.IsRunnerExists((Runner)i))
                    go.Find("PerfectState/BallCount/Base/{0}", i).SetActive(true);
                else
                    go.Find("PerfectState/BallCount/Base/{0}", i).SetActive(false);
            }
            for (int i = 1; i <= 2; i++)
            {
                if (i <= pa.state.outs)
                    go.Find("PerfectState/BallCount/Out/{0}", i).SetActive(true);
                else
                    go.Find("PerfectState/BallCount/Out/{0}", i).SetActive(false);
                if (i <= pa.state.strikes)
                    go.Find("PerfectState/BallCount/Strike/{0}", i).SetActive(true);
                else
                    go.Find("PerfectState/BallCount/Strike/{0}", i).SetActive(false);
            }
        }

        /// <summary>
        /// Pauses game time while the close popup is open. WaitForEndOfFrame does not depend on
        /// timeScale, so polling goes on while paused. Only OK quits; the time scale is restored
        /// before the result is handled.
        /// </summary>
        IEnumerator ApplicationQuit()
        {
            var popup = HRBallUIManager.Instance.MessagePopup.Open( Localization.Get("info_popup_gameClose"), false );
            
            Time.timeScale = 0f;
            while(popup.Result.IsNone())
                yield return new WaitForEndOfFrame();

            Time.timeScale = 1f;
            
            switch(popup.Result)
            {
                case PopupResults.OK:
                    Application.Quit();
                    break;
            }
        }
        #region NEW COMMS
        /// <summary>
        /// On success the slot is updated from the server reply, and the balls and charge tickets
        /// it reports as used are subtracted. The retry is then used up and the button state
        /// re-evaluated.
        /// </summary>
        IEnumerator PostScenarioRetry()
        {
            // The finally block clears Loading on the success path and the error path alike.
            try
            {
                // The using block disposes the request once the reply has been handled.
                using (var request = HttpApi.Request("POST", "/game/scenario/retry"))
                {
                    //Start Call
                    Loading = true;
                    yield return request.Send();

                    if (request.IsSucceeded)
                    {
                        // The reply's slot number selects which CommonData scenario slot is
                        // updated.
                        var info = request.DictPrm<ScenarioSelectClearedSlotInfo>("result");

                        CommonData.scenarioSlots[info.slot].Apply( info );

                        CommonData.user.SubBall( info.use.ball );
                        CommonData.user.SubBallChargeTicket( info.use.ball_charge_ticket );

                        // This result's retry is used, so the button goes off.
                        gameResult.retryCount = 0;
                        SetRetryButtonEnableState();

                        HRBallUIManager.Instance.MessagePopup.Open( Localization.Get("info_popup_iterationAccept") );
                    }
                    else
                    {
                        // Failures go to the shared HTTP error handler, and the retry count stays
                        // unchanged.
                        HRBallUIManager.HandleHttpError(request);
                    }
                }
            }
            finally
            {
                //End Call
                Loading = false;
            }
        }
        #endregion
        #region Event Handler
        /// <summary>
        /// The scroll panel calls this for each row, and each call starts its own coroutine.
        /// </summary>
        void OnDrawResultItem(GameObject go, object obj)
        {
            StartCoroutine(ShowListEffect(go, obj));
        }

        void OnClick_NextBtn()
        {
            // Ignores repeat clicks while the flag is set; SetNewsPaper clears it before waiting.
            if (bClickNextBtn) return;
            bClickNextBtn = true;
        }

        void OnClick_ExitBtn()
        {
            // Returns to the scenario view with this result's cleared slot, stars and difficulty.
            UIManager.Instance.View<ScenarioView>().Show( gameResult.clearSlotNum, gameResult.star, scenarioGameData.param.difficulty );
        }

        void OnClick_RetryBtn()
        {
            // The confirmation popup opens only if the user has at least ballCost balls; otherwise
            // the charge popup opens, told whether a charge ticket is held. OK in the confirmation
            // starts the server retry.
            if(CommonData.user.ball >= gameResult.ballCost )
            {
                var popup = UIManager.Instance.Popup<ScenarioRetryPopup>().Open(gameResult.retryCount);
                popup.OnOK = p => StartCoroutine(PostScenarioRetry());
            }
            else
            {
                UIManager.Instance.Popup<BallChargePopup>().Open(CommonData.user.ballChargeTicket > 0);
            }
        }
        #endregion
        /// <summary>
        /// Finish callback for the gauge value tween, which ends the wait in SetResultState.
        /// </summary>
        void TweenEnd_Result()
        {
            bTweenEndResult = true;
        }

        /// <summary>
        /// Finish callback for the last list row's state tween, which releases every waiting
        /// ShowListEffect.
        /// </summary>
        void TweenEnd_ResultListState()
        {
            bTweenEndResultListState = true;
        }

        void TweenEnd_Star()
        {
            bTweenEndStar = true;
        }

        /// <summary>
        /// The only place in this class that sets bNewspaperAniEnd; SetNewsPaper waits on it after
        /// starting the newspaper animation.
        /// </summary>
        public void NewsPapaerAniEnd()
        {
            bNewspaperAniEnd = true;
        }

        /// <summary>
        /// Finish callback for the newspaper headline tween, which lets the Next button appear.
        /// </summary>
        void TweenEnd_NewspaperResult()
        {
            bTweenEndNewspaperResult = true;
        }

        internal override void OnEscapePressed ()
        {
            // The escape key opens the close confirmation.
            StartCoroutine(ApplicationQuit());
        }
    }

    /// <summary>
    /// Pairs a plate appearance with an integer index; the fields start at null and -1.
    /// </summary>
    public class InterruptedPAInfo
    {
        public PlateAppearance pa = null;
        public int index = -1;
    }
}
