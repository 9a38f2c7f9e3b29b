/*
 * A pitching test minigame view. On first show it wires a button to the test pitch, and pressing S
 * in any frame does the same. SetInfo starts the in-game yell loop, creates the characters, finds
 * and initializes the minigame manager with the current mode and stage, and then waits for the
 * characters to load. A test pitch only works once SetInfo has stored a MgrMiniInGame_PitchingTest
 * in mgrGame.
 */
using UnityEngine;
using System.Collections;
using Valvador.UI;
using HRBall.Popup;
using HRBall.Game;
using System;

namespace HRBall.View
{
    public class MiniGameView_PitchingTest : MiniGameView
    {
        protected override void OnFirstShow()
        {
            base.OnFirstShow();
            
        	EventDelegate.Add(this.Find<UIButton>("TestPitchBtn").onClick, OnClick_TestPitch);
        }
        
        void Update()
        {
            if (Input.GetKeyDown(KeyCode.S))
                TestSetPitching();
		}
        
        protected override IEnumerator SetInfo()
        {
            SoundManager.Instance.PlayBgm(this.BgmKey);
            
			// Range with ints excludes the upper bound, so rand is 1 or 2 and the key ends in "01"
			// or "02".
			int rand = UnityEngine.Random.Range(1, 3);
			this.Find<CustomLoopSound>("LoopSound").isIngame = true;
			this.Find<CustomLoopSound>("LoopSound").key = "INGAME_DEFAULT_YELL_" + rand.ToString("D2");
			this.Find("LoopSound").SetActive(true);

            mgrInGameController = FindObjectOfType<MgrInGameController> () as MgrInGameController;
			// Character creation runs as a separate coroutine and is not awaited, so the
			// controller is activated straight away.
			StartCoroutine (mgrInGameController.CreateCharacters (IngameType.Minigame));
			mgrInGameController.SetActive(true);

            // A manager found on an earlier call is reused instead of being searched for again.
            if (mgrGame == null)
            {
                mgrGame = FindObjectOfType<MgrMiniInGame> () as MgrMiniInGame;
            }

            if (mgrGame != null)
            {
                mgrGame.Init(gameMode, stageData, null, null);
                if (gameMode == HRBall.DataModel.MiniGameMode.BATTER)
                {
	                SetInfo_B();
                }
                else
                {
	                SetInfo_P();
                }
                // The view's setup finishes only after the manager has loaded its characters.
                yield return StartCoroutine(mgrGame.LoadingCharacter());
            }
        }
        
        void TestSetPitching()
        {
			(mgrGame as MgrMiniInGame_PitchingTest).SetPitching_Test();
        }
        
        void OnClick_TestPitch()
        {
            TestSetPitching();
        }
    }
}
