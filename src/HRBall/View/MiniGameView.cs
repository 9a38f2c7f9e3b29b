/*
 * Runs the mini-game screen in two modes, BATTER and PITCHER. It loads resources behind a progress
 * label, plays the ready and end texts, and forwards touches to the MgrMiniInGame manager. It also
 * updates the scoreboard, combo, fever and batting-order displays, then posts the final result and
 * opens the result popups. Show stores the stage data and starts SetInfo, which loads resources,
 * plays the ready text and then calls GameStart. After that the manager drives the screen through
 * the public Show/Set methods until ShowGameEnd leads to MiniGameEnd, the mode's Post…End and
 * PostMiniGameResult. Waiting coroutines share pairs of bool flags that tween-finished callbacks
 * set, and popups pause play by setting Time.timeScale to 0 until they close.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Valvador;
using Valvador.Http;
using Valvador.UI;
using Valvador.NGUI;
using Valvador.LitJson;
using Valvador.Resource;
using HRBall.DataModel;
using HRBall.Common;
using HRBall.Components;
using HRBall.Game;

namespace HRBall.View
{
    public partial class MiniGameView : UIView
    {
		#region Const

		#endregion
		#region MonoBehaviour

		#endregion
		#region UIView

        [SerializeField]
        private MiniGameMode testMode;
        /// <summary>
        /// Read only when stageData is null, to choose between the score and the bonus-count
        /// display in SetGameInfo_B and SetGameInfo_P.
        /// </summary>
        [SerializeField]
        private MiniGameDifficultyEnum testDifficulty;

        /// <summary>
        /// Set by Show. When it is null, scoring follows testDifficulty and ShowGameEnd posts no
        /// result. The pitcher loading path and NextBattle read it directly, so pitcher mode needs
        /// it set.
        /// </summary>
        protected MiniGameSelectLobbyData stageData;
        /// <summary>
        /// Copied from stageData.mode in Show. It chooses the BatterState or PitcherState panel,
        /// the guide popup, the tip set and which result request is built.
        /// </summary>
        protected MiniGameMode gameMode;
        /// <summary>
        /// Looked up with FindObjectOfType in LoadIngameResource if not yet set. Batting, pitch
        /// selection and timing input are forwarded to it, and the end-of-game post reads its
        /// results.
        /// </summary>
        protected MgrMiniInGame mgrGame;

        /// <summary>
        /// Found in SetInfo. Its CreateCharacters coroutine is started for the Minigame type
        /// without being awaited.
        /// </summary>
        protected MgrInGameController mgrInGameController;

        /// <summary>
        /// Each flag is a handshake: a coroutine clears it, plays a tween and yields until the
        /// tween's OnFinished callback, registered in OnFirstShow, sets it back to true.
        /// </summary>
        protected bool bGameReadyTween = false;
        protected bool bGameEndTween = false;
        protected bool bTweenScorePannel = false;

        /// <summary>
        /// Table of image sizes parsed from a JSON text asset in SetInfo. RepositionTexts looks
        /// entries up by file name to size and lay out result images.
        /// </summary>
        protected List<ImageTextInfo> imageTextInfos = new List<ImageTextInfo>();

        /// <summary>
        /// Looked up on first use by the show and hide methods, then reused.
        /// </summary>
        private UITexture fostEffect;

        //타석
        protected Hitcircle_N hitCircle;

        /// <summary>
        /// Batter-side handshake flags, set by the TweenEnd_* callbacks that OnFirstShow_B
        /// registers.
        /// </summary>
        private bool bTweenEndBonusBall = false;
        private bool bTweenEndCombo = false;
        private bool bTweenEndAddScore = false;
        private bool bTweenEndDistance = false;

        //투수
        [SerializeField]
        private SelectPitchBallControl selectPitchBallControl;
        [SerializeField]
        private GameObject selectPitchZone;
        [SerializeField]
        private PitchTimingControl pitchTimingControl;

        /// <summary>
        /// Pitcher-only state. It is built in LoadIngameResource from the start reply, and then the
        /// batter, pitcher and current plate appearance are read from ingameState.
        /// </summary>
        private SimpleIngame simpleIngame;
        private IngameState ingameState;
        /// <summary>
        /// Set by the player's input handlers or tween callbacks and read through the matching
        /// public properties. Each one is cleared when its prompt is shown again.
        /// </summary>
        private bool bPitchTimingEnd = false;
        private bool bSelectBallEnd = false;
        private bool bShowBallSpeedEnd = false;

        private bool bTweenEndBatterPlayer = false;
        private GameObject ballTrailObj;
        /// <summary>
        /// Result of each finished plate appearance, keyed by batting order 1 to 9.
        /// ShowPitchingResult fills it and SetBattingOrder draws each slot from it.
        /// </summary>
        private Dictionary<int, PaResultCode> dicPaResults = new Dictionary<int, PaResultCode>();
        /// <summary>
        /// Set by the pitch-zone back button only while the manager is picking, and cleared when
        /// ShowSelectBall(true) opens the ball selector.
        /// </summary>
        private bool bSelectedBackClick;

        /// <summary>
        /// Entry point. Everything after the first frame happens in the SetInfo coroutine.
        /// </summary>
        public void Show(MiniGameSelectLobbyData stageData)
        {
            this.stageData = stageData;
            gameMode = stageData.mode;

            ShowLayer();

            StartCoroutine(SetInfo());
        }

        /// <summary>
        /// Loading sequence. It sets the BGM, crowd loop, tip and 20% label, starts character
        /// creation, waits for resources, then for the ready text, and only then starts the game.
        /// </summary>
        protected virtual IEnumerator SetInfo()
        {
            // Parsed on every call, so the table is replaced each time the screen is shown.
            imageTextInfos = JsonMapper.ToObject<List<ImageTextInfo>>(TextAssetLoader.Instance.LoadString("TextAsset/ImageTextInfo.txt"));

            //Lobby BGM Play
            SoundManager.Instance.PlayBgm(BgmKey);

            // Random.Range with integer bounds excludes the upper bound, so rand is 1 or 2 and the
            // key ends in "01" or "02".
            int rand = Random.Range(1, 3);
            Find<CustomLoopSound>("LoopSound").isIngame = true;
            Find<CustomLoopSound>("LoopSound").key = "INGAME_DEFAULT_YELL_" + rand.ToString("D2");
            Find("LoopSound").SetActive(true);

            // Set Tip
            SetTip();
            
            // Loading overlay goes up before any awaited work. LoadIngameResource takes the label
            // from 20% to 100% and then hides it.
            Find("Loading").SetActive(true);
            Find<UILabel>("Loading/Per").text = "20%";

            mgrInGameController = FindObjectOfType<MgrInGameController>();
            // Not yielded, so character creation runs alongside the resource loading below.
            // LoadIngameResource later waits on mgrGame.LoadingCharacter.
            StartCoroutine(mgrInGameController.CreateCharacters(IngameType.Minigame));
            mgrInGameController.SetActive(true);

            // Load Resources
            yield return StartCoroutine(LoadIngameResource());

            // Show Ready Texts
            yield return StartCoroutine(ShowGameReady());

            // Game Start
            if( mgrGame != null )
            {
                // Skipped when no MgrMiniInGame exists in the scene, which leaves the screen on
                // the ready text with nothing running.
                mgrGame.GameStart();
            }
        }

        /// <summary>
        /// Wires the listeners and tween callbacks that later coroutines wait on. It shows only the
        /// panel for the current mode and fills the stage header.
        /// </summary>
        protected override void OnFirstShow()
        {
            NGUIUtils.LoadAsyncFrom(Find<UITexture>("HomerunImage/Texutre"), "game", "txt_home_run");

            Find("BatterState").SetActive(gameMode == MiniGameMode.BATTER);
            Find("PitcherState").SetActive(gameMode == MiniGameMode.PITCHER);

            // Started by method name so the private coroutine can be launched from the lambda. The
            // back button and OnEscapePressed reach the same OnClickBack.
            EventDelegate.Add(Find<UIEventTrigger>("ScoreBoard/BackBtn").onPress, ()=> { StartCoroutine("OnClickBack"); });
            EventDelegate.Add(Find<UIEventTrigger>("ScoreBoard/GuideBtn").onPress, () => { StartCoroutine("OnClickGuide"); });

            // Without these callbacks bGameReadyTween and bGameEndTween would never turn true, and
            // ShowGameReady and ShowGameEnd would wait forever.
            Find<UITweener>("TweenTexts/GameReady").SetOnFinished(TweenEnd_GameReady);
            Find<UITweener>("TweenTexts/GameEnd").SetOnFinished(TweenEnd_GameEnd);

            // 타석
            if( gameMode == MiniGameMode.BATTER)
            {
                OnFirstShow_B();
            }
            // 투수
            else
            {
                OnFirstShow_P();
            }

            // Set Stage Info
            if (stageData != null)
            {
                // Both labels are hidden first so that only the one matching the difficulty is
                // shown below.
                Find("ScoreBoard/Diff").SetActive(false);
                Find("ScoreBoard/Bonus").SetActive(false);

                if (stageData.stage.difficulty != MiniGameDifficultyEnum.BONUS)
                {
                    // A normal stage shows the localized stage word followed by the stage number,
                    // plus the difficulty text.
                    Find<UILabel>("ScoreBoard/Stage").text = Localization.Get("mini_stage_text02") + stageData.stage.stageNumber;
                    Find<UILabel>("ScoreBoard/Diff").text = stageData.stage.difficulty.ToLocalizedString();

                    Find("ScoreBoard/Stage").SetActive(true);
                    Find("ScoreBoard/Diff").SetActive(true);
                }
                else
                {
                    // A bonus stage shows the stage word alone and the Bonus marker instead of a
                    // number and difficulty.
                    Find<UILabel>("ScoreBoard/Stage").text = Localization.Get("mini_stage_text02");

                    Find("ScoreBoard/Bonus").SetActive(true);
                }
            }
        }

        /// <summary>
        /// Load Game Resource
        /// </summary>
        /// <returns></returns>
        private IEnumerator LoadIngameResource()
        {
            // Reuses a manager that was already found, so a second load does not search the scene
            // again.
            if( mgrGame == null)
            {
                mgrGame = FindObjectOfType<MgrMiniInGame>();
            }

            if (mgrGame != null)
            {
                if (gameMode == MiniGameMode.BATTER)
                {
                    // Batter mode passes null for the simple-ingame data and the state; those
                    // exist only for the pitcher.
                    mgrGame.Init(gameMode, stageData, null, null);
                    SetInfo_B();
                }
                else
                {
                    // The cast expects a MiniGameStartRespone_P on the stage data. Any other reply
                    // type yields null here and the member access fails.
                    simpleIngame = (stageData.respone as MiniGameStartRespone_P).simpleIngame;
                    ingameState = new IngameState();
                    // The state is initialized from the server's simple-ingame data before the
                    // manager and SetInfo_P read it.
                    ingameState.Initialize(simpleIngame);

                    mgrGame.Init(gameMode, stageData, simpleIngame, ingameState);
                    SetInfo_P();
                }

                // Preloading starts asynchronous sound loads. The IsLoading loop below waits for
                // them before the 70% step.
                SoundManager.Instance.PreloadSfx(new string[] {
					"CATCH_FASTBALL",
					"CATCH_OFFSPEED",
					"HIT_HOMERUN",
					"HIT_LINEDRIVE",
					"HIT_GROUNDER",
					"HIT_INFIELD_FLY",
					"HIT_OUTFIELD_LONG",
					"HIT_OUTFIELD_FLY",
				});

                // Both uniform loads are issued before either is awaited, so they overlap; the
                // progress moves to 50% once the home uniform is ready.
                if (stageData != null)
                {
                    AssetBundleRequest req1;
                    AssetBundleRequest req2;

                    // 아군 유니폼
                    req1 = ResourceLoader.Instance.LoadAsyncFrom<Texture>("uniform", CommonData.team.preferedTeam.Value.GetUniformName(HomeAway.HOME));

                    // 적군 유니폼
                    if (gameMode == MiniGameMode.BATTER)
                    {
                        // Batter mode takes the away uniform from the AI player's origin team,
                        // pitcher mode from the AI team's preferred team.
                        req2 = ResourceLoader.Instance.LoadAsyncFrom<Texture>("uniform", ((stageData.stage as HomerunDerbyGameStage).aiPlayer.PlayerOrigin.teamOrigin).GetUniformName(HomeAway.AWAY));
                    }
                    else
                    {
                        req2 = ResourceLoader.Instance.LoadAsyncFrom<Texture>("uniform", (stageData.stage as StrikeDerbyGameStage).aiTeam.preferedTeam.Value.GetUniformName(HomeAway.AWAY));
                    }

                    // Yielding an AssetBundleRequest suspends the coroutine until that asset has
                    // finished loading.
                    yield return req1;
                    Find<UILabel>("Loading/Per").text = "50%";

                    yield return req2;
                }

                // wait until audios loaded
                while (SoundManager.Instance.IsLoading)
                {
                    // Polls once per frame until the sound manager stops reporting loading.
                    yield return new WaitForEndOfFrame();
                }

                Find<UILabel>("Loading/Per").text = "70%";
                // The 70% label shows while the manager finishes loading characters, including the
                // creation started in SetInfo.
                yield return StartCoroutine(mgrGame.LoadingCharacter());

                yield return new WaitForEndOfFrame();

                Find<UILabel>("Loading/Per").text = "80%";
                yield return new WaitForEndOfFrame();

                Find<UILabel>("Loading/Per").text = "100%";
                yield return new WaitForEndOfFrame();
                // The extra end-of-frame yields let each label change render before the overlay is
                // hidden.
                Find("Loading").SetActive(false);

                // Resets the manager's effects once loading is done, before the ready text plays.
                mgrGame.ResetEffect();
            }
        }

        /// <summary>
        /// Shows or hides the gauge frame and its three point markers on the panel of the current
        /// mode.
        /// </summary>
        private void SetGauageInit(bool bActive)
        {
            var gameObj = Find(gameMode == MiniGameMode.BATTER ? "BatterState" : "PitcherState");
            gameObj.Find("GauageFrame").SetActive(bActive);
            for (int i = 1; i <= 3; i++)
            {
                gameObj.Find(string.Format("GauageFrame/Point_{0}", i)).SetActive(bActive);
            }
        }
        #region Common

        /// <summary>
        /// 게임 시작 텍스트 애니메이션 실행 및 튜토리얼 곡 가이드 표시
        /// </summary>
        /// <returns></returns>
        private IEnumerator ShowGameReady()
        {
            // The guide is shown before the ready text only while the tutorial trigger for that
            // derby is still in the user's tutorial list.
            if (gameMode == MiniGameMode.BATTER)
            {
                if (CommonData.user.tutorialTriggers.Contains(TutorialTrigger.MINI_GAME_HOMERUN_DERBY_INGAME_GUIDE))
                {
                    // Started by name and awaited, so the ready text waits until the guide popup
                    // closes.
                    yield return StartCoroutine("OnClickGuide");
                }
            }
            else
            {
                if (CommonData.user.tutorialTriggers.Contains(TutorialTrigger.MINI_GAME_STRIKE_DERBY_INGAME_GUIDE))
                {
                    yield return StartCoroutine("OnClickGuide");
                }

                // In pitcher mode the first batter's card and batting order are shown before the
                // ready text.
                yield return StartCoroutine(NextBattle());
            }
            
            // Cleared just before the tween plays. TweenEnd_GameReady sets it and hides the text,
            // which ends the wait.
            bGameReadyTween = false;
            Find("TweenTexts/GameReady").SetActive(true);
            Find<UITweener>("TweenTexts/GameReady").PlayForward();

            while (bGameReadyTween == false)
            {
                yield return null;
            }
        }

        /// <summary>
        /// Tween 이벤트가 발생되었는지 체크
        /// </summary>
        /// <returns></returns>
        public IEnumerator ShowGameEnd()
        {
            // Plays the end text and waits for TweenEnd_GameEnd. The wait uses WaitForFixedUpdate
            // steps rather than frame steps.
            bGameEndTween = false;
            Find("TweenTexts/GameEnd").SetActive(true);
            Find<UITweener>("TweenTexts/GameEnd").PlayForward();

            while (bGameEndTween == false)
            {
                yield return new WaitForFixedUpdate();
            }

            // A run without stage data ends here, with no result posted.
            if (stageData != null)
            {
                StartCoroutine(MiniGameEnd());
            }
        }

        public void ShowCutSceneWithText(IngameCutSceneWithText cutSceneWithText)
        {
            // White is only a default. Both modes replace it with one of two colors.
            Color32 color = new Color32(255, 255, 255, 255);
            // The mapping flips between modes: an offense-positive text gets the first color in
            // BATTER mode and the second in PITCHER mode. Each color therefore follows whether the
            // result favors the mode's own side.
            if (gameMode == MiniGameMode.BATTER)
            {
                if (cutSceneWithText.IsPositiveToOffense)
                {
                    color = new Color32(255, 64, 64, 255);
                }
                else
                {
                    color = new Color32(0, 128, 255, 255);
                }
            }
            else
            {
                if (cutSceneWithText.IsPositiveToOffense)
                {
                    color = new Color32(0, 128, 255, 255);
                }
                else
                {
                    color = new Color32(255, 64, 64, 255);
                }
            }

            Find<UILabel>("CutSceneText/Label").text = cutSceneWithText.Text;
            Find<UILabel>("CutSceneText/Label").color = color;

            // Restarts every tween on the cut-scene text from the beginning.
            SetTweenCutSceneText(true);
        }

        /// <summary>
        /// Fost Effect Show
        /// </summary>
        /// <param name="param"></param>
        public void ShowCutSceneFostEffect(AnimationEvent param)
        {
            // Lazy lookup, shared with HideCutSceneFostEffect.
            if( fostEffect == null )
            {
                fostEffect = Find<UITexture>("CutSceneFostEffect");
            }

            // Called from an animation event. The event's string parameter names the texture in
            // the "game" bundle, and an empty parameter leaves the effect untouched.
            if (fostEffect != null && param.stringParameter != string.Empty)
            {
                fostEffect.LoadAsyncFrom("game", param.stringParameter);
                fostEffect.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Fost Effect Hide
        /// </summary>
        public void HideCutSceneFostEffect()
        {
            if (fostEffect == null)
            {
                fostEffect = Find<UITexture>("CutSceneFostEffect");
            }

            // Deactivates only when the object is active in the hierarchy; otherwise the call does
            // nothing.
            if (fostEffect != null && fostEffect.gameObject.activeInHierarchy)
            {
                fostEffect.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// With play true every tweener restarts from its beginning and plays forward. With play
        /// false each plays in reverse from where it is, which winds the text back out.
        /// </summary>
        private void SetTweenResultState(bool play)
        {
            var tweeners = Find("TweenTexts/ResultState").GetComponents<UITweener>();
            foreach (var tween in tweeners)
            {
                if (play)
                {
                    tween.ResetToBeginning();
                }
                tween.Play(play);
            }
        }

        /// <summary>
        /// Same pattern as SetTweenResultState, applied to the cut-scene text.
        /// </summary>
        private void SetTweenCutSceneText(bool play)
        {
            var tweeners = Find("CutSceneText").GetComponents<UITweener>();
            foreach (var tween in tweeners)
            {
                if (play)
                {
                    tween.ResetToBeginning();
                }
                tween.Play(play);
            }
        }

		protected virtual void OnPressSelectZone(PitchLocation location)
		{

		}

        /// <summary>
        /// Picks the result post for the current mode. Only ShowGameEnd calls it, and only when
        /// stage data exists.
        /// </summary>
        private IEnumerator MiniGameEnd()
        {
            if (gameMode == MiniGameMode.BATTER)
            {
                yield return StartCoroutine(PostMiniGameBatterEnd());
            }
            else
            {
                yield return StartCoroutine(PostMiniGamePitcherEnd());
            }
        }

        /// <summary>
        /// Picks a random localized tip for the loading screen.
        /// </summary>
        protected void SetTip()
        {
            int index = 0;
            string key = string.Empty;
            switch (gameMode)
            {
                case MiniGameMode.BATTER:
                    // Integer Random.Range excludes 8, so batter tips run from "tip_homerun_01" to
                    // "tip_homerun_07".
                    index = UnityEngine.Random.Range(1, 8);
                    key = "tip_homerun_" + index.ToString("D2");
                    break;
                case MiniGameMode.PITCHER:
                    // Pitcher tips run from "tip_strike_01" to "tip_strike_05".
                    index = UnityEngine.Random.Range(1, 6);
                    key = "tip_strike_" + index.ToString("D2");
                    break;
            }

            Find<UILabel>("Loading/Tip").text = "Tips.\n\n" + Localization.Get(key);
        }

        /// <summary>
        /// Lays out up to two result images side by side, centred on the root. Widths come from
        /// imageTextInfos, and slots without a file are hidden.
        /// </summary>
        private void RepositionTexts(string root, List<string> files)
        {
            int totalSize = 0;
            // The first pass sums the known widths; files with no table entry add nothing to the
            // total.
            for (int i=0;i<2;++i)
            {
                if (i < files.Count)
                {
                    var info = imageTextInfos.Find(p => p.name == files[i]);
                    if (info != null)
                    {
                        totalSize += info.width;
                    }
                }
            }

            // Example: widths 100 and 60 give a total of 160, so posX starts at -80. The first
            // image is centred at -80+50=-30 and posX moves to 20; the second is centred at
            // 20+30=50. Integer division drops half-pixels on odd widths.
            int posX = -totalSize / 2;
            for (int i = 0; i < 2; ++i)
            {
                if (i < files.Count)
                {
                    // Each slot named State_0 or State_1 is activated before its texture is loaded
                    // asynchronously.
                    var image = Find<UITexture>("{0}/State_{1}", root, i);
                    Find("{0}/State_{1}", root, i).SetActive(true);

                    image.LoadAsyncFrom("game", files[i]);

                    var info = imageTextInfos.Find(p => p.name == files[i]);
                    // An image with no table entry is still shown, but it keeps its current size
                    // and position and does not advance posX.
                    if (info != null)
                    {
                        NGUIUtils.Size(image, info.width, info.height);
                        image.transform.localPosition = new Vector3(posX + info.width / 2, 0, 0);
                        posX += info.width;
                    }
                }
                else
                {
                    // Unused slots are hidden so a previous result's second image does not linger.
                    Find("{0}/State_{1}", root, i).SetActive(false);
                }
            }
        }

        /// <summary>
        /// True only while no popup is open in the UI manager.
        /// </summary>
        public bool IsPossiblePicking()
        {
            return (HRBallUIManager.Instance.CurrentPopups.Count <= 0);
        }

        /// <summary>
        /// guid 진행 후처리 from 타석
        /// </summary>
        /// <returns></returns>
        private IEnumerator PostMiniGameBatterGuideEnd()
        {
            // Tells the server that the homerun derby guide was seen. The response is not
            // inspected, and the request is disposed when the using block ends.
            var req = HttpApi.Call("HomerunDerbyTutorialEnd");
            using (req)
            {
                // Loading is raised only for the duration of the send.
                Loading = true;
                yield return StartCoroutine(req.Send());
                Loading = false;
            }
        }

        /// <summary>
        /// guid 진행 후처리 from 투수
        /// </summary>
        /// <returns></returns>
        private IEnumerator PostMiniGamePitcherGuideEnd()
        {
            var req = HttpApi.Call("StrikeDerbyTutorialEnd");
            using (req)
            {
                Loading = true;
                yield return StartCoroutine(req.Send());
                Loading = false;
            }
        }

        private IEnumerator OnClickBack()
        {
            // Pauses game time while the confirm popup is open. The yield-null loop below still
            // advances, because yielding null is not scaled by timeScale.
            Time.timeScale = 0;

            var popup = HRBallUIManager.Instance.MessagePopup.Open(Localization.Get("mini_stage_text09"));
            // Polls every frame until the popup reports it is closed.
            while (popup.IsClosed == false)
            {
                yield return null;
            }

            // Time resumes whatever the answer, so a cancel returns straight to play.
            Time.timeScale = 1;

            // With stage data the lobby is reopened on the mini-game lobby view with the same
            // modes, mode and player. Without it, only the Lobby level loads.
            if (stageData != null)
            {
                if (popup.Result == PopupResults.OK)
                {
                    // The looping crowd sound is stopped and its object disabled before the level
                    // changes.
                    Find<CustomLoopSound>("LoopSound").StopLoopSound();
                    Find("LoopSound").SetActive(false);

                    var param = new MiniGameLobbyParam();
                    param.modes = stageData.modes;
                    param.selectMode = stageData.mode;
                    param.selectedPlayer = stageData.myPlayer;
                    param.bIntoLobby = true;
                    UIManager.Instance.LoadLevel("Lobby", "MiniGameLobbyView", param);
                }
            }
            else
            {
                if (popup.Result == PopupResults.OK)
                {
                    Find<CustomLoopSound>("LoopSound").StopLoopSound();
                    Find("LoopSound").SetActive(false);
                    UIManager.Instance.LoadLevel("Lobby");
                }
            }
        }

        private IEnumerator OnClickGuide()
        {
            // Pauses time like OnClickBack while the guide popup is open.
            Time.timeScale = 0;
            PopupState popup = null;
            if (gameMode == MiniGameMode.BATTER)
            {
                // The two modes open the same guide popup with different keys.
                popup = UIManager.Instance.Popup<HRBall.Popup.GuidePopup>().Open("HRDerby");
            }
            else
            {
                popup = UIManager.Instance.Popup<HRBall.Popup.GuidePopup>().Open("SODerby");
            }

            while (popup.IsClosed == false)
            {
                yield return null;
            }

            // After the guide closes, the tutorial-end call is started without being awaited, and
            // only while that derby's trigger is still listed.
            if (gameMode == MiniGameMode.BATTER)
            {
                if (CommonData.user.tutorialTriggers.Contains(TutorialTrigger.MINI_GAME_HOMERUN_DERBY_INGAME_GUIDE))
                {
                    StartCoroutine(PostMiniGameBatterGuideEnd());
                }
            }
            else
            {
                if (CommonData.user.tutorialTriggers.Contains(TutorialTrigger.MINI_GAME_STRIKE_DERBY_INGAME_GUIDE))
                {
                    StartCoroutine(PostMiniGamePitcherGuideEnd());
                }
            }

            // Time resumes as soon as the popup closes, without waiting for the tutorial call.
            Time.timeScale = 1;
        }

        /// <summary>
        /// Finished callback for the ready text. It releases ShowGameReady's wait and hides the
        /// text.
        /// </summary>
        private void TweenEnd_GameReady()
        {
            bGameReadyTween = true;
            Find("TweenTexts/GameReady").SetActive(false);
        }

        private void TweenEnd_GameEnd()
        {
            bGameEndTween = true;
        }

        public void TweenScorePannel(UITweener tweener)
        {
            bTweenScorePannel = false;
        }

        /// <summary>
        /// The device back key goes through the same confirm flow as the back button.
        /// </summary>
        internal override void OnEscapePressed()
        {
            StartCoroutine(OnClickBack());
        }
        #endregion
        #region Batter

        /// <summary>
        /// Only set in BATTER mode, by SetInfo_B.
        /// </summary>
        public Hitcircle_N HitCircle
        {
            get
            {
                return hitCircle;
            }
        }

        /// <summary>
        /// Registers the batter tween callbacks that ShowCombo, ShowAddScore_B, ShowFlightDistance
        /// and ShowBonusBallStage wait on, then fills the scoreboard item icons.
        /// </summary>
        private void OnFirstShow_B()
        {
            var root = Find("BatterState");

            root.Find<UITweener>("BatterHandTypePositions/Combo").SetOnFinished(TweenEnd_Combo);
            root.Find<UITweener>("BatterHandTypePositions/AddScore").SetOnFinished(TweenEnd_AddScore);
            root.Find<UITweener>("BatterHandTypePositions/FlightDistance").SetOnFinished(TweenEnd_Distance);
            Find<UITweener>("TweenTexts/BonusBall").SetOnFinished(TweenEnd_BonusBall);

            if (stageData != null)
            {
                // Item icons go into slots Item_1, Item_2 and so on, in the order of
                // stageData.useItems.
                int i = 1;
                foreach (var ingameitem in stageData.useItems)
                {
                    var item = ingameitem;

                    Find<UITexture>("ScoreBoard/Items/Item_{0}/Icon", i).mainTexture = ResourceLoader.Instance.LoadFrom<Texture>("item", item.resourceInfo.imageSmallFileName);
                    i++;
                }
            }
        }

        /// <summary>
        /// Positions the batter UI over the strike zone and hooks the touch button to batting.
        /// </summary>
        protected void SetInfo_B()
        {
            var handtypes = Find("BatterState/BatterHandTypePositions");

            hitCircle = GameObject.FindObjectOfType<Hitcircle_N>();
            // The centre of zone S4 is projected through the main camera to viewport coordinates,
            // then back out through the UI camera. This puts the hand positions and the hit circle
            // over the same screen spot as the 3D zone.
            Vector3 pos = Camera.main.WorldToViewportPoint(PitchLocation.S4.Center());

            handtypes.transform.position = UICamera.mainCamera.ViewportToWorldPoint(pos);
            hitCircle.transform.position = UICamera.mainCamera.ViewportToWorldPoint(pos);
            // The circle's position tween is aimed at the spot just computed, so playing it
            // forward ends over the zone.
            hitCircle.GetComponent<TweenPosition>().to = hitCircle.transform.localPosition;

            // Every press on the touch button calls mgrGame.CheckBatting through OnPressHitting.
            EventDelegate.Add(Find<UIEventTrigger>("BatterState/TouchBtn").onPress, OnPressHitting);
        }
         
        /// <summary>
        /// The touch button is shown and hidden together with the circle, so presses count only
        /// while the circle is visible.
        /// </summary>
        public void ShowCircle(bool show)
        {
            hitCircle.ShowCircle(show);
            Find("BatterState/TouchBtn").SetActive(show);
        }

        public void ShowHomerunEffect(bool show)
        {
            // When showing, the effect is first set off, so every true call follows an off state.
            if( show )
            {
                Find<EffectManager>("BatterState/HomerunEffect").Set(false);
            }

            Find<EffectManager>("BatterState/HomerunEffect").Set(show);
        }

        /// <summary>
        /// Asks the hit circle for its decision; needs SetInfo_B to have run first.
        /// </summary>
        public MiniGameDecision CheckHittingZone()
        {
            return hitCircle.CheckHittingZone();
        }

        public void SetGameInfo_B(MiniGamePlayInfo info, int addScore, float flightDistance, bool bBonusGame)
        {
            // Remaining normal balls and bonus balls are shown as "x" plus the count.
            Find<UILabel>("BatterState/DefaultBall/Label").text = "x" + info.remainCount;
            Find<UILabel>("BatterState/BonusBall/Label").text = "x" + info.bonusBallCount;

            // The scoreboard highlight is turned off first and set again below, depending on the
            // score or distance.
            Find<EffectManager>("ScoreBoard/BG").Set(false);

            // During a bonus game the bonus combo drives the combo display instead of the normal
            // one.
            SetCombo_B(bBonusGame ? info.curBonusCombo : info.curCombo, addScore, flightDistance);

            if (stageData != null)
            {
                // Normal stages show the score with thousands separators and highlight when points
                // were added. Bonus stages show the bonus success count and highlight when the
                // ball flew 120 or more.
                if( stageData.stage.difficulty != MiniGameDifficultyEnum.BONUS)
                {
                    Find<UILabel>("ScoreBoard/Score").text = info.score.ToString("N0");
                    Find<EffectManager>("ScoreBoard/BG").Set(addScore > 0);
                }
                else
                {
                    Find<UILabel>("ScoreBoard/Score").text = info.bonusDiffSuccessCount.ToString();
                    Find<EffectManager>("ScoreBoard/BG").Set(flightDistance >= 120);
                }
            }
            else
            {
                // A run without stage data uses testDifficulty. Its bonus branch shows
                // pHomeRunCount instead of the bonus success count, and its score has no
                // separators.
                if (testDifficulty != MiniGameDifficultyEnum.BONUS)
                {
                    Find<UILabel>("ScoreBoard/Score").text = info.score.ToString();
                    Find<EffectManager>("ScoreBoard/BG").Set(addScore > 0);
                }
                else
                {
                    Find<UILabel>("ScoreBoard/Score").text = info.pHomeRunCount.ToString();
                    Find<EffectManager>("ScoreBoard/BG").Set(flightDistance >= 120);
                }
            }
        }

        /// <summary>
        /// Runs the combo, score and distance animations as a coroutine that no caller waits on.
        /// </summary>
        private void SetCombo_B(int comboCount, int addScore, float flightDistance)
        {
            StartCoroutine(ShowCombo(comboCount, addScore, flightDistance));
        }

        /// <summary>
        /// Shows one swing's feedback in order: combo, then added score, then distance, each
        /// waiting for its tween's finished callback. All of them are rewound at the end.
        /// </summary>
        private IEnumerator ShowCombo(int comboCount, int addScore, float flightDistance)
        {
            var gameObj = Find("BatterState/BatterHandTypePositions");
            
            // Combo
            gameObj.Find<UILabel>("Combo/Count").text = comboCount.ToString();

            var tweeners = gameObj.Find("Combo").GetComponentsInChildren<UITweener>();

            // The combo tween plays only from a combo of 2. A combo of 1 skips straight to score
            // and distance, and a combo of 0 only rewinds.
            if (comboCount > 1)
            {
                foreach (UITweener tween in tweeners)
                {
                    tween.ResetToBeginning();
                    tween.PlayForward();
                }

                bTweenEndCombo = false;
                while (bTweenEndCombo == false)
                {
                    yield return null;
                }
            }

            // Score and distance are shown for any combo above 0, one after the other, because
            // each is awaited.
            if (comboCount > 0)
            {
                // Add Score
                yield return StartCoroutine(ShowAddScore_B(addScore));

                // disstance
                yield return StartCoroutine(ShowFlightDistance(flightDistance));
            }

            // Rewinding every tween returns the combo, score and distance texts to their start
            // state for the next swing.
            foreach (var tween in tweeners)
            {
                tween.ResetToBeginning();
            }
            gameObj.Find<UITweener>("AddScore").ResetToBeginning();
            gameObj.Find<UITweener>("FlightDistance").ResetToBeginning();
        }

        /// <summary>
        /// Sets the "+points" label, plays its tween and waits until TweenEnd_AddScore fires.
        /// </summary>
        private IEnumerator ShowAddScore_B(int addScore)
        {
            var gameObj = Find("BatterState/BatterHandTypePositions");

            gameObj.Find<UILabel>("AddScore").text = "+" + addScore;

            gameObj.Find<UITweener>("AddScore").PlayForward();

            bTweenEndAddScore = false;
            while (bTweenEndAddScore == false)
            {
                yield return null;
            }
        }

        private IEnumerator ShowFlightDistance(float flightDistance)
        {
            var gameObj = Find("BatterState/BatterHandTypePositions");

            // The distance is rounded to the nearest integer, so 123.6 shows as "124m".
            gameObj.Find<UILabel>("FlightDistance").text = Mathf.RoundToInt(flightDistance) + "m";

            gameObj.Find<UITweener>("FlightDistance").PlayForward();

            bTweenEndDistance = false;
            while (bTweenEndDistance == false)
            {
                yield return null;
            }
            // Holds for 0.7 s after the tween ends before ShowCombo rewinds the texts.
            yield return new WaitForSeconds(0.7f);
        }

        /// <summary>
        /// Tweens the fever slider over 0.2 s from its current value to cur/total. Total must be
        /// non-zero for a meaningful fraction.
        /// </summary>
        public void SetFeverGauge(float cur, float total)
        {
            var gauagedSlider = Find<UISlider>("BatterState/FeverGauage");

            float start = gauagedSlider.value;
            // Example: cur 30 and total 120 give 0.25.
            float curVal = cur / total;
            TweenSlider.Begin(Find("BatterState/FeverGauage"), 0.2f, start, curVal);
        }

        /// <summary>
        /// Five ball slots. Slots below count show their sprite with the burst effect off. A slot
        /// that was visible and is now beyond count hides its sprite and plays the burst.
        /// </summary>
        public void SetFeverBallCount(int count)
        {
            var root = Find("BatterState/FeverBallCounts");
            // Example: dropping from 4 to 3 leaves slots 0 to 2 lit and plays one burst at slot 3.
            // Slot 4 was already hidden, so it stays quiet.
            for (int i = 0; i < 5; i++)
            {
                if (i < count)
                {
                    root.Find("Ball_{0}/Sprite", i).SetActive(true);
                    root.Find<EffectManager>("Ball_{0}/bombEffect", i).Set(false);
                }
                else if (root.Find("Ball_{0}/Sprite", i).activeInHierarchy)
                {
                    root.Find("Ball_{0}/Sprite", i).SetActive(false);
                    root.Find<EffectManager>("Ball_{0}/bombEffect", i).Set(true);
                }
            }
        }

        /// <summary>
        /// Switches the fever ball counter, the screen effect and the gauge effect together.
        /// </summary>
        public void ShowFeverMode(bool show)
        {
            Find("BatterState/FeverBallCounts").SetActive(show);
            Find<EffectManager>("BatterState/FeverFostEffect").Set(show);
            Find<EffectManager>("BatterState/FeverGauage").Set(show);
        }

        /// <summary>
        /// A homerun shows the homerun image; any other result shows the localized message in the
        /// result-state text. Exactly one of the two is active afterwards.
        /// </summary>
        public void ShowBattedResultMsg(string msg, bool isHomerun)
        {
            Find("HomerunImage").SetActive(isHomerun);
            Find("TweenTexts/ResultState").SetActive(isHomerun == false);

            if (isHomerun)
            {
                Find<UITweener>("HomerunImage").ResetToBeginning();
                Find<UITweener>("HomerunImage").PlayForward();
            }
            else
            {
                Find<UILabel>("TweenTexts/ResultState/Label").text = Localization.Get(msg);

                Find<TweenScale>("TweenTexts/ResultState").ResetToBeginning();
                Find<TweenScale>("TweenTexts/ResultState").PlayForward();
            }
        }

        /// <summary>
        /// Waits 2 s, then plays the bonus-ball banner and waits for TweenEnd_BonusBall.
        /// </summary>
        public IEnumerator ShowBonusBallStage()
        {
            yield return new WaitForSeconds(2.0f);
            bTweenEndBonusBall = false;
            Find("TweenTexts/BonusBall").SetActive(true);
            Find<UITweener>("TweenTexts/BonusBall").PlayForward();

            while (bTweenEndBonusBall == false)
            {
                yield return null;
            }
        }

        /// <summary>
        /// Lights each of the three spray zones from the dictionary, which must hold all three keys
        /// or the indexer throws. When all three are lit, they hold for 0.8 s and then reset to
        /// off.
        /// </summary>
        public IEnumerator SetSprayHomerunState(Dictionary<SprayHRType, bool> sprayHomrunState)
        {
            var go = Find("BatterState/SprayHomeRunZones");

            go.Find("{0}/On", SprayHRType.LH.ToString()).SetActive(sprayHomrunState[SprayHRType.LH]);
            go.Find("{0}/On", SprayHRType.CH.ToString()).SetActive(sprayHomrunState[SprayHRType.CH]);
            go.Find("{0}/On", SprayHRType.RH.ToString()).SetActive(sprayHomrunState[SprayHRType.RH]);

            if (sprayHomrunState[SprayHRType.LH] && sprayHomrunState[SprayHRType.CH] && sprayHomrunState[SprayHRType.RH])
            {
                yield return new WaitForSeconds(0.8f);

                go.Find("{0}/On", SprayHRType.LH.ToString()).SetActive(false);
                go.Find("{0}/On", SprayHRType.CH.ToString()).SetActive(false);
                go.Find("{0}/On", SprayHRType.RH.ToString()).SetActive(false);
            }
        }

        /// <summary>
        /// Plays the default-ball counter tween forward to show it or in reverse to hide it.
        /// </summary>
        public void ShowDefualtBallCount(bool show)
        {
            Find<UITweener>("BatterState/DefaultBall").Play(show);
        }

        /// <summary>
        /// Shows or hides the bonus-ball counter. When shown with rewind true, it hides itself
        /// again after 2 s; rewind false leaves it up.
        /// </summary>
        public IEnumerator ShowBonusBallCount(bool show, bool rewind = true)
        {
            Find<UITweener>("BatterState/BonusBall").Play(show);
            if (show)
            {
                if (rewind)
                {
                    yield return new WaitForSeconds(2.0f);
                    Find<UITweener>("BatterState/BonusBall").Play(false);
                }
            }
        }

        /// <summary>
        /// Forwards the golden-ball state to the hit circle; ResetHitcircleState clears it.
        /// </summary>
        public void SetHitcircleState(bool bGoldenBall)
        {
            hitCircle.SetCircleState(bGoldenBall);
        }

        public void ResetHitcircleState()
        {
            hitCircle.ResetState();
        }

        /// <summary>
        /// 게임종료 후처리 from 타석
        /// </summary>
        /// <returns></returns>
        private IEnumerator PostMiniGameBatterEnd()
        {
            // The result param covers one stage: every swing, the start time of the start reply, and the
            // unlocks of the start reply (the play response) copied into it.
            var param = new HomerunDerbyResultParam();
            param.modes = stageData.modes;
            param.selectMode = stageData.mode;
            param.stageInfo = stageData.stage as HomerunDerbyGameStage;
            param.myPlayer = stageData.myPlayer;
            param.stageCount = 1;

            if (stageData.respone != null)
            {
                param.unlockInfos = (stageData.respone as MiniGameStartRespone_B).unlockInfos;
                param.gameStartDtm = stageData.respone.gameStartDtm;
            }

            // Without a manager the result stays NONE, so isClear is false and the reply's success
            // flag is false as well.
            var gameResult = GameResult.NONE;
            if (mgrGame != null)
            {
                gameResult = mgrGame.GetGameResult();
                // GetGameResult(false) supplies the stage score entry, while the no-argument call
                // gives the verdict used for isClear and the reply.
                param.stageScores.Add(mgrGame.GetGameResult(false));
                param.curGameResult = mgrGame.HomerunDerbyGameResult;
                param.homerunDerbyHitParams = mgrGame.BatterResultParam;
            }
            // This single-stage post always marks the run as finished.
            param.isFinish = true;
            param.isClear = (gameResult == GameResult.SUCCESS);

            yield return StartCoroutine(PostMiniGameResult(new HomerunDerbyResultRequest { Body = param }, gameResult));
        }

        /// <summary>
        /// Sends a derby result. If the request fails, the code is shown and the screen stays as it is. On
        /// success the local verdict is written onto the reply, its unlocks into the shared client data, and
        /// the first unlocked player and the first unlocked item each get a popup which, when closed, shows the
        /// reply in MiniGameResultPopup (whose confirm goes back to the mini-game lobby); with no popup the
        /// result shows at once.
        /// </summary>
        private IEnumerator PostMiniGameResult(HttpApiRequest<MiniGameResultRespone> req, GameResult gameResult)
        {
            // The request is disposed when the block exits, including through the yield break on
            // error.
            using (req)
            {
                Loading = true;
                yield return StartCoroutine(req.Send());
                Loading = false;

                // On failure a popup shows the error code and no result popup follows, so leaving
                // the screen is up to the player.
                if (!req.ResultState.IsOK())
                {
                    var error = HttpApiUtils.GetErrorResult(req);
                    // Falls back to the HTTP status code when no error body could be parsed.
                    string errorCode = error != null ? error.code.ToString() : req.StatusCode.ToString();
                    Debug.LogError("[MiniGame] Error. No Result. code : " + errorCode);
                    HRBallUIManager.Instance.MessagePopup.Open(string.Format("ErrorCode. [mini01-{0}]", errorCode));
                    yield break;
                }

                // 성공시
                var result = req.Response;
                // The server reply's success flag is overwritten with the local verdict before any
                // popup reads it.
                result.success = (gameResult == GameResult.SUCCESS);
                // The manager's game info is captured once here, so every result popup below
                // receives the same object.
                var info = mgrGame != null ? mgrGame.InfoGame : null;

                if (result.unlockInfos != null)
                {
                    // Unlocks are written into the shared client data before the popups look the
                    // player and the item up.
                    result.unlockInfos.UpdateCommonData();
                    bool bProcessPopUp = false;

                    if (result.unlockInfos.unlockPlayers.Count > 0)
                    {
                        // Only the first unlocked player gets a popup; any further entries get
                        // none here.
                        var unlock = result.unlockInfos.unlockPlayers[0];
                        var player = CommonData.FindPlayer(unlock.unlockPlayerID);
                        if (player != null)
                        {
                            UIManager.Instance.Popup<HRBall.Popup.MiniGameUnlockPopup>().Open(player.PlayerOrigin, () => {
                                UIManager.Instance.Popup<HRBall.Popup.MiniGameResultPopup>().Open(stageData, result, info);
                            });
                            bProcessPopUp = true;
                        }
                    }

                    if (result.unlockInfos.unlockItems.Count > 0)
                    {
                        var unlock = result.unlockInfos.unlockItems[0];
                        var item = CommonData.item.FindItem(unlock.unlockItemID);
                        if (item != null)
                        {
                            UIManager.Instance.Popup<HRBall.Popup.MiniGameUnlockPopup>().Open(item, () => {
                                UIManager.Instance.Popup<HRBall.Popup.MiniGameResultPopup>().Open(stageData, result, info);
                            });
                            bProcessPopUp = true;
                        }
                    }

                    // With no popup shown, including when the unlocked IDs are not found locally, the
                    // result shows directly.
                    if (!bProcessPopUp)
                    {
                        UIManager.Instance.Popup<HRBall.Popup.MiniGameResultPopup>().Open(stageData, result, info);
                    }
                }
                else
                {
                    UIManager.Instance.Popup<HRBall.Popup.MiniGameResultPopup>().Open(stageData, result, info);
                }
            }
        }

        /// <summary>
        /// The touch button's press handler; the manager decides the swing.
        /// </summary>
        private void OnPressHitting()
        {
            mgrGame.CheckBatting();
        }

        private void TweenEnd_BonusBall()
        {
            bTweenEndBonusBall = true;
        }

        private void TweenEnd_Combo()
        {
            bTweenEndCombo = true;
        }

        private void TweenEnd_AddScore()
        {
            bTweenEndAddScore = true;
        }

        private void TweenEnd_Distance()
        {
            bTweenEndDistance = true;
        }

        #endregion
        #region Pitcher

        /// <summary>
        /// Polled from outside. Each becomes true after the matching player input or tween and is
        /// cleared when that prompt is next shown.
        /// </summary>
        public bool PitchTimingEnd
        {
            get
            {
                return bPitchTimingEnd;
            }
        }

        public bool SelectBallEnd
        {
            get
            {
                return bSelectBallEnd;
            }
        }

        public bool ShowBallSpeedEnd
        {
            get
            {
                return bShowBallSpeedEnd;
            }
        }

        public bool SelectedBackClick
        {
            get
            {
                return bSelectedBackClick;
            }
        }

        private void OnFirstShow_P()
        {
            var parent = Find("PitcherState");
            // The pitch-zone back button only sets bSelectedBackClick; what happens next is up to
            // the code reading SelectedBackClick.
            EventDelegate.Add(parent.Find<UIButton>("PitchZone/BackBtn").onClick, OnClickSelectedBackBtn);
            // Needed before SetBatterPlayer runs, since that coroutine waits on
            // TweenEnd_BatterPlayer.
            parent.Find<UITweener>("BatterPlayer").SetOnFinished(TweenEnd_BatterPlayer);

            if (stageData != null)
            {
                int i = 1;
                foreach (var ingameitem in stageData.useItems)
                {
                    var item = ingameitem;

                    Find<UITexture>("ScoreBoard/Items/Item_{0}/Icon", i).mainTexture = ResourceLoader.Instance.LoadFrom<Texture>("item", item.resourceInfo.imageSmallFileName);
                    i++;
                }
            }
        }

        /// <summary>
        /// Fills the ball selector from the manager's pitcher and wires ball selection and timing
        /// presses. The serialized controls are optional here and skipped when unassigned.
        /// </summary>
        protected void SetInfo_P()
        {
            if (selectPitchBallControl != null)
            {
                selectPitchBallControl.SetInfo(mgrGame.PitcherOrigin);
                selectPitchBallControl.onClickSelected = OnClickSelectBall;
            }

            if (pitchTimingControl != null)
            {
                EventDelegate.Add(pitchTimingControl.gameObject.Find<UIEventTrigger>("btn_ControlBarTouch").onPress, OnPressPitchTimingBar);
            }

            // The same callback is registered again in ShowBallSpeed before each play.
            Find<UITweener>("PitcherState/BallSpeed").SetOnFinished(TweenEnd_BallSpeed);
        }

        public void SetGameInfo_P(MiniGamePlayInfo info, int addScore = 0)
        {
            string scoreText = string.Empty;
            // The combo and added-score display runs first, independent of the score text.
            SetCombo_P(info.curCombo, addScore);

            if (stageData != null)
            {
                if (stageData.stage.difficulty != MiniGameDifficultyEnum.BONUS)
                {
                    scoreText = info.score.ToString("N0");
                }
                else
                {
                    scoreText = info.bonusDiffSuccessCount.ToString();
                }
            }
            else
            {
                if (testDifficulty != MiniGameDifficultyEnum.BONUS)
                {
                    scoreText = info.score.ToString("N0");
                }
                else
                {
                    scoreText = info.bonusDiffSuccessCount.ToString();
                }
            }

            // Example: a normal stage with a score of 12345 shows "12,345" under a culture that
            // uses comma separators. The highlight lights whenever points were added, in both
            // normal and bonus stages.
            Find<UILabel>("ScoreBoard/Score").text = scoreText;
            Find<EffectManager>("ScoreBoard/BG").Set(addScore > 0);
        }

        /// <summary>
        /// Colors the combo count by streak and pops it.
        /// </summary>
        private void SetCombo_P(int comboCount, int addScore)
        {
            var parent = Find("PitcherState");

            Color32 color = new Color32();
            // Counts below 4 keep the first color, 4 to 6 use the second and 7 or more the third.
            // A combo of 5, for example, gets the second color.
            if (comboCount < 4)
            {
                color = new Color32(255, 255, 255, 255);
            }
            else if (comboCount >= 4 && comboCount < 7)
            {
                color = new Color32(255, 232, 48, 255);
            }
            else
            {
                color = new Color32(255, 64, 64, 255);
            }

            parent.Find<UILabel>("Combo/Count").color = color;
            parent.Find<UILabel>("Combo/Count").text = comboCount.ToString();

            // The pop tween plays only for a running combo; a reset to 0 updates the text
            // silently.
            if (comboCount > 0)
            {
                parent.Find<UITweener>("Combo/Count").ResetToBeginning();
                parent.Find<UITweener>("Combo/Count").PlayForward();
            }

            // Not awaited: the added-score tween runs alongside the rest of the frame logic.
            if (addScore > 0)
            {
                StartCoroutine(ShowAddScore_P(addScore));
            }
        }

        private IEnumerator ShowAddScore_P(int addScore)
        {
            var parent = Find("PitcherState");

            parent.Find<UILabel>("AddScore").text = "+" + addScore.ToString("N0");

            // The label pops in after 0.3 s, holds for 1 s, then the same tween plays in reverse
            // to hide it.
            yield return new WaitForSeconds(0.3f);
            parent.Find<UITweener>("AddScore").PlayForward();

            yield return new WaitForSeconds(1.0f);
            parent.Find<UITweener>("AddScore").PlayReverse();
        }

        /// <summary>
        /// Opening the selector clears both the ball-selected flag and the back-click flag, so
        /// values from the previous pitch do not carry over.
        /// </summary>
        public void ShowSelectBall(bool show)
        {
            if (show)
            {
                bSelectBallEnd = false;
                bSelectedBackClick = false;
            }

            if (selectPitchBallControl != null)
            {
                selectPitchBallControl.gameObject.SetActive(show);
                if (show)
                {
                    // The selector is refreshed from the current ingame state each time it opens.
                    selectPitchBallControl.SetInfo(ingameState);
                }
            }
        }

        public void ShowSelectPitchZone(bool show)
        {
            selectPitchZone.gameObject.SetActive(show);
            if (show)
            {
                // The label names the pitch type already stored in the manager's SelectPitch,
                // which OnClickSelectBall sets.
                selectPitchZone.gameObject.Find<UILabel>("SelectedPitchType/Label").text = mgrGame.SelectPitch.type.ToLocalization();
            }
        }

        /// <summary>
        /// Showing clears bPitchTimingEnd, re-enables the touch button, applies the good and
        /// perfect ranges and starts the bar. Hiding waits 1 s and one frame before deactivating,
        /// so the bar stays visible after the press.
        /// </summary>
        public IEnumerator ShowPitchTimingBar(bool bShow, int goodSize, int perfectSize)
        {
            if (bShow)
            {
                pitchTimingControl.gameObject.Find("btn_ControlBarTouch").SetActive(true);
                bPitchTimingEnd = false;
                pitchTimingControl.gameObject.SetActive(bShow);
                pitchTimingControl.SetRange(goodSize, perfectSize);
                pitchTimingControl.Show = bShow;
            }
            else
            {
                yield return new WaitForSeconds(1.0f);
                yield return new WaitForEndOfFrame();
                pitchTimingControl.gameObject.SetActive(bShow);
                pitchTimingControl.SetRange(goodSize, perfectSize);
            }
        }

        /// <summary>
        /// Only GOOD and PERFECT have images; any other decision shows nothing.
        /// </summary>
        public void ShowPitchDecision(PitchTimeDecision decision)
        {
            string key = string.Empty;
            switch (decision)
            {
                case PitchTimeDecision.GOOD:
                    key = "txt_good";
                    break;
                case PitchTimeDecision.PERFECT:
                    key = "txt_excellent";
                    break;
            }

            // Reached only for GOOD or PERFECT, since key stays empty for every other decision.
            if (key != string.Empty)
            {
                var pitchDecisionObj = Find("PitcherState/PitchDecision");
                NGUIUtils.LoadAsyncFrom(pitchDecisionObj.GetComponent<UITexture>(), "game", key, true);
                pitchDecisionObj.GetComponent<TweenScale>().ResetToBeginning();
                pitchDecisionObj.GetComponent<TweenScale>().Play(true);
            }
        }

        /// <summary>
        /// Shows the pitch type and the rounded speed, for example 141.5 becomes "142km". It
        /// restarts the tween whose end sets bShowBallSpeedEnd.
        /// </summary>
        public void ShowBallSpeed(PitchType type, float speed)
        {
            bShowBallSpeedEnd = false;
            Find<UILabel>("PitcherState/BallSpeed/Type").text = type.ToLocalization();
            Find<UILabel>("PitcherState/BallSpeed/Spped").text = Mathf.RoundToInt(speed) + "km";

            Find<TweenScale>("PitcherState/BallSpeed").SetOnFinished(TweenEnd_BallSpeed);
            Find<TweenScale>("PitcherState/BallSpeed").ResetToBeginning();
            Find<TweenScale>("PitcherState/BallSpeed").Play(true);
        }

        /// <summary>
        /// Clears the timing and selection flags without touching the ball-speed or back-click
        /// flags.
        /// </summary>
        public void ResetValue()
        {
            bPitchTimingEnd = false;
            bSelectBallEnd = false;
        }

        /// <summary>
        /// Places the trail marker over a 3D point using the same main-camera-to-UI-camera
        /// projection as SetInfo_B. A given angle rotates the arrow about Z in degrees; null hides
        /// the arrow.
        /// </summary>
        public void ShowBallTrail(Vector3 pos, float? angle = null)
        {
            if (ballTrailObj == null)
            {
                ballTrailObj = Find("PitcherState/BallTrail");
            }

            if (ballTrailObj != null)
            {
                Vector3 viewPort = Camera.main.WorldToViewportPoint(pos);
                Vector3 worldPos = UICamera.mainCamera.ViewportToWorldPoint(viewPort);
                // z is forced to 0 so the marker sits on the UI plane whatever the viewport depth
                // was.
                worldPos.z = 0;

                ballTrailObj.transform.position = worldPos;
                ballTrailObj.SetActive(true);

                GameObject ballArrowObj = ballTrailObj.Find("Arrow");
                if (angle != null)
                {
                    ballArrowObj.SetActive(true);
                    ballArrowObj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, angle.Value));
                }
                else
                {
                    ballArrowObj.SetActive(false);
                }
            }
        }

        public void HideBallTrail()
        {
            if (ballTrailObj == null)
            {
                ballTrailObj = Find("PitcherState/BallTrail");
            }

            ballTrailObj.SetActive(false);
        }

        /// <summary>
        /// Redraws the nine batting-order slots. A slot with a recorded result gets an icon and no
        /// number; the others show their number, and the current batter's slot is highlighted.
        /// </summary>
        public void SetBattingOrder()
        {
            var batOrderObj = Find("PitcherState/Battingorders");
            string soundKey = string.Empty;

            for (int i = 0; i < 9; i++)
            {
                // Every slot's effect is switched off first; only the current batter's slot
                // without a result turns it back on below.
                batOrderObj.Find<EffectManager>("{0}", i + 1).Set(false);

                if (dicPaResults.ContainsKey(i + 1))
                {
                    // Outs get a strike-out icon when the code is a strike-out and a win icon
                    // otherwise; non-outs get the lose icon.
                    if (dicPaResults[i + 1].IsOut())
                    {
                        batOrderObj.Find<UISprite>("{0}", i + 1).spriteName = dicPaResults[i + 1].IsSO() ? "oneball_strike_out_icon" : "oneball_win_icon";
                        soundKey = "TEST_MINI_MISSION_SUC";
                    }
                    else
                    {
                        batOrderObj.Find<UISprite>("{0}", i + 1).spriteName = "oneball_lose_icon";
                        soundKey = "TEST_MINI_MISSION_FAIL";
                    }

                    batOrderObj.Find<UILabel>("{0}/Label", i + 1).text = string.Empty;

                    // Animation
                    if (ingameState.Batter.BattingOrder == i + 1)
                    {
                        // The pop tween and sound play only for the slot of the current batter
                        // whose result has just been recorded. Older results stay static.
                        batOrderObj.Find<UITweener>("{0}", i + 1).ResetToBeginning();
                        batOrderObj.Find<UITweener>("{0}", i + 1).PlayForward();

                        SoundManager.Instance.PlaySoundByKey(soundKey);
                    }
                }
                else
                {
                    // Slots without a result show their number. The current batter's slot gets the
                    // "on" sprite and effect, the rest the "out" sprite.
                    batOrderObj.Find<EffectManager>("{0}", i + 1).Set(ingameState.Batter.BattingOrder == i + 1 ? true : false);
                    batOrderObj.Find<UISprite>("{0}", i + 1).spriteName = ingameState.Batter.BattingOrder == i + 1 ? "oneball_hitter_on_icon" : "oneball_hitter_out_icon";
                    batOrderObj.Find<UILabel>("{0}/Label", i + 1).text = (i + 1).ToString();
                }
            }
        }

        /// <summary>
        /// Shows the point-multiplier badge for the current batting order and hides it for every
        /// other order.
        /// </summary>
        private void SetBonusPoint()
        {
            var bonusObj = Find("PitcherState/BonusPoint");
            var pointTween = bonusObj.GetComponent<UITweener>();

            // Orders 1, 2 and 9 show the x2 sprite; orders 3, 4 and 5 show the x3 sprite; orders 6
            // to 8 hide the badge.
            switch (ingameState.Batter.BattingOrder)
            {
                case 1:
                case 2:
                case 9:
                    {
                        bonusObj.SetActive(true);
                        bonusObj.Find<UISprite>("Sprite").spriteName = "txt_pointx2";

                        pointTween.ResetToBeginning();
                        pointTween.PlayForward();
                    }
                    break;
                case 3:
                case 4:
                case 5:
                    {
                        bonusObj.SetActive(true);
                        bonusObj.Find<UISprite>("Sprite").spriteName = "txt_pointx3";

                        pointTween.ResetToBeginning();
                        pointTween.PlayForward();
                    }
                    break;
                default:
                    {
                        bonusObj.SetActive(false);
                    }
                    break;
            }
        }

        /// <summary>
        /// Fills the batter card from ingameState.Batter, plays its intro tween and sound, and
        /// waits for TweenEnd_BatterPlayer.
        /// </summary>
        private IEnumerator SetBatterPlayer()
        {
            var go = Find("PitcherState/BatterPlayer");

            TextureStyles.SmallPlayerCard(go.Find<UITexture>("Card"), ingameState.Batter);
            go.Find<UILabel>("Number").text = ingameState.Batter.BattingOrder.ToString();
            go.Find<UILabel>("Name").text = ingameState.Batter.DisplayName;
            go.Find<UILabel>("Position/Label").text = ingameState.Batter.Position.ToLocalizedString(true);

            // Cleared before the tween restarts so the wait below lasts until this play ends.
            bTweenEndBatterPlayer = false;
            go.GetComponent<UITweener>().ResetToBeginning();
            go.GetComponent<UITweener>().PlayForward();
            SoundManager.Instance.PlaySoundByKey("INGAME_INTRO");
            while (bTweenEndBatterPlayer == false)
            {
                yield return null;
            }
        }

        public void ShowNextBattleLoading(bool show)
        {
            Find("PitcherState/BattleLoading").SetActive(show);
        }

        /// <summary>
        /// Prepares the next plate appearance: refreshes the order board, shows the multiplier
        /// badge except in bonus stages, hides the loading panel and waits for the batter card.
        /// </summary>
        public IEnumerator NextBattle()
        {
            SetBattingOrder();
            if (stageData.stage.difficulty != MiniGameDifficultyEnum.BONUS)
            {
                SetBonusPoint();
            }

            ShowNextBattleLoading(false);

            yield return StartCoroutine(SetBatterPlayer());
        }

        /// <summary>
        /// Plays a crowd yell and shows the plate-appearance result, then records it for the
        /// batting-order board.
        /// </summary>
        public void ShowPitchingResult()
        {
            string key = string.Empty;
            string bgTexture = string.Empty;
            // Integer Random.Range excludes 4, so the yell suffix is "01", "02" or "03".
            int rand = Random.Range(1, 4);
            var result = ingameState.CurrentPA.result;

            // A result that does not favor the offense gets the good yell and box 02; one that
            // favors it gets the bad yell and box 01.
            if (result.IsPositiveToOffense == false)
            {
                key = "INGAME_GOOD_YELL_";
                bgTexture = "text_box_02";
            }
            else
            {
                key = "INGAME_BAD_YELL_";
                bgTexture = "text_box_01";
            }

            // A hit-by-pitch swaps only the yell key; the box chosen above is kept.
            if (result.code == PaResultCode.HBP)
            {
                key = "INGAME_STUN_YELL_";
            }

            SoundManager.Instance.PlaySoundByKey(key + rand.ToString("D2"));

            // Homeruns show the homerun image, and every other code shows the result-state text.
            Find("HomerunImage").SetActive(result.code.IsHR());
            Find("TweenTexts/ResultState").SetActive(result.code.IsHR() == false);

            if (result.code.IsHR())
            {
                Find<UITweener>("HomerunImage").ResetToBeginning();
                Find<UITweener>("HomerunImage").PlayForward();
            }
            else
            {
                string desc = string.Empty;
                // A strike-out picks one of two texts depending on whether the batter swung at
                // all.
                if (result.code == PaResultCode.SO)
                {
                    // S_GS
                    // 서든데스에서 스윙을 1회 이상 시도해도 아웃을 당했을 경우
                    // S_F
                    //서든데스에서 스윙을 한번도 하지 않고 삼진 당했을 경우
                    desc = result.batting.swing != Swing.NONE ? Localization.Get("result_normal_strikeout02") : Localization.Get("result_normal_strikeout01");
                }
                else
                {
                    desc = result.GetResultText(true);
                }

                Find<UILabel>("TweenTexts/ResultState/Label").text = desc;
                Find<UISprite>("TweenTexts/ResultState/bg").spriteName = bgTexture;

                Find<TweenScale>("TweenTexts/ResultState").ResetToBeginning();
                Find<TweenScale>("TweenTexts/ResultState").PlayForward();
            }

            // Keyed by the current batting order. Dictionary.Add throws if that order already has
            // a result, so each order can be recorded only once per game.
            dicPaResults.Add(ingameState.Batter.BattingOrder, ingameState.CurrentTacticResult.resultCode);
        }

        /// <summary>
        /// 경기진행 후처리 from 투수
        /// </summary>
        /// <returns></returns>
        private IEnumerator PostMiniGamePitcherEnd()
        {
            // This mirrors PostMiniGameBatterEnd, using strike derby types.
            var param = new StrikeDerbyResultParam();
            param.modes = stageData.modes;
            param.selectMode = stageData.mode;
            param.stageInfo = stageData.stage as StrikeDerbyGameStage;
            param.myPlayer = stageData.myPlayer;
            param.stageCount = 1;

            if (stageData.respone != null)
            {
                // As in the batter post, the unlocks and start time come from the start reply,
                // cast to the pitcher reply type.
                param.unlockInfos = (stageData.respone as MiniGameStartRespone_P).unlockInfos;
                param.gameStartDtm = stageData.respone.gameStartDtm;
            }

            var gameResult = GameResult.NONE;
            if (mgrGame != null)
            {
                gameResult = mgrGame.GetGameResult();
                param.stageScores.Add(mgrGame.GetGameResult(false));
                param.curGameResult = mgrGame.StrikeDerbyGameResult;
                param.strikeDerbyPaResult = mgrGame.PitcherResultParam;
            }
            param.isFinish = true;
            param.isClear = (gameResult == GameResult.SUCCESS);

            yield return StartCoroutine(PostMiniGameResult(new StrikeDerbyResultRequest { Body = param }, gameResult));
        }

        private void TweenEnd_BallSpeed()
        {
            bShowBallSpeedEnd = true;
        }

        private void TweenEnd_BatterPlayer()
        {
            bTweenEndBatterPlayer = true;
        }

        /// <summary>
        /// Ignored unless the manager is currently picking; otherwise it only raises
        /// bSelectedBackClick.
        /// </summary>
        private void OnClickSelectedBackBtn()
        {
            if (mgrGame.Picking == false)
            {
                return;
            }

            bSelectedBackClick = true;
        }

        /// <summary>
        /// Finds the pitcher's ability on the chosen page whose direction, for the pitcher's
        /// throwing hand, matches the tapped direction. It stores that pitch type in the manager's
        /// SelectPitch, then closes the selector.
        /// </summary>
        private void OnClickSelectBall(PitchTypeDirection dir, int page)
        {
            // There must be a match; with none, result is null and reading its type throws.
            var result = ingameState.Pitcher.PlayerOrigin.pitchingAbilities.Find(p => p.page == page && p.type.GetDirection(ingameState.Pitcher.PlayerOrigin.pitchHand) == dir);
            mgrGame.SelectPitch.type = result.type;

            bSelectBallEnd = true;
            selectPitchBallControl.gameObject.SetActive(false);
        }

        /// <summary>
        /// Reads the timing decision, plays the perfect or normal sound and shows the decision
        /// image. It stores the decision for the manager and marks timing as done.
        /// </summary>
        public void OnPressPitchTimingBar()
        {
            var decision = pitchTimingControl.CheckDecision();
            if (decision == PitchTimeDecision.PERFECT)
            {
                SoundManager.Instance.PlaySoundByKey("INGAME_PITCHING_PERFECT");
            }
            else
            {
                SoundManager.Instance.PlaySoundByKey("INGAME_PITCHING_NORMAL");
            }
            
            ShowPitchDecision(decision);
            mgrGame.SelectPitch.decision = decision;
            bPitchTimingEnd = true;
            // The touch button is disabled so further presses are ignored until
            // ShowPitchTimingBar(true) enables it again.
            pitchTimingControl.gameObject.Find("btn_ControlBarTouch").SetActive(false);
        }
        #endregion
        #endregion
    }
}
