/*
 * Runs one scenario-mode plate appearance as a coroutine loop on top of the base in-game manager,
 * using the scenario play view. Each pass clears the per-pitch state, runs batting or pitching
 * according to the view type, requests judgement and then waits until tacticResponse is set. A
 * non-empty response ends the appearance: the result is recorded, an extra effect or a cut scene
 * may play, the current PA is updated, the result is shown and the view returns to play. An empty
 * response resets the pitcher and defenders and advances to the next pitch.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using HRBall.View;
using HRBall.DataModel;
using Valvador;

namespace HRBall.Game
{
    public class MgrInGame_Scenario : MgrInGame
    {
        public override void Init(InGameViewType viewType, SimpleIngame simpleIngame, IngameState ingameState)
        {
            base.Init(viewType, simpleIngame, ingameState);
            // Init looks up the scenario view once; ShowResult repeats the lookup if it is still
            // null.
            gameView = FindObjectOfType<GameTacticsScenarioPlayView>();
        }

        protected override IEnumerator ShowResult(PaResult paResult)
        {
            if (gameView == null)
                gameView = FindObjectOfType<GameTacticsScenarioPlayView>();
            yield return StartCoroutine(gameView.ShowInterventionResult(paResult));
        }

        public override IEnumerator DoPA(IngameState ingameState)
        {
            this.ingameState = ingameState;
            // One pass per pitch; the only exit is the yield break after a non-empty response.
            while (true)
            {
                // The flags and tacticResponse are waited on later in the pass, so leftovers from
                // the previous pitch would end those waits at once.
                offensiveTactics = null;
                defensiveTactics = null;
                pitchTimeDecision = null;
                tacticResponse = null;
                ballCatched = false;
                pitched = false;
                hitting = false;

                gameView.SetEnableTacticsBtn(true);
                gameView.SetBallCountTactics();
                ResetEffect();

                if (viewType == InGameViewType.Batter)
                {
                    yield return StartCoroutine(DoBatting());
                }
                else
                {
                    yield return StartCoroutine(DoPitching());
                }

                JugdmentBatting(ingameState.CurrentTacticResult);
                // time0 marks when judgement was requested and is used below to pad the wait
                // before a cut scene.
                var time0 = Time.time;
                // tacticResponse is assigned outside this method, so the loop polls it once per
                // frame.
                while (tacticResponse == null)
                    yield return null;

                // An empty response is treated as a pitch that keeps the appearance going, which
                // falls through to the next-pitch steps below.
                if (tacticResponse.Count > 0)
                {
                    // get tactic response 
                    gameView.ShowStrikeZone(false);
                    SetPitcherLookState(ingameState.CurrentTacticResult);
                    StartCoroutine(ShowBallSpeed());

                    gameView.SetEnabledBottomInfo(false);
                    if (extraEffectResult != null)
                    {
                        yield return StartCoroutine(ShowExtraEffectResult());
                        // With an extra effect, the result is recorded only after the effect has
                        // played.
                        ingameState.AddResult(tacticResponse);
                    }
                    else
                    {
                        // Recorded before the cut-scene lookup, which reads CurrentPA.
                        ingameState.AddResult(tacticResponse);

                        var ingameCutScenes = IngameCutScenesUtils.GetCutSceneWithText(ingameState.CurrentPA);
                        if (ingameCutScenes.Count > 0)
                        {
                            var resultCode = ingameState.CurrentPA.Code;
                            var elapsedTime = Time.time - time0;
                            // Grounders and liners wait at least 0.5 s from time0, other results 1
                            // s; for example, a fly ball judged 0.3 s ago waits 0.7 s more.
                            var waitTime = (PaResultCodeUtils.IsGrounder(resultCode) || PaResultCodeUtils.IsLiner(resultCode)) ? 0.5f : 1f;
                            if (elapsedTime < waitTime)
                            {
                                yield return new WaitForSeconds(waitTime - elapsedTime);
                            }
                            yield return StartCoroutine(ShowCutScene(ingameCutScenes));
                        }
                    }

                    // ShowResult reads CurrentPA.result after this update.
                    ingameState.UpdateCurrentPA();
                    yield return StartCoroutine(ShowResult(ingameState.CurrentPA.result));
                    gameView.GotoGamePlayView();
                    yield break;
                }


                pitcher.SetReturn();
                if (viewType == InGameViewType.Pitcher)
                {
                    judgment.SetReady();
                    // Only the pitcher view records startReturnTime; the batter view resets
                    // defender animations instead.
                    startReturnTime = Time.time;
                }
                else
                {
                    SetDefenderAinmation(false);
                }
                // Here the ball-speed display is awaited, unlike the non-awaited call in the
                // result branch.
                yield return StartCoroutine(ShowBallSpeed());
                ingameState.NextPitch();
            }
        }

        protected override Valvador.Http.HttpRequest PostLeagueTactics()
        {
            // The view is cast to the scenario view to read the origin id sent with the tactics.
            return HttpApi.PostScenarioTactics(ingameState.NumberOfPA, 
                (gameView as GameTacticsScenarioPlayView).ScenarioOriginId, 
                ingameState.Tactics);
        }
    }
}
