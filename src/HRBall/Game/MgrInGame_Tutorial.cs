/*
 * Runs scripted tutorial plate appearances whose outcomes are fixed in code. The pitcher path
 * (DoPA with game id) runs DoPitching, which presets a swinging strikeout, throws the ball and
 * plays the swing, then shows a result built from that preset. The batter path (DoPA with state
 * only) runs DoPA_B: DoBatting_T waits for a chosen tactic, forces a home run, freezes the ball at
 * the hit point until the player touches, and ShowHomeRunCutScene then plays the batted ball, the
 * runners, the camera follow and the home-run images. Tutorial steps on
 * GameTacticsPlayView_Tutorial are triggered at set points along both paths.
 */
using System.Collections;
using HRBall.View;
using UnityEngine;
using HRBall.DataModel;
using Valvador;

namespace HRBall.Game
{
    public class MgrInGame_Tutorial : MgrInGame
    {
        /// <summary>
        /// Set by DoPitching and read by the pitcher-path DoPA once pitching has finished.
        /// </summary>
        private DefensiveTacticResult defensiveTacticResult;
        /// <summary>
        /// Set by DoBatting_T and read by DoPA_B for the cut scene, pitcher look and result code.
        /// </summary>
        private OffensiveTacticResult offensiveTacticResult;

        public override void Init(InGameViewType viewType, SimpleIngame simpleIngame, IngameState ingameState)
        {
            base.Init(viewType, simpleIngame, ingameState);
            gameView = FindObjectOfType<GameTacticsPlayView_Tutorial>();
        }

        protected override IEnumerator ShowResult(PaResult paResult)
        {
            if (gameView == null)
                gameView = FindObjectOfType<GameTacticsPlayView_Tutorial>();
            yield return StartCoroutine(gameView.ShowInterventionResult(paResult));
            // Cut scenes from the appearance are hidden only after the result has been shown.
            HideCutScene();
            
            if (viewType == InGameViewType.Batter)
            {
                // The batter step is started without waiting, so ShowResult returns while it runs;
                // the pitcher step below is awaited before the PA is updated.
                StartCoroutine((gameView as GameTacticsPlayView_Tutorial).SetTutorial_BatterStep_3());
            }
            else
            {
                yield return StartCoroutine((gameView as GameTacticsPlayView_Tutorial).SetTutorial_PitcherStep_4());
                ingameState.UpdateCurrentPA();
            }
        }

        /// <summary>
        /// Unlike the scenario loop, no tactic response is waited for; the outcome comes from the
        /// home run forced in DoBatting_T.
        /// </summary>
        private IEnumerator DoPA_B(IngameState ingameState)
        {
            offensiveTactics = null;
            pitchTimeDecision = null;
            ballCatched = false;
            pitched = false;
            hitting = false;

            gameView.SetEnableTacticsBtn(true);
            gameView.SetBallCountTactics();
            
            yield return StartCoroutine(DoBatting_T());
            yield return StartCoroutine(ShowHomeRunCutScene(offensiveTacticResult));
            SetPitcherLookState(offensiveTacticResult);
            StartCoroutine(ShowBallSpeed());

            // The result is built locally from the forced code rather than from a judged response.
            paResult = new HRBall.DataModel.PaResult();
            paResult.code = offensiveTacticResult.resultCode;
            ingameState.HomeLineScore.r = 6;
            yield return StartCoroutine(ShowResult(paResult));

        }

        /// <summary>
        /// Pitcher path: one scripted pitch whose result comes from the defaults set in DoPitching.
        /// </summary>
        public override IEnumerator DoPA(long gameId, LeagueType leagueType, IngameState ingameState)
        {
            this.gameId = gameId;
            this.ingameState = ingameState;
            this.leagueType = leagueType;

            defensiveTactics = null;
            pitchTimeDecision = null;
            ballCatched = false;
            pitched = false;
            hitting = false;

            gameView.SetEnableTacticsBtn(true);
            gameView.SetBallCountTactics();
            
            yield return StartCoroutine(DoPitching());
            // Judged with the preset swinging-strike result from DoPitching.
            JugdmentBatting(defensiveTacticResult);
            gameView.ShowStrikeZone(false);
            SetPitcherLookState(defensiveTacticResult);
            StartCoroutine(ShowBallSpeed());

            paResult = new HRBall.DataModel.PaResult();
            paResult.code = defensiveTacticResult.resultCode;
            // A batting record with a NORMAL swing is attached by hand, since no judged result
            // supplies one.
            paResult.batting = new HRBall.DataModel.Batting();
            paResult.batting.swing = Swing.NORMAL;
            yield return StartCoroutine(ShowResult(paResult));
            gameView.GotoGamePlayView();
        }
        
        /// <summary>
        /// Batter path: it delegates to DoPA_B after storing the state.
        /// </summary>
        public override IEnumerator DoPA(IngameState ingameState)
        {
            this.ingameState = ingameState;

            yield return StartCoroutine(DoPA_B(ingameState));
        }
        
        protected override IEnumerator DoPitching()
        {
            // Cleared first so that no result from an earlier pitch survives until SetPitchType
            // replaces it.
            defensiveTacticResult = null;
            
            // 투 타이밍 때부터 해당
            yield return StartCoroutine (ShowSelectBall());
            
            // pitchingData에서 꺼낸 공 정보 게임으로 보내서 공 OffsetY 및 파라메터 격발 처리
            defensiveTacticResult = ingameState.SetPitchType(selectPitchInfo.type);
            
            // 투 타이밍 때부터 해당
            yield return StartCoroutine (ShowSelectPichZone());
            // The pitch location and timing chosen here are read from selectPitchInfo by
            // SetPitchTimeDecision.
            yield return StartCoroutine (ShowPitchTimingBar ());
            
            // 공 던질 위치, 공 시간 결정 및 대기
            defensiveTacticResult = ingameState.SetPitchTimeDecision(selectPitchInfo.touchPos.x, selectPitchInfo.touchPos.y, selectPitchInfo.decision);
				
            // 히트바를 모두 보여준 후에 스윙 체크 주기 위해 default 값을 결정
            // 이후 스윙 체크에서 스윙 여부에 따라 hitdata에서 result 코드 변경
            defensiveTacticResult.pitchResult = PitchResult.SWINGING_S;
            // The strikeout is the fixed default; only a later swing check may change the result
            // code.
            defensiveTacticResult.resultCode = PaResultCode.SO;
				
            // 공 던질 준비
            mgrPitchingBall.SetPitching(ingameState.Pitcher.PlayerOrigin, ingameState.Pitch, selectPitchInfo.decision);
				
            // 대기
            while(!pitcher.IsReadyState())
                yield return null;
				
            // 투구 시작
            pitcher.SetPitching(ingameState.Pitch.pitchType);
            // startChecktime is taken as the pitch animation starts, before the release flag is
            // awaited.
            startChecktime = Time.time;
            catcher.SetReady();

            while(!pitched)
                yield return null;
				
            // 투캐스터 시작 호출
            
            SingletonMonoBehaviour<IngameCaster>.Instance.OnBeginPitch(defensiveTacticResult);
				
            // DoCatch is not awaited, so it runs alongside the takeback and swing; DoSwing later
            // waits for ballCatched.
            StartCoroutine(DoCatch());
				
            // 테이크백 재생 중
            yield return StartCoroutine(DoTakeback());
				
            // The swing is held until hitDelay before the ball reaches z = 0; for example, a ball
            // arriving at 0.6 s with hitDelay 0.1 waits until 0.5 s have elapsed.
            float swingAfter = (mgrPitchingBall.GetTimeAtPositionZ(0) - hitDelay);
            while(mgrPitchingBall.ElapsedTime < swingAfter) yield return null;
			
            // 히팅 어웨이
            if(defensiveTacticResult.pitchResult != PitchResult.SWINGING_S)
                mgrPitchingBall.HitAfter(hitDelay);
			
            // 스윙 체크
            yield return StartCoroutine(DoSwing(defensiveTacticResult));
				
        }
        
        /// <summary>
        /// Sets hitting, waits until it is cleared elsewhere, plays the hit and out animations,
        /// then waits until the ball is caught.
        /// </summary>
        protected IEnumerator DoSwing(DefensiveTacticResult tacticResult, bool perfect = false)
        {
            hitting = true;
            
            // For the AUTO tactic, the swing is held until less than hitDelay of decision time
            // remains.
            if (offensiveTactics != null && offensiveTactics == OffensiveTactics.AUTO)
            {
                // For example, with hitDelay 0.1 the swing starts once less than 0.1 s of decision
                // time remains.
                while(mgrPitchingBall.DecisionTimeRemain >= hitDelay)
                    yield return null;
            }

            batter.SetBatting(ingameState.Pitch.location, perfect);
			
            while (hitting) yield return null;
            // Hit and out animations play back to back, so the scripted swing always ends with the
            // batter out.
            batter.SetHit();
            batter.SetOut();

			
            while(!ballCatched)
                yield return null;
				
        }
        /// <summary>
        /// Runs the scripted batting steps: it waits for a tactic, forces a home run, throws the
        /// ball, pauses it at the hit point and waits for the touch that triggers the swing.
        /// </summary>
        protected IEnumerator DoBatting_T()
        {
            offensiveTacticResult = null;

            gameView.ShowPreviewPitchBall(true);
            // 전술 기다림 
            while (offensiveTactics == null) yield return null;

            // The tutorial step is awaited after the tactic is chosen and before the tactic is
            // applied.
            yield return StartCoroutine((gameView as GameTacticsPlayView_Tutorial).SetTutorial_BatterStep_2_1());

            SetBaseRunnerLeadIdle();

            // 스킬 사용
            offensiveTacticResult = ingameState.SetOffensiveTactic(offensiveTactics.Value);
				
            // The result is forced to a home run whichever tactic was chosen.
            offensiveTacticResult.resultCode = PaResultCode.HR;

            // 버츄얼 투구
            pitcher.SetPitching(ingameState.Pitch.pitchType);
            // 공을 투구 하기전에 결과값을 짐작하고 그에 따른 궤적을 미리 계산합니다.
            // 다시 한번 레이수를 쏴서 예상경로를 계산합니다.
            mgrPitchingBall.SetPitching(ingameState.Pitcher.PlayerOrigin, ingameState.Pitch, PitchTimeDecision.AUTO);
            gameView.ShowStrikeZone(true);
            SetDefenderAinmation(true);

            gameView.ShowPreviewPitchBall(false);

            SetBaseRunnerLeadReady();
            while (!pitched) yield return null;

            // The trail shows the estimated path and break once the ball has been released.
            gameView.ShowBallTrail(mgrPitchingBall.EstimatedPosition, mgrPitchingBall.BreakingAngle);
            SingletonMonoBehaviour<IngameCaster>.Instance.OnBeginPitch(offensiveTacticResult);
            yield return StartCoroutine(DoTakeback_T());
            // Reset before the wait; the touch sets it elsewhere while the ball is held still by
            // DoTakeback_T.
            bTouchBatting = false;
            while (!bTouchBatting)
                yield return null;

            // The hit is always shown as PERFECT.
            gameView.ShowHitDecision(HitTimeDecision.PERFECT);
			
            // 스윙 체크
            yield return StartCoroutine(DoSwing(true));
            gameView.HideBallTrail();
            gameView.AddBallMark(mgrPitchingBall.CurDecisionPos);
            
            // 몸에 맞은 볼이 아닐때만 공 없앰. (스윙볼, 루킹볼등)
            if (!PitchResultUtils.IsHBP(offensiveTacticResult.pitchResult))
            {
                // The ball is removed for every result except a hit-by-pitch.
                mgrPitchingBall.Reset();
            }
        }
        /// <summary>
        /// Plays the takeback, then freezes the ball just before the hit point and opens the
        /// tutorial step that asks for the touch.
        /// </summary>
        protected IEnumerator DoTakeback_T()
        {
            while(!pitched)
                yield return null;
            // The takeback starts once the remaining decision time drops below the batter's
            // takeback animation length.
            while (mgrPitchingBall.DecisionTimeRemain >= batter.takeBackAniTime)
                yield return null;
            batter.SetTakeback();
            
            while (mgrPitchingBall.DecisionTimeRemain > hitDelay)
            {
                yield return null;
            }

            // The ball stays paused here; this method does not resume it.
            mgrPitchingBall.MovePause = true;
            
            (gameView as GameTacticsPlayView_Tutorial).SetTutorial_BatterStep_2();
        }
        
        /// <summary>
        /// Plays the pre-hit cut scenes, launches the home-run batted ball with the runners and
        /// camera, then shows the home-run image, the effect and the post-home-run cut scenes.
        /// </summary>
        protected override IEnumerator ShowHomeRunCutScene(TacticResult tacticResult)
        {
            gameView.ShowStrikeZone(false);
            var extraInfo = new IngameCutSceneExtraInfo
            {
                hitHand = ingameState.Batter.PlayerOrigin.hitHand,
                pitchHand = ingameState.Pitcher.PlayerOrigin.pitchHand,
                pitchLocation = ingameState.Pitch.location,
            };
            var ingameCutScenes = IngameCutScenesUtils.GetCutSceneWithText(tacticResult, extraInfo);
            if (ingameCutScenes.Count > 0)
            {
                yield return StartCoroutine(ShowCutScene(ingameCutScenes));
            }
            HideCutScene();
            
            // Fixed power and contact of 800 drive the batted-ball path, in place of real player
            // abilities.
            var playerAbility = new PlayerAbility
            {
                power = 800,
                contact = 800
            };
            // The pitched ball's hit state is triggered with a 0.04 s delay before the batted ball
            // is set up.
            mgrPitchingBall.HitAfter(0.04f);
            mgrBattedBall.SetBattedBall(mgrPitchingBall.CurDecisionPos, playerAbility, new PlayerAbility(), 0f,
                isBatterRhandPotision);
            ShowBattedBall();
            
            batter.SetHit();
            batter.SetFilpRun();
            // Only runners that are actually on base start running.
            foreach (var runner in runnerObjs)
            {
                if (ingameState.IsRunnerExists(runner.Key))
                {
                    runner.Value.GetComponent<BaseRunner>().SetRun();
                }
            }

            StartCoroutine(cameraControl.FollowLookAt(mgrBattedBall.CurBall.transform, mgrBattedBall.CurBattedBall, true));
            // Reset before the wait; the camera follow sets it elsewhere when it finishes.
            bCamMoveEnd = false;
            while (!bCamMoveEnd)
                yield return null;
            yield return new WaitForSeconds(1);
            
            // The count is the runners on base plus the batter; for example, two runners give 3.
            yield return StartCoroutine(gameView.ShowHomerunImage(true, RunnersUtils.GetRunnerCount(ingameState.CurrentPA.Runners) + 1));
            gameView.ShowHomerunEffect(true);
            yield return new WaitForSeconds(2f);
            // The same lookup, with bHRAfter set, returns the cut scenes that belong after the
            // home run.
            extraInfo.bHRAfter = true;
            ingameCutScenes = IngameCutScenesUtils.GetCutSceneWithText(tacticResult, extraInfo);
            if (ingameCutScenes.Count > 0)
            {
                yield return StartCoroutine(ShowCutScene(ingameCutScenes));
            }
        }
        /// <summary>
        /// Replaces the pitched ball with the batted ball and, unless bCreateEffect is false,
        /// spawns a hit effect at the decision point.
        /// </summary>
        protected void ShowBattedBall(bool bCreateEffect = true)
        {
            mgrPitchingBall.Reset();
			
            // Nothing is shown when no batted-ball path has been computed.
            if(mgrBattedBall.CurBattedBallPath != null)
            {
                mgrBattedBall.ShowBattedBall();

                if(bCreateEffect)
                {
                    // A home-run path uses the home-run effect prefab; every other path uses the
                    // normal hit effect.
                    var hitEffect = mgrBattedBall.CurBattedBallPath.IsHR ? prefab_HitHomerunEffect : prefab_HitEffect;

                    // 파티클은 자동 해제
                    var effect = (GameObject)Instantiate(hitEffect, mgrPitchingBall.CurDecisionPos, Quaternion.identity);
                    effect.AddComponent<AutoDestructEffect>();
                }
            }
				
        }

        /// <summary>
        /// Casts a ray from the touch point; a hit on a box tagged PickingBox closes the tutorial
        /// popup, stores the hit point as the pitch location and ends picking.
        /// </summary>
        protected override void CheckPicking(Vector3 touchPos)
        {
            RaycastHit hit = new RaycastHit();
            Ray ray = Camera.main.ScreenPointToRay(touchPos);
            bool b = Physics.Raycast(ray, out hit);

            if (b == true)
            {
                if (hit.collider.tag == "PickingBox")
                {
                    (gameView as GameTacticsPlayView_Tutorial).TutorialPopupClose();
                    
                    selectPitchInfo.touchPos = hit.point;

                    // Clearing Picking ends the pick; the chosen location is what
                    // SetPitchTimeDecision reads in DoPitching.
                    Picking = false;

                    SoundManager.Instance.PlaySoundByKey("MINI_STRIKEOUT_PITCH");
                }
            }
        }
    }
}
