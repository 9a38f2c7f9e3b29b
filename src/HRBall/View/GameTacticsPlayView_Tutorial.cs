/*
 * Runs a scripted tutorial game on top of the tactics play view. Show builds a tutorial state with
 * the user's team at home, trailing 2 to 5, and SetInfo loads resources, shows the notice and
 * starts the plate appearance. When batting, SetTutorial_BatterStep_1 shows popups, waits for a
 * click on the dim overlay, then points at the full swing button captured in OnDrawTacticsBtn.
 * When pitching, the overridden ShowSelectBall, ShowSelectPitchZone and ShowPitchTimingBar start
 * the pitcher steps during the SINGLE_LEAGUE_INGAME step. The bDim flags link the overlay click
 * handlers to the coroutines polling them.
 */
using Valvador.UI;
using UnityEngine;
using HRBall.DataModel;
using HRBall.Popup;
using System.Collections.Generic;
using System.Collections;
using Valvador.LitJson;
using Valvador.Http;
using HRBall.Common;

namespace HRBall.View
{
    public class GameTacticsPlayView_Tutorial : GameTacticsPlayView
	{
        /// <summary>
        /// Created in the step 1 coroutines and reused by every later step, so the later steps need
        /// a step 1 to have run first.
        /// </summary>
        TutorialPopup tutorialPopup;
        /// <summary>
        /// Set in OnDrawTacticsBtn for the POWER tactic; batter step 1 needs it to point the popup
        /// at that button.
        /// </summary>
        GameObject fullSwingBtn;
        /// <summary>
        /// Every batter tactics button drawn is added here; SetStarEffectOffenseBtn does nothing
        /// while the list is empty.
        /// </summary>
        List<GameObject> offenseBtns = new List<GameObject>();
        /// <summary>
        /// Both flags are set by the dim overlay click handlers and polled each frame by the step 1
        /// coroutines.
        /// </summary>
        bool bDimBatterClick = false;
        bool bDimPitcherClick = false;

		public override void Show(LeagueGameData leagueGameData)
		{
			// The user always plays the home side in the tutorial.
			myTeam = HomeAway.HOME;

			simpleIngame = SimpleIngame.CreateTutorial();
			ingameState = new IngameState();
			ingameState.Initialize(simpleIngame);
			// Scripted starting score, away 5 and home 2; SetScorePannelBatter tweens the panel
			// toward these line scores.
			ingameState.AwayLineScore.r = 5;
			ingameState.HomeLineScore.r = 2;

			// Holds the user id while the batting part runs; SetTutorial_BatterStep_2 deletes the
			// key.
			PlayerPrefs.SetString("BattingPractice", CommonData.team.userId.ToString());

			ShowLayer();

            // The caster gets the state before the first plate appearance begins.
            IngameCaster.Instance.Init(ingameState, myTeam);
            IngameCaster.Instance.OnBeginPA();

			mgrInGameController = FindObjectOfType<MgrInGameController>();
			// Character creation runs as its own coroutine and is not awaited here.
			StartCoroutine(mgrInGameController.CreateCharacters(IngameType.Tutorial));
			mgrInGameController.SetActive(true);
			
			// The background image is hidden, if one exists, so the 3D scene shows.
			UIBackGround uiBGImage = FindObjectOfType<UIBackGround>();
			if(uiBGImage != null)
				uiBGImage.gameObject.SetActive(false);

			StartCoroutine(SetInfo());
		}

		protected override void OnFirstShow()
		{
			base.OnFirstShow();

			// Registered once on first show so repeated shows do not add duplicate handlers.
			EventDelegate.Add(Find<UIButton>("DimBatter").onClick, OnClickDimBatterBtn);
			EventDelegate.Add(Find<UIButton>("DimPitcher").onClick, OnClickDimPitcherBtn);
		}

		protected override IEnumerator SetInfo()
		{
			// Waits a frame end so the layer shown by Show is in place before its children are
			// touched.
			yield return new WaitForEndOfFrame();

			Find("Loading").SetActive(true);
			ShowLayer();

			if(mgrInGameController == null)
				mgrInGameController = FindObjectOfType<MgrInGameController>();
			StartCoroutine(mgrInGameController.CreateCharacters(IngameType.Tutorial));
			mgrInGameController.SetActive(true);

			imageTextInfos = JsonMapper.ToObject<List<ImageTextInfo>>(TextAssetLoader.Instance.LoadString("TextAsset/ImageTextInfo.txt"));

			SoundManager.Instance.PlayBgm(BgmKey);
			// Random.Range with ints excludes the upper bound, so volume is 1 or 2 and the key
			// ends "_01" or "_02" through the D2 format.
			int volume = Random.Range(1,3);
			Find<CustomLoopSound>("LoopSound").isIngame = true;
			Find<CustomLoopSound>("LoopSound").key = "INGAME_DEFAULT_YELL_" + volume.ToString("D2");
			Find("LoopSound").SetActive(true);

			SetTip();

			Find<UILabel>("Loading/Per").text = "20%";
			SetActiveTouchBtn(false);
			Find("HitDecisionTime").SetActive(false);

			// The view type follows which side bats; with myTeam HOME, the batter view appears
			// only when home is on offense.
			if(ingameState.Offense == myTeam)
				viewType = InGameViewType.Batter;
			else
				viewType = InGameViewType.Pitcher;

			ShowHitCircle(viewType == InGameViewType.Batter);

			Find("BottomInfo/NoneInput").SetActive(false);
			Find("ScorePannel").SetActive(false);

			yield return StartCoroutine(LoadIngameResource());

			yield return new WaitForEndOfFrame();

			SetTopInfo();
			SetBottomInfo();
			// Buttons stay disabled until the notice tween reports its end, so no input lands
			// during the notice.
			SetButtonEnableState(false);

			ShowNotice();
			while (!bTweenEndNotice)
				yield return new WaitForEndOfFrame();
			
			SetButtonEnableState(true);

			// The preview ball is optional and is only filled when present.
			if(previewPitchBall != null)
				previewPitchBall.SetInfo(ingameState.Pitcher.PlayerOrigin);

			MgrGameDoPA();

			// Only the batter view starts its tutorial here; the pitcher steps begin from
			// ShowSelectBall.
			if(viewType == InGameViewType.Batter)
			{
				StartCoroutine(SetTutorial_BatterStep_1());
			}
		}

		protected override void MgrGameDoPA()
		{
			// The batter view uses the single-argument DoPA; the pitcher view passes the game id
			// and the Single league type.
			if(viewType == InGameViewType.Batter)
				StartCoroutine(mgrGame.DoPA(ingameState));
			else
				StartCoroutine(mgrGame.DoPA(leagueGameData.gameId, LeagueType.Single, ingameState));
		}

        IEnumerator SetTutorial_BatterStep_1()
        {
            // The popup fetched here is kept in tutorialPopup for every later batter step.
            tutorialPopup = UIManager.Instance.Popup<TutorialPopup>();
            tutorialPopup.Open();
            tutorialPopup.AddMent("navi_08", "tutorial_scenario_ingameBatter01");
            tutorialPopup.AddMent("navi_03", "tutorial_scenario_ingameBatter02");
			tutorialPopup.AddMent("navi_03", "tutorial_scenario_ingameBatter03");
            tutorialPopup.AddMent("navi_03", "tutorial_scenario_ingameBatter04");
            tutorialPopup.AddMent("navi_03", "tutorial_scenario_ingameBatter04_1");
            tutorialPopup.AddEnd();

            // The dim overlay and star effects stay on until the overlay is clicked.
            SetStarEffectOffenseBtn(true);
            bDimBatterClick = false;

            while(!bDimBatterClick)
            { 
                yield return new WaitForEndOfFrame();
            }

            SetStarEffectOffenseBtn(false);

            tutorialPopup.Open();
            tutorialPopup.AddMent("navi_03", "tutorial_scenario_ingameBatter05");
            tutorialPopup.AddMent("navi_03", "tutorial_scenario_ingameBatter05_1");
            tutorialPopup.AddMent("navi_07", "tutorial_scenario_ingameBatter05_2");
			tutorialPopup.AddMent("navi_03", "tutorial_scenario_ingameBatter05_3");
            tutorialPopup.AddMent("navi_02", "tutorial_scenario_ingameBatter05_4");
            // The last message needs a touch on the full swing button's collider, so fullSwingBtn
            // must have been drawn first.
            tutorialPopup.AddTouch(fullSwingBtn.GetComponent<BoxCollider>());
            tutorialPopup.AddEnd();
        }

        public IEnumerator SetTutorial_BatterStep_2_1()
        {
            tutorialPopup.Open();
            tutorialPopup.AddMent("navi_03", "tutorial_scenario_ingameBatter05_5");
            tutorialPopup.AddEnd();

            // Returns only after the popup has closed, letting a caller chain the next step.
            while(TutorialPopup.IsActive)
                yield return new WaitForEndOfFrame();
        }

        public void SetTutorial_BatterStep_2()
        {
            tutorialPopup.Open();
            tutorialPopup.AddMent("navi_08", "ingame_rightNow");
            tutorialPopup.AddPress(Find<BoxCollider>("TouchBtn"));
            tutorialPopup.AddEnd();

            // Removes the key set in Show, ending the batting practice marker.
            PlayerPrefs.DeleteKey("BattingPractice");
        }

        public IEnumerator SetTutorial_BatterStep_3()
        {
            tutorialPopup.Open();
            tutorialPopup.AddMent("navi_08", "tutorial_scenario_ingameBatter06");
            tutorialPopup.AddMent("navi_03", "tutorial_scenario_ingameBatter07");
			tutorialPopup.AddMent("navi_07", "tutorial_scenario_ingameBatter07_1");
            tutorialPopup.AddMent("navi_03", "tutorial_scenario_ingameBatter07_2");
            tutorialPopup.AddEnd();

			// After the last batter message closes, the lobby is loaded.
			while(TutorialPopup.IsActive)
                yield return new WaitForEndOfFrame();

            UIManager.Instance.LoadLevel("Lobby", "LobbyView");
        }

        IEnumerator SetTutorial_PitcherStep_1()
        {
            // The pitcher part fetches its own popup, so it does not rely on a batter step having
            // run.
            tutorialPopup = UIManager.Instance.Popup<TutorialPopup>();
            tutorialPopup.Open();
            tutorialPopup.AddMent("navi_04", "tutorial_scenario_ingamePitcher01");
            tutorialPopup.AddMent("navi_03", "tutorial_scenario_ingamePitcher02");
			tutorialPopup.AddMent("navi_03", "tutorial_scenario_ingamePitcher02_1");
            tutorialPopup.AddMent("navi_03", "tutorial_scenario_ingamePitcher02_2");
            tutorialPopup.AddEnd();

            SetStarEffectDefenseBtn(true);
            bDimPitcherClick = false;

            // Polled every frame until OnClickDimPitcherBtn sets the flag.
            while(!bDimPitcherClick)
            { 
                yield return new WaitForEndOfFrame();
            }

            SetStarEffectDefenseBtn(false);

            tutorialPopup.Open();
            tutorialPopup.AddMent("navi_05", "tutorial_scenario_ingamePitcher03");
            tutorialPopup.AddMent("navi_02", "tutorial_scenario_ingamePitcher03_1");
			tutorialPopup.AddMent("navi_03", "tutorial_scenario_ingamePitcher03_2");
            tutorialPopup.AddMent("navi_07", "tutorial_scenario_ingamePitcher03_3");
            // The final message needs a touch on the high difficulty pitch button.
            tutorialPopup.AddTouch(selectPitchBallControl.GetHighDiffBtn().GetComponent<BoxCollider>());
            tutorialPopup.AddEnd();

        }

        void SetTutorial_PitcherStep_2()
        {
            tutorialPopup.Open();
            // Asks for a press on the strike zone collider, with no message.
            tutorialPopup.AddPress(Find<BoxCollider>("PitchZone/StrikeZone"));
            tutorialPopup.AddEnd();
         
        }

        void SetTutorial_PitcherStep_3()
        {
            tutorialPopup.Open();
            tutorialPopup.AddMent("navi_08", "ingame_rightNow_1");
            // Asks for a press on the timing bar touch button, which CheckPerfectTiming has just
            // re-enabled.
            tutorialPopup.AddPress(Find<BoxCollider>("PicthTimingControl/btn_ControlBarTouch"));
            tutorialPopup.AddEnd();
        }

		public IEnumerator SetTutorial_PitcherStep_4()
        {
			tutorialPopup.Open();
			tutorialPopup.AddMent("navi_08", "tutorial_scenario_ingamePitcher04");
			tutorialPopup.AddMent("navi_07", "tutorial_scenario_ingamePitcher05");
			tutorialPopup.AddEnd();

			while(TutorialPopup.IsActive)
				yield return new WaitForEndOfFrame();

			// Runs only after the popup closes: resets the game, clears ball marks and stops the
			// crowd loop.
			mgrGame.Reset();
			RemoveAllBallMark();
            Find<CustomLoopSound>("LoopSound").StopLoopSound();
			Find("LoopSound").SetActive(false);
        }

        protected override IEnumerator ShowAddScoreInfo(PaResult paResult)
        {
			// The batter view uses its own score panel; the pitcher view falls back to the base
			// panel.
			if(viewType == InGameViewType.Batter)
				yield return StartCoroutine(ShowAddScoreInfoBatter(paResult));
			else
				yield return StartCoroutine(base.ShowAddScoreInfo(paResult));
        }

		IEnumerator ShowAddScoreInfoBatter(PaResult paResult)
		{
			// Raised before the panel starts; the wait below ends once bTweenScorePannel is false
			// again, and the panel tween reports its finish through TweenScorePannel.
			bTweenScorePannel = true;

			yield return(StartCoroutine(SetScorePannelBatter(paResult)));

			while(bTweenScorePannel)
				yield return new WaitForEndOfFrame();
		}

		IEnumerator SetScorePannelBatter(PaResult paResult = null)
		{
			GameObject parent = Find("ScorePannel");
			parent.SetActive(true);

			// When the home side is on offense the inning label uses the top-of-inning text,
			// otherwise the bottom-of-inning text.
			if(ingameState.Offense == HomeAway.HOME)
				Find<UILabel>(parent, "Inning").text = string.Format(Localization.Get("common_topOfTheInning"), ingameState.Inning);
			else
				Find<UILabel>(parent, "Inning").text = string.Format(Localization.Get("common_bottomOfTheInning"), ingameState.Inning);

			// Labels start from the scores shown so far and are tweened to the line scores further
			// down.
			Find<UILabel>(parent, "AwayScore").text = curAwayScore.ToString();
			Find<UILabel>(parent, "HomeScore").text = curHomeScore.ToString();

			// The away side is named from its preferred team, the home side from the team's own
			// name.
			SpriteStyles.LargeTeamLogo(Find<UISprite>(parent, "AwayTeamLogo"), simpleIngame.awayTeam.preferedTeam.Value);
			SpriteStyles.LargeTeamLogo(Find<UISprite>(parent, "HomeTeamLogo"), simpleIngame.homeTeam.preferedTeam.Value);

			Find<UILabel>(parent, "AwayTeamName").text = simpleIngame.awayTeam.preferedTeam.Value.GetTeamName();
			Find<UILabel>(parent, "HomeTeamName").text = simpleIngame.homeTeam.name;

			parent.Find<TweenPosition>(string.Empty).SetOnFinished(TweenScorePannel);
			parent.Find<TweenPosition>(string.Empty).ResetToBeginning();
			parent.Find<TweenPosition>(string.Empty).Play(true);

			// Waits for the slide-in tween before the numbers start counting.
			while(bTweenScorePannel)
				yield return new WaitForEndOfFrame();

			// Each score counts over 0.5 seconds from the shown value to the line score, for
			// example away 2 to 5, formatted with thousands separators.
			TweenValue.Begin(Find(parent, "AwayScore"), 0.5f, "{0:#,##0}", curAwayScore, ingameState.AwayLineScore.r);
			TweenValue.Begin(Find(parent, "HomeScore"), 0.5f, "{0:#,##0}", curHomeScore, ingameState.HomeLineScore.r);

			TweenValue.Begin(Find("TopInfo/Away/Score"), 0.5f, "{0:#,##0}", curAwayScore, ingameState.AwayLineScore.r);
			TweenValue.Begin(Find("TopInfo/Home/Score"), 0.5f, "{0:#,##0}", curHomeScore, ingameState.HomeLineScore.r);

			SoundManager.Instance.PlaySoundByKey("INGAME_SHOW_SCOREBOARD");

            IngameCaster.Instance.OnScore();

			yield return new WaitForSeconds(0.2f);
			yield return new WaitForEndOfFrame();

			// The effect plays only on a side whose score rose; with curAwayScore 2 and line score
			// 5 the away effect turns on.
			if(curAwayScore < ingameState.AwayLineScore.r)
				Find(parent, "AwayScore/Effect").Find<EffectManager>(string.Empty).Set(true);
			else
				Find(parent, "AwayScore/Effect").Find<EffectManager>(string.Empty).Set(false);

			if(curHomeScore < ingameState.HomeLineScore.r)
				Find(parent, "HomeScore/Effect").Find<EffectManager>(string.Empty).Set(true);
			else
				Find(parent, "HomeScore/Effect").Find<EffectManager>(string.Empty).Set(false);

			// Keeps the panel up for two more seconds before the caller goes on.
			yield return new WaitForSeconds(2f);
		}

        public override void ShowSelectBall(bool show)
        {
            base.ShowSelectBall(show);

            // The pitcher tutorial starts only when the ball list opens during the
            // SINGLE_LEAGUE_INGAME step.
            if(show && CommonData.user.tutorialStep == TutorialStep.SINGLE_LEAGUE_INGAME)
            {
                StartCoroutine(SetTutorial_PitcherStep_1());
            }
        }

        public override void ShowSelectPitchZone(bool show)
        {
            base.ShowSelectPitchZone(show);

            if(show && CommonData.user.tutorialStep == TutorialStep.SINGLE_LEAGUE_INGAME)
            {
                // During the tutorial the picking box is scaled on x and y before the strike zone
                // press step.
                mgrGame.pickingBox.transform.localScale = new Vector3(0.57f, 0.68f, 1);
                SetTutorial_PitcherStep_2();
            }
        }

        public override IEnumerator ShowPitchTimingBar(bool bShow, int goodSize, int perfectSize)
        {
			if (bShow) {
                // The touch button stays hidden until CheckPerfectTiming sees a perfect timing.
                pitchTimingControl.gameObject.Find("btn_ControlBarTouch").SetActive(false);

				bPitchTimingEnd = false;

				pitchTimingControl.gameObject.SetActive(bShow);
				pitchTimingControl.SetRange(goodSize, perfectSize);

				pitchTimingControl.Show = bShow;
			} else {
                // Hiding waits a second and a frame so the last timing result stays visible.
                yield return new WaitForSeconds(1f);
                yield return new WaitForEndOfFrame();
				pitchTimingControl.gameObject.SetActive(bShow);
				pitchTimingControl.SetRange(goodSize, perfectSize);
			}

            // Perfect timing is only watched while showing the bar in the tutorial step.
            if (bShow && CommonData.user.tutorialStep == TutorialStep.SINGLE_LEAGUE_INGAME)
                StartCoroutine(CheckPerfectTiming());
        }

        IEnumerator CheckPerfectTiming()
        {
            // CheckPerfect asks the control to report a perfect timing; the flag is cleared first
            // so an older result does not end the wait.
            pitchTimingControl.CheckPerfect = true;
            pitchTimingControl.PerfectTiming = false;
            while(!pitchTimingControl.PerfectTiming)
                yield return new WaitForEndOfFrame();

            pitchTimingControl.gameObject.Find("btn_ControlBarTouch").SetActive(true);
            SetTutorial_PitcherStep_3();
        }

        void SetStarEffectOffenseBtn(bool bEnable)
        {
            // With no offense buttons drawn yet, the dim overlay is left as it is.
            if(offenseBtns.Count <= 0)
                return;
            Find("DimBatter").SetActive(bEnable);
            foreach(GameObject go in offenseBtns)
            {
                go.Find<EffectManager>("Frame/Star").Set(bEnable);
            }
        }

        void SetStarEffectDefenseBtn(bool bEnable)
        {
            Find("DimPitcher").SetActive(bEnable);
            selectPitchBallControl.ShowStarEffect(bEnable);
        }

        public void TutorialPopupClose()
        {
            if(tutorialPopup != null)
                tutorialPopup.Close();
        }

        protected override void OnDrawTacticsBtn(GameObject go, object value)
        {
            base.OnDrawTacticsBtn(go, value);

            if(viewType == InGameViewType.Batter)
            {
                // In the batter view each button's value is an OffensiveTactics; other views skip
                // the cast.
                OffensiveTactics tatics = (OffensiveTactics)value;
                if(tatics == OffensiveTactics.POWER)
                    fullSwingBtn = go;

                offenseBtns.Add(go);
            }
        }

        void OnClickDimBatterBtn()
        {
            bDimBatterClick = true;
        }

        void OnClickDimPitcherBtn()
        {
            bDimPitcherClick = true;
        }

        /// <summary>
        /// Left empty so the back button does nothing in the tutorial.
        /// </summary>
        protected override void OnClickSelectedBackBtn() 
        {
            
        }
	}
}
