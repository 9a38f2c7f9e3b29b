/*
 * Plays a scenario game plate appearance by plate appearance, stopping only on those the state
 * marks as tactic mode so the user can act. Show stores the scenario data and state, then
 * IngameLoop advances with NextPA; for each tactic-mode plate appearance it shows battle info,
 * runs SetInfo and waits until GotoGamePlayView sets bEndDoPA. Once NextPA returns false,
 * PostScenarioFinish sends the result and opens the result view on success. SetTopInfo lists each
 * scenario intervention with its goal, or with its graded result once played.
 */
using Valvador;
using Valvador.Data;
using Valvador.Http;
using Valvador.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using HRBall.Common;
using HRBall;
using HRBall.DataModel;
using HRBall.Components;
using HRBall.Popup;

namespace HRBall.View
{
    public class GameTacticsScenarioPlayView : GameTacticsPlayView
    {
        /// <summary>
        /// One instance per scenario plate appearance row, created on demand in SetTopInfo.
        /// </summary>
        [SerializeField]
        private GameObject prefab_ScenarioState;
        
        [SerializeField]
        CurrentBattleController_Scenario battleInfoControl;

        /// <summary>
        /// Null until Show runs; ScenarioOriginId reads through it, so it needs Show first.
        /// </summary>
        ScenarioGameData scenarioGameData = null;
        /// <summary>
        /// Rows are kept across SetTopInfo calls and reused by index.
        /// </summary>
        List<GameObject> scenarioPaObjs = new List<GameObject>();
        public int ScenarioOriginId { get { return scenarioGameData.param.scenarioOriginId; } }

        public void Show(ScenarioGameData scenarioGameData, IngameState ingameState)
        {
            myTeam = scenarioGameData.myTeam;
            simpleIngame = scenarioGameData.ingame;
            this.scenarioGameData = scenarioGameData;
            this.ingameState = ingameState;
            // The caster gets the state before any plate appearance is played.
            IngameCaster.Instance.Init(ingameState, myTeam);
            
            SoundManager.Instance.PlayBgm(BgmKey);

            ShowLayer();

            mgrInGameController = FindObjectOfType<MgrInGameController>();
            StartCoroutine(mgrInGameController.CreateCharacters(IngameType.Scenario));
            mgrInGameController.SetActive(true);

            // The loop drives the whole game; Show returns right away.
            StartCoroutine(IngameLoop());
        }

        protected override void SetTopInfo()
        {
            base.SetTopInfo();

            UITable table = Find<UITable>("TopInfo/Scenario/Table");

            var tableLabel = table.GetComponent<UILabel>();
            tableLabel.text = string.Empty;

            // One row per scenario origin; with 3 origins the first call instantiates 3 rows and
            // later calls reuse them, so no duplicates build up.
            for(int i = 0; i < scenarioGameData.scenarioPaOrigins.Count; i++)
            {
                GameObject go = null;
                if(i < scenarioPaObjs.Count)
                    go = scenarioPaObjs[i];
                else
                {
                    go = (GameObject)Instantiate(prefab_ScenarioState);
                    scenarioPaObjs.Add(go);
                }
                    
                go.transform.parent = table.transform;
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;

                Find<UILabel>(go, "Number").text = string.Format(Localization.Get("scenario_ingame_interveneNo"), i+1);

                string result = string.Empty;
                string outText = string.Empty;
                string decisionText = string.Empty;
                outText = scenarioGameData.scenarioPaOrigins[i].ingameText;

                // A played plate appearance shows its graded result, an unplayed one its goal;
                // with one played, row 0 shows a result and row 1 a goal.
                if (i < ingameState.AllPA.Count)
                {
                    // A played plate appearance with no decision leaves the result text empty.
                    if (ingameState.AllPA[i].result.scenarioDecision.HasValue)
					{
						decisionText = string.Format("({0}) {1}", Localization.Get("scenario_ingame_result"), ingameState.AllPA[i].result.GetResultText(true));
                        // Each decision wraps the text in its own NGUI color tag, closed by "[-]".
                        switch (ingameState.AllPA[i].result.scenarioDecision.Value)
                        {
                            case ScenarioDecision.PERFECT:
								result = string.Format("[FF4040FF]{0}[-]", decisionText);
								break;
							case ScenarioDecision.GOOD:
								result = string.Format("[FFFFFFFF]{0}[-]", decisionText);
								break;
							case ScenarioDecision.BAD:
								result = string.Format("[0080FFFF]{0}[-]", decisionText);
								break;
                        }
                    }
                }
                else
                {
                    result = string.Format("[00FFFFFF]{0}[-]", outText);
                }

                // Line breaks become spaces so each row stays on one line.
                result = result.Replace("\n", " ");

                Find<UILabel>(go, "Goal").text = result;

                if (i > 0)
                    tableLabel.text += "\n";
            }

            // Asks the table to lay out the rows again on its next update.
            table.repositionNow = true;
        }

        public override void SetBottomInfo()
        {
            Find("BottomInfo").SetActive(true);

            if(viewType == InGameViewType.Batter)
            {
                Find("BottomInfo/Offensive_AUTO").SetActive(true);
                Find("BottomInfo/Defensive_AUTO").SetActive(false);

                if (scenarioGameData != null)
                {
                    if(viewType == InGameViewType.Batter)
                    {
                        // A copy is edited, so the state's own tactics list keeps SB and HNR.
                        List<OffensiveTactics> availableList = new List<OffensiveTactics>(ingameState.AvailableOffensiveTactics);

                        if(availableList.Contains(OffensiveTactics.SB))
                            availableList.Remove(OffensiveTactics.SB);
                        if(availableList.Contains(OffensiveTactics.HNR))
                            availableList.Remove(OffensiveTactics.HNR);
                        
                        Find<DataHolder>("BottomInfo/Tatics/Grid").Data = availableList;
                    }
                    else
                    {
                        Find<DataHolder>("BottomInfo/Tatics/Grid").Data = ingameState.AvailableOffensiveTactics;
                    }
                }
                else
                {
                    Find<DataHolder>("BottomInfo/Tatics/Grid").Data = ingameState.AvailableOffensiveTactics;
                }
            }
            else
            {
                Find("BottomInfo/Offensive_AUTO").SetActive(false);
                Find("BottomInfo/Defensive_AUTO").SetActive(true);
                // The pitcher view gets no tactics buttons.
                Find<DataHolder>("BottomInfo/Tatics/Grid").Data = null;
            }
        }

        protected override void MgrGameDoPA()
        {
            // Every scenario plate appearance uses the single-argument DoPA.
            StartCoroutine(mgrGame.DoPA(ingameState));
        }
        
        IEnumerator ShowBattleInfo()
        {
            Find("NextBattle").SetActive(false);

            battleInfoControl.Reset();
            battleInfoControl.gameObject.SetActive(true);

            // Waits for the battle info sequence to finish before hiding the panel.
            yield return StartCoroutine(battleInfoControl.SetBattleInfo(scenarioGameData, ingameState));

            yield return new WaitForEndOfFrame();

            battleInfoControl.gameObject.SetActive(false);
        }

        IEnumerator ShowInGame()
        {
            yield return StartCoroutine(SetInfo());

            yield return new WaitForEndOfFrame();

            // Cleared here and set again by GotoGamePlayView, which ends this wait.
            bEndDoPA = false;

            while(!bEndDoPA)
                yield return new WaitForEndOfFrame();
        }

        IEnumerator IngameLoop()
        {
            // NextPA reports whether another plate appearance remains; UpdateCurrentPA runs for
            // every one, tactic mode or not.
            bool bLoop = ingameState.NextPA();

            while(bLoop)
            {  
                if(ingameState.IsTacticMode)
                {
                    yield return StartCoroutine(ShowBattleInfo());
                    yield return new WaitForEndOfFrame();

                    yield return StartCoroutine(ShowInGame());
                    yield return new WaitForEndOfFrame();
                }

                ingameState.UpdateCurrentPA();

                bLoop = ingameState.NextPA();
            }
            
            OnEndIngame();
		}

        void OnEndIngame()
		{
			// Stops the loop coroutine by name before posting the result.
			base.StopCoroutine("IngameLoop");

            StartCoroutine(PostScenarioFinish());
		}

        public override void GotoGamePlayView()
        {
            RemoveAllBallMark();
            Find<CustomLoopSound>("LoopSound").StopLoopSound();
            Find("LoopSound").SetActive(false);
            Find("HomerunImage").SetActive(false);

            Find("NextBattle").SetActive(true);
            mgrGame.Reset();
            
            // Releases the wait in ShowInGame so IngameLoop moves to the next plate appearance.
            bEndDoPA = true;
        }

		IEnumerator PostScenarioFinish()
		{
            // Loading shows while the request is out and is cleared after the send, success or
            // not.
            Loading = true;

			// The game just played (its plate appearances) and the cooltime reset item go with the start param.
			var result = new ScenarioGameResult(ingameState, scenarioGameData.param.pcrItem);
			using (var request = HttpApi.Call("PostScenarioGameResult", "param", scenarioGameData.param, "result", result))
			{
                yield return request.Send();
                Loading = false;

                // The result screen shows the reply with the game played and the chosen player, only
                // while the scenario game is still the view shown.
                if (request.IsSucceeded)
                {
                    if (UIManager.Instance.CurrentView == this)
                        UIManager.Instance.View<GameResultScenarioView>().Show(request.ResponseJson<ScenarioGameResult>(), ingameState, scenarioGameData, ingameState.FindPlayer(scenarioGameData.param.playerId));
                }
                else
                    HRBallUIManager.HandleHttpError(request);
            }
		}

        protected override void OnClickDetailBtn() 
        {
            // Opens the detail popup with the current state and the user's side.
            UIManager.Instance.Popup<InGameBattleDetailPopup>().Open(ingameState, myTeam);
        }
    }
}
