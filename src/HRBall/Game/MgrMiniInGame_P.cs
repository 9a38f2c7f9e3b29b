/*
 * Pitcher-mode play against batters driven by an IngameState. In each plate appearance the player
 * picks a pitch type, then a target by touching the picking box, then a timing. ingameState turns
 * these into a defensive result that decides whether the batter swings, takes or is hit. After the
 * pitch, the result is shown, scored by out type, batting order, pitcher grade and combo, and
 * logged. DoPlay_P keeps going while ingameState stays in tactic mode, swapping in the next batter
 * each time.
 */
using UnityEngine;
using Valvador;
using System.Collections;
using System.Collections.Generic;
using HRBall.Common;
using HRBall.DataModel;
using HRBall.View;

namespace HRBall.Game{
	public partial class MgrMiniInGame : MonoBehaviour {
		#region Method
		#region Pitching
		/// <summary>
		/// Casts a ray from the main camera through the touch; only a hit on a collider tagged
		/// PickingBox is taken, which stores the world point and ends picking, so any other touch
		/// leaves Picking true.
		/// </summary>
		protected void CheckPicking(Vector3 touchPos) {
			RaycastHit hit;
			Ray ray = Camera.main.ScreenPointToRay(touchPos);
			if(Physics.Raycast(ray, out hit) && hit.collider.tag == "PickingBox") {
				selectPitchInfo.touchPos = hit.point;
				Picking = false;
				SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("MINI_STRIKEOUT_PITCH");
			}
		}

		void StartPitching_P(PitchType type) {
			if(mgrPitchingBall != null) {
				mgrPitchingBall.ShowPitchingBall(false);
			}
		}

		/// <summary>
		/// Shows the pitch-type selection with picking off and the judgment object ready, and waits
		/// until the view reports the choice.
		/// </summary>
		private IEnumerator ShowSelectBall() {
			Picking = false;
			judgment.SetReady();
			gameView.ShowSelectBall(true);
			while(!gameView.SelectBallEnd) {
				yield return null;
			}
			gameView.ShowSelectBall(false);
		}

		/// <summary>
		/// Moves the camera to the pitch zone, waits for the tween, then enables picking until a
		/// target is chosen or back is pressed. On a pick, the catcher readies at the location
		/// derived from the touch, the trail shows for one second and the camera returns. On back,
		/// PrevPitching closes the zone view instead.
		/// </summary>
		private IEnumerator ShowSelectPichZone() {

			cameraControl.ShowPitchZone(true);

			while(cameraControl.Tweening) {
				yield return null;
			}

			Picking = true;
			pickingBox.SetActive(true);
			gameView.ShowSelectPitchZone(true);

			while(Picking && !gameView.SelectedBackClick) {
				yield return null;
			}

			if(!gameView.SelectedBackClick) {
				catcher.SetCatchReady(PitchLocationUtils.FromPosition(selectPitchInfo.touchPos.x, selectPitchInfo.touchPos.y));
				gameView.ShowBallTrail(selectPitchInfo.touchPos);
				yield return new WaitForSeconds(1);
				gameView.HideBallTrail();

				gameView.ShowSelectPitchZone(false);
				cameraControl.ShowPitchZone(false);

				while(cameraControl.Tweening) {
					yield return null;
				}
			}
		}

		/// <summary>
		/// Good and perfect window sizes come from ingameState for the chosen target; after the
		/// timing bar ends, the ball is set up with the chosen decision before the bar hides.
		/// </summary>
		private IEnumerator ShowPitchTimingBar() {
			float x = selectPitchInfo.touchPos.x;
			float y = selectPitchInfo.touchPos.y;
			int goodSize = ingameState.GetGoodPitchSize(x , y);
			int perfectSize = ingameState.GetPerfectPitchSize(x , y);
			Debug.Log("good = "+goodSize+", perfect = "+perfectSize);
			StartCoroutine(gameView.ShowPitchTimingBar(true, goodSize, perfectSize));
			while(!gameView.PitchTimingEnd) {
				yield return null;
			}
			mgrPitchingBall.SetPitching(pitcher.playerOrigin, selectPitchInfo.type, selectPitchInfo.decision, selectPitchInfo.touchPos.x, selectPitchInfo.touchPos.y);
			StartCoroutine(gameView.ShowPitchTimingBar(false, goodSize, perfectSize));
		}

		#endregion Pitching

		#endregion Method

		#region Play Method
		/// <summary>
		/// Set by ingameState during DoPitching and read by the swing, judgment and catch steps for
		/// the same pitch.
		/// </summary>
		DefensiveTacticResult defensiveTacticResult;

		public List<StrikeDerbyPaResult> PitcherResultParam { get { return pitcherResultParam; } }

		// 피쳐 결과 데이터
		private List<StrikeDerbyPaResult> pitcherResultParam = new List<StrikeDerbyPaResult>();

		/// <summary>
		/// Handles one plate appearance per loop: wait for ready characters and camera, pitch, show
		/// the result, advance ingameState, and move to the next batter only while tactic mode
		/// holds.
		/// </summary>
		public IEnumerator DoPlay_P() {
			
			bool bLoop = true;
			
			while(bLoop){

				ballCatched = false;
				pitched = false;
				hitting = false;

				//Waiting For Start
				while(!(pitcher.IsReadyState() && batter.IsReadyState() && bCamMoveEnd)) {
					yield return null;
				}
				
				ResetEffect();
				
				yield return StartCoroutine(DoPitching());
				yield return StartCoroutine(DoSwingAfter_P());

				ingameState.NextPA();

				if(ingameState.IsTacticMode) { //Mission
					yield return StartCoroutine(NextBattle());
				} else {
					bLoop=false;
				}
			}
			
			GameEnd();
		}

		/// <summary>
		/// Repeats the selection while back is pressed. SetPitchType is called before the timing
		/// bar and SetPitchTimeDecision after it, since the latter needs the decision the bar
		/// produced. The pitch starts once the pitcher is ready, and startChecktime marks that
		/// moment for DoCatch.
		/// </summary>
		protected virtual IEnumerator DoPitching() {
			yield return StartCoroutine(PrevPitching());
			while(gameView.SelectedBackClick) {
				yield return StartCoroutine(PrevPitching());
			}

			defensiveTacticResult = ingameState.SetPitchType(selectPitchInfo.type);
			yield return StartCoroutine(ShowPitchTimingBar());
			defensiveTacticResult = ingameState.SetPitchTimeDecision(selectPitchInfo.touchPos.x, selectPitchInfo.touchPos.y, selectPitchInfo.decision);
			mgrPitchingBall.SetPitching(
				ingameState.Pitcher.PlayerOrigin,
				ingameState.Pitch,
				selectPitchInfo.decision);
			
			while(!pitcher.IsReadyState()) {
				yield return null;
			}
			
			pitcher.SetPitching(ingameState.Pitch.pitchType);
			startChecktime = Time.time;

			catcher.SetReady();

			while(!pitched) {
				yield return null;
			}


			StartCoroutine(DoCatch());
			yield return StartCoroutine(DoTakeback());

			if(defensiveTacticResult.pitchResult.IsSwing()) {
				// The swing starts hitDelay before the ball reaches z 0: if that takes 0.6 s, it
				// waits until 0.56 s have elapsed. On contact, meaning anything but a swinging
				// strike, the ball is also told to react hitDelay later.
				float swingAfter = mgrPitchingBall.GetTimeAtPositionZ(0) - hitDelay;

				while(mgrPitchingBall.ElapsedTime < swingAfter) {
					yield return null;
				}

				if(defensiveTacticResult.pitchResult != PitchResult.SWINGING_S) {
					mgrPitchingBall.HitAfter(hitDelay);
				}
				yield return StartCoroutine(DoSwing_P(false));
			} else if(!defensiveTacticResult.pitchResult.IsHBP()) {
				yield return StartCoroutine(DoLooking());
			}

			// The ball is kept after a hit by pitch and reset in every other case.
			if(!defensiveTacticResult.pitchResult.IsHBP())
				mgrPitchingBall.Reset();
		}

		/// <summary>
		/// Runs pitch-type and then target selection; if back was pressed, the zone view is closed
		/// and the camera returns so DoPitching can start over.
		/// </summary>
		protected IEnumerator PrevPitching() {
			yield return StartCoroutine(ShowSelectBall());
			
			yield return StartCoroutine(ShowSelectPichZone());

			if(gameView.SelectedBackClick) {
				gameView.ShowSelectPitchZone(false);
				cameraControl.ShowPitchZone(false);

				while(cameraControl.Tweening) {
					yield return null;
				}
			}
		}

		/// <summary>
		/// Takes the pitch: waits for the ball to end its move, then plays the looking animation.
		/// </summary>
		protected IEnumerator DoLooking() {
			while(!ballCatched) {
				yield return null;
			}
	
			batter.SetLooking();
		}

		/// <summary>
		/// Starts the catch animation so it ends at the catch, which lands pitch form time plus
		/// ball catch time after startChecktime. For example, 1.2 s + 0.5 s with a 0.3 s catch
		/// animation fires at 1.4 s.
		/// </summary>
		protected IEnumerator DoCatch() {
			
			float checkTime = pitcher.PitchFormAnitime + mgrPitchingBall.CatchTime;

			while (checkTime - (Time.time - startChecktime) >= catcher.startCatchAniTime) {
				yield return null;
			}

			catcher.SetStartCatch(mgrPitchingBall.GetCatchLocation(), selectPitchInfo.type);
		}
		
		#region 타격 관련
		/// <summary>
		/// Waits until less than hitDelay remains before the decision point and swings, then waits
		/// for OnHitting and plays the hit animation. After the ball ends its move, it plays the
		/// out animation on a strikeout.
		/// </summary>
		protected IEnumerator DoSwing_P(bool perfect = false) {
			hitting = true;
			
			//타격 체크
			while(mgrPitchingBall.DecisionTimeRemain >= hitDelay) {
				yield return null;
			}

			batter.SetBatting(mgrPitchingBall.PitchLocation);
			while(hitting) {
				yield return null;
			}

			batter.SetHit();

			while(!ballCatched) {
				yield return null;
			}

			if(defensiveTacticResult.resultCode == PaResultCode.SO) {
				batter.SetOut();
			}

			if(defensiveTacticResult.pitchResult == PitchResult.SWINGING_S) {
				while(!ballCatched) {
					yield return null;
				}
			}
		}
		#endregion
		/// <summary>
		/// Judges the pitch, sets the pitcher's reaction, refreshes the view and batting order,
		/// shows the speed readout and pauses for one second.
		/// </summary>
		IEnumerator DoSwingAfter_P() {
			JugdmentBatting_P();

			SetPitcherLookState(ingameState.CurrentTacticResult);
				
			gameView.ResetValue();
			gameView.SetBattingOrder();

			yield return StartCoroutine(ShowBallSpeed());
			yield return new WaitForSeconds(1);
		}

		/// <summary>
		/// Shows the pitch outcome. Balls in play show the batted ball and set ballCatched so the
		/// waits end, while balls and strikes show the caught ball. FillCurrentPaResult and
		/// UpdateCurrentPA run before CurrentTacticResult is read. Outs raise the combo before
		/// CalculateScore_P, so the combo bonus includes this out.
		/// </summary>
		protected virtual void JugdmentBatting_P() {

			if(defensiveTacticResult.pitchResult.IsB() || defensiveTacticResult.pitchResult.IsS()) {
				catcher.ShowCatchBall(true);
			}

			judgment.SetJudgment(defensiveTacticResult.pitchResult);

			if(!defensiveTacticResult.pitchResult.IsB() && !defensiveTacticResult.pitchResult.IsS() && !defensiveTacticResult.pitchResult.IsHBP()) {			
				ShowBattedBall(defensiveTacticResult);
					catcher.SetStand();
				judgment.SetStand();					
				ballCatched = true;
			} else if(!defensiveTacticResult.pitchResult.IsHBP()){
					catcher.ShowCatchBall(true);
				}

			ingameState.FillCurrentPaResult();
			ingameState.UpdateCurrentPA();

			switch(ingameState.CurrentTacticResult.resultCode) {
				case PaResultCode.SO:
					judgment.SetJudgment(PaResultCode.SO);
					batter.SetOut();
					break;
				case PaResultCode.BB:
					break;
				default:
					batter.SetFilpRun();
					break;
			}

			if(ingameState.CurrentTacticResult.resultCode.IsOut()) {
				info_game.curCombo++;
				info_game.bonusDiffSuccessCount++;
			} else {
				info_game.curCombo = 0;
			}

			int score = CalculateScore_P();

			gameView.SetGameInfo_P(info_game, score);
			gameView.ShowPitchingResult();
		}

		/// <summary>
		/// Shows the loading view, swaps in the next batter and waits for the view's next-battle
		/// sequence.
		/// </summary>
		private IEnumerator NextBattle() {
			gameView.ShowNextBattleLoading(true);
			LoadNextBattleState();
			yield return StartCoroutine(gameView.NextBattle());
		}

		/// <summary>
		/// Hides the current batter, loads the next batter's origin and rebuilds the batter from
		/// the pool, which may return the same object; for that reason the hit callback is rehooked
		/// and every character is reset.
		/// </summary>
		private void LoadNextBattleState() {
			//old object
			batter.gameObject.SetActive(false);
			batterOrigin = ingameState.Batter.PlayerOrigin;
			//current IngameState.Batter
			CreateCharacter(batterTeam, HomeAway.AWAY, CustomizeCharacterType.BATTER);
			batter.onHitting = OnHitting;
			batter.Reset();

			pitcher.Reset();
			catcher.Reset();
			judgment.Reset();
		}

		/// <summary>
		/// Score is base × (1 + order bonus + grade bonus) + combo bonus. For example, a strikeout
		/// by the 4th batter against a RARE pitcher at combo 3 gives 500 + 1000 + 50 + 200 = 1750.
		/// Codes not listed have base 0, batting orders outside 1 to 9 give no order bonus, and
		/// combos above 9 give no combo bonus. Each call also logs the batting order and result
		/// code.
		/// </summary>
		private int CalculateScore_P() {
			float realScore = 0;

			int battingOrder = ingameState.Batter.BattingOrder;
			PaResultCode code = ingameState.CurrentTacticResult.resultCode;

			int baseScore = 0;
			int comboBonus = 0;
			float playerBonus = 0;
			float gradeBonus = 0;

			switch(code) {
				case PaResultCode.AO:
					baseScore = 100;
					break;
				case PaResultCode.LO:
				case PaResultCode.GO:
					baseScore = 200;
					break;
				case PaResultCode.PFO:
				case PaResultCode.IFFO:
				case PaResultCode.OFFO:
					baseScore = 300;
					break;
				case PaResultCode.SO:
					baseScore = 500;
					break;
			}

			switch(battingOrder) {
				case 6:
				case 7:
				case 8:
					playerBonus = 0;
					break;
				case 1:
				case 2:
				case 9:
					playerBonus = 1;
					break;
				case 3:
				case 4:
				case 5:
					playerBonus = 2;
					break;
			}

			switch(ingameState.Pitcher.PlayerOrigin.grade) {
				case PlayerGrade.NORMAL:
					gradeBonus = 0;
					break;
				case PlayerGrade.RARE:
					gradeBonus = 0.1f;
					break;
				case PlayerGrade.ELITE:
					gradeBonus = 0.2f;
					break;
				case PlayerGrade.SUPER_ELITE:
					gradeBonus = 0.4f;
					break;
				case PlayerGrade.HERO:
					gradeBonus = 0.6f;
					break;
				case PlayerGrade.SUPER_HERO:
					gradeBonus = 0.8f;
					break;

				case PlayerGrade.LEGEND:
					gradeBonus = 1;
					break;
				case PlayerGrade.SUPER_LEGEND:
					gradeBonus = 1;
					break;
				case PlayerGrade.MASTER_LEGEND:
					gradeBonus = 1;
					break;
				case PlayerGrade.ULTIMATE_LEGEND:
					gradeBonus = 1;
					break;
			}

			switch(info_game.curCombo) {
				case 0:
					comboBonus = 0;
					break;
				case 1:
					comboBonus = 0;
					break;
				case 2:
					comboBonus = 100;
					break;
				case 3:
					comboBonus = 200;
					break;
				case 4:
					comboBonus = 400;
					break;
				case 5:
					comboBonus = 800;
					break;
				case 6:
					comboBonus = 1400;
					break;
				case 7:
					comboBonus = 2100;
					break;
				case 8:
					comboBonus = 3000;
					break;
				case 9:
					comboBonus = 4000;
					break;
			}

			realScore = baseScore + (baseScore * playerBonus) + (baseScore * gradeBonus) + comboBonus;
			
			info_game.score += (int)realScore;

			// 로그
			StrikeDerbyPaResult resultParam = new StrikeDerbyPaResult();
			resultParam.batterOrder = battingOrder;
			resultParam.paResultCode = code;
			pitcherResultParam.Add(resultParam);

			return (int)realScore;
		}

		/// <summary>
		/// Balls in play make the pitcher watch the hit; outs then get the pitcher's strikeout
		/// reaction and every other result gets the homerun one.
		/// </summary>
		protected void SetPitcherLookState(TacticResult tacticResult) {
			if(!tacticResult.pitchResult.IsB() && !tacticResult.pitchResult.IsS() && !tacticResult.pitchResult.IsHBP()) {
				pitcher.SetLookHitBall(tacticResult);
			}

			if(PaResultCodeUtils.IsOut(tacticResult.resultCode)) {
				pitcher.SetSO();
			} else {
				pitcher.SetHR();
			}
		}	
		#endregion Play Method
	}
}
