/*
 * Batter-mode play: each pitch is chosen from the combo count, the player's touch decides the
 * swing, and the batted-ball path becomes score, combo, fever gauge and spray homerun progress.
 * DoPlay_B loops DoBatting and DoSwingAfter_B while regular bats remain or fever mode is on, then
 * plays a bonus stage if bonus balls were earned. JugdmentBatting_B updates info_game before the
 * score is computed, so scores see the new combo. Hit results are queued and shown by
 * OnCameraFollowEnd after the camera follows the ball, while a swing with no batted ball updates
 * the view at once.
 */
using UnityEngine;
using Valvador;
using System;
using System.Collections;
using System.Collections.Generic;
using HRBall.Common;
using HRBall.DataModel;
using HRBall.View;

namespace HRBall.Game{
	public partial class MgrMiniInGame : MonoBehaviour {

		#region Battedball, Pitchingball Control
		/// <summary>
		/// True only after left, center and right spray homeruns have all been hit since the last
		/// clear.
		/// </summary>
		bool IsCompleteSprayHomerun() {
			return sprayHomrunState[SprayHRType.LH] && sprayHomrunState[SprayHRType.CH] && sprayHomrunState[SprayHRType.RH];
		}
		#endregion Battedball, Pitchingball Control

		/// <summary>
		/// List.Find returns 0 when no entry matches, so only positive play counts in the list can
		/// make a golden pitch.
		/// </summary>
		bool IsGoldenBallPitch() {
			return goldenBallPitchingInfo.Find(p => p == (info_game.curPlayCount)) > 0;
		}

		void ClearSprayHomerunState() {
			foreach(SprayHRType type in Enum.GetValues(typeof(SprayHRType))) {
				sprayHomrunState[type] = false;
			}
		}

		/// <summary>
		/// Registers the player's touch for the current pitch. It is ignored once a touch is taken
		/// or when no ball is in flight; otherwise the hitting zone decides the touch quality and
		/// the hit circle stops.
		/// </summary>
		public void CheckBatting() {
			if(bTouchBatting) {
				return;
			}

			if(mgrPitchingBall.CurBall != null) {
				bTouchBatting = true;
				result = gameView.CheckHittingZone();
				gameView.HitCircle.Play = false;
			}
		}

		/// <summary>
		/// Picks the pitch from the combo count and always aims at the center of S4. Random.Range
		/// with int bounds gives 0 to 99, so rand &lt;= 50 is a 51 in 100 chance. Combo 15 (or 0)
		/// divides by both 3 and 5 and gets the first sorted pitch 51% of the time; combos 3, 6 and
		/// 9 get it 31% of the time; combos 5 and 10 get it 61% of the time. In every other case,
		/// or when the roll fails, the last sorted pitch is used.
		/// </summary>
		void SetPitching_B() {
			ballCatched = false;
			pitchLocation = PitchLocation.S4;

			PitchType? pitchType = null;
			int rand = UnityEngine.Random.Range(0, 100);

			if(info_game.curCombo % 3 == 0 && info_game.curCombo % 5 == 0) {
				if(rand <= 50) {
					pitchType = pitchingAbilities[0].type;
				}
			} else if(info_game.curCombo % 3 == 0) {
				if(rand <= 30) {
					pitchType = pitchingAbilities[0].type;
				}
			} else if(info_game.curCombo % 5 == 0 && rand <= 60) {
				pitchType = pitchingAbilities[0].type;
			}

			if(!pitchType.HasValue) {
				pitchType = pitchingAbilities[pitchingAbilities.Count - 1].type;
			}

			pitcher.SetPitching(pitchType.Value);
			tacticResult.pitchResult = PitchResult.INPLAY;
			mgrPitchingBall.SetPitching(pitcher.playerOrigin, pitchType.Value, PitchLocationUtils.Center(PitchLocation.S4).x, PitchLocationUtils.Center(PitchLocation.S4).y);
		}

		void StartPitching_B(PitchType type) {
			if(mgrPitchingBall != null) {
				mgrPitchingBall.ShowPitchingBall(bGoldenBall);
				gameView.ShowCircle(true);
				gameView.HitCircle.Play = true;
			}
		}

		#region Method
		/// <summary>
		/// Judges one swing. It records the hit parameters, marks any spray direction, sets the hit
		/// kind (the record gives 80 for a homerun and 50 for another hit) and updates counts
		/// through SetInfoGame. A miss with no path shows its fail message at once. It then scores
		/// the swing, feeds the fever gauge or fever count outside the bonus stage, and clears the
		/// spray state once all three directions are done, after the fever checks have used it.
		/// </summary>
		void JugdmentBatting_B() {
			curparam = new HomerunDerbyHitParam();

			curparam.golden = bGoldenBall;
			curparam.fever = bFeverMode;
			curparam.bonusBall = bBonusGame;
			curparam.z = hittingPosZ;

			float flightDistance;
			int score;

			if(mgrBattedBall.CurBattedBallPath != null) {
				
				curparam.angle = mgrBattedBall.CurBattedBallPath.Angle;
				curparam.speed = mgrBattedBall.CurBattedBallPath.Velocity;
				curparam.flyDistance = mgrBattedBall.CurBattedBallPath.FlightDistance;
				curparam.direction = mgrBattedBall.CurBattedBallPath.Direction;

				SprayHRType? type = mgrBattedBall.GetSprayHRType;
				if(type != null) {
					sprayHomrunState[(SprayHRType)mgrBattedBall.GetSprayHRType] = true;
				}

				if(mgrBattedBall.CurBattedBallPath.IsHR) {
					curparam.hitResultScore = 80;
					hitResult = HitResult.HR;
					SetInfoGame(true);
				} else if(mgrBattedBall.CurBattedBallPath.IsOutHit) {
					curparam.hitResultScore = 50;
					hitResult = HitResult.H;
					SetInfoGame(true);
				} else {
					//fair인데 외야를 넘어가지 못한 경우 플라이 아웃 메시지 출력
					if(mgrBattedBall.CurBattedBallPath.IsInfieldBall && mgrBattedBall.CurBattedBallPath.IsFair) {
						hitResult = HitResult.G;
					} else {
						hitResult = HitResult.F;
					}
					SetInfoGame(false);
				}
			} else {
				hitResult = HitResult.NONE;

				ShowBattedFailResultMsg(hitResult);
				SetInfoGame(false);
			}

			curparam.hitResult = hitResult;
			flightDistance = mgrBattedBall.CurBattedBallPath == null ? 0 : mgrBattedBall.CurBattedBallPath.FlightDistance;
			// A flight of 120 or more counts toward bonusDiffSuccessCount, even in fever or bonus
			// play.
			if(flightDistance >= 120) {
				info_game.bonusDiffSuccessCount++;
			}
			score = CalculateScore_B();

			if(!bBonusGame) {
				StartCoroutine(gameView.SetSprayHomerunState(sprayHomrunState));
			}
			
			if(!bBonusGame) {
				if(!bFeverMode) {
					CalculateFeverGauge();
				} else {
					if(IsCompleteSprayHomerun()) {
						info_game.bonusBallCount++;
						StartCoroutine(gameView.ShowBonusBallCount(true, true));
					}
					
					if(info_game.curFeverCount <= 0) {
						SetFeverMode(false);
					}
				}
				
				if(IsCompleteSprayHomerun()) {
					ClearSprayHomerunState();
				}
			}

			if(hitResult != HitResult.NONE) {
				MiniGameUIShowInfo info = new MiniGameUIShowInfo();
				info.infoGame = info_game.Copy();
				info.addScore = score;
				info.distance = flightDistance;
				info.hitResult = hitResult;
				info.bBonusGame = bBonusGame;

				uiShowInfos.Enqueue(info);
				ShowBattedBall();
			} else {
				gameView.SetGameInfo_B(info_game, score, flightDistance, bBonusGame);
			}

			curparam.addFeverGauge = (int)info_game.addFeverGauge;
			curparam.curFeverGauge = (int)info_game.curFeverGauge;
			curparam.totalScore = info_game.score;
			batterResultParam.Add(curparam);
		}

		/// <summary>
		/// Outside the bonus stage, each swing uses up one regular bat, or one fever ball in fever
		/// mode; success raises both combo counters and failure resets the current one. In the
		/// bonus stage, each swing uses a bonus ball and only the bonus combos change.
		/// </summary>
		void SetInfoGame(bool bSuccess) {
			if(!bBonusGame) {
				if(bSuccess) {
					if(!bFeverMode) {
						info_game.remainCount -= 1;
					} else {
						info_game.curFeverCount -= 1; 
						
						if(info_game.curFeverCount > 0) {
							gameView.SetFeverBallCount(info_game.curFeverCount);
						}
					}
					
					info_game.curCombo++;
					info_game.totalCombo++;
				} else {
					if(!bFeverMode) {
						info_game.remainCount -= 1;
					} else {
						info_game.curFeverCount -= 1; 
						
						if(info_game.curFeverCount > 0) {
							gameView.SetFeverBallCount(info_game.curFeverCount);
						}
					}

					info_game.curCombo = 0;
				}
			} else {
				info_game.bonusBallCount--;

				if(bSuccess) {
					info_game.curBonusCombo++;
					info_game.totalBonusCombo++;
				} else {
					info_game.curBonusCombo = 0;
				}
			}
		}

		/// <summary>
		/// Adds this swing's score to info_game only when a batted-ball path exists; a miss returns
		/// 0.
		/// </summary>
		protected int CalculateScore_B() {
			//점수 계산
			int realScore = 0;
			if(mgrBattedBall.CurBattedBallPath != null) {
				if(!bBonusGame) {
					realScore = DefaultGameSocre();
				} else {
					realScore = BonusGameScore();
				}

				info_game.score += realScore;
			}

			return realScore;
		}

		/// <summary>
		/// Score is the distance part plus a hit bonus (80 for a homerun, 50 for a hit) plus the
		/// combo bonus from comboScoreTable. Fever and golden each double the distance, and the
		/// grade value multiplies it. Under 100, for example distance 90 with golden and grade
		/// value 1.0, the distance part is 180. From 100 on, the excess of the doubled distance
		/// past 100 gives 10 points per unit times the grade value: distance 120, no bonus, grade
		/// value 1.5 and a homerun give 120 + 200 × 1.5 + 80 = 500, plus combo.
		/// </summary>
		int DefaultGameSocre() {
			int defScore = 0;
			int feverBonus = 1;
			int battingResult = 0;
			float distanceScore = 0;
			float playerBonus = 0;

			if(mgrBattedBall.CurResultCode.Value.IsHR() ) {
				battingResult = 80;
			} else if(mgrBattedBall.CurResultCode.Value.IsH()) {
				battingResult = 50;
			}

			feverBonus = (bFeverMode ? 2 : 1) * (bGoldenBall ? 2 : 1);

			if(stageData != null) {
				playerBonus = playerGradeValueTable[batterPlayer.PlayerOrigin.grade];
			} else {
				playerBonus = playerGradeValueTable[batterOrigin.grade];
			}

			// curCombo was already raised by SetInfoGame for this swing, so a first success reads
			// key 1.
			if(info_game.curCombo > 0) {
				if(info_game.curCombo >= 20) {
					defScore = comboScoreTable[20];
				} else {
					defScore = comboScoreTable[info_game.curCombo];
				}
			} else {
				defScore = 0;
			}

			float distance = mgrBattedBall.CurBattedBallPath.FlightDistance;
			if(distance < 100) {
				distanceScore = (distance * feverBonus) * playerBonus + battingResult + defScore;
			} else {
				distanceScore = (distance * feverBonus) + (((distance * feverBonus) - 100) * 10) * playerBonus + battingResult + defScore;
			}

			curparam.score = distanceScore;
			curparam.comboCount = info_game.curCombo;
			curparam.comboCountScore = defScore;
			curparam.playerGradeScore = playerBonus;

			return (int)distanceScore;
		}

		/// <summary>
		/// Bonus-stage score: the distance is always doubled and the combo bonus uses
		/// curBonusCombo. Above 100, the extra part uses the undoubled excess: distance 120, grade
		/// value 1.0 and a homerun give 240 + 200 + 80 = 520, plus combo. The result is truncated
		/// to int.
		/// </summary>
		int BonusGameScore() {
			int score = 0;
			int feverBonus = 1;
			int battingResult = 0;
			float distanceScore = 0;
			float playerBonus = 0;

			if(mgrBattedBall.CurResultCode.Value.IsHR() ) {
				battingResult = 80;
			} else if(mgrBattedBall.CurResultCode.Value.IsH()) {
				battingResult = 50;
			}

			feverBonus = 2;

			if(stageData != null) {
				playerBonus = playerGradeValueTable[batterPlayer.PlayerOrigin.grade];
			} else {
				playerBonus = playerGradeValueTable[batterOrigin.grade];
			}

			if(info_game.curBonusCombo > 0) {
				if(info_game.curBonusCombo >= 20) {
					score = comboScoreTable[20];
				} else {
					score = comboScoreTable[info_game.curBonusCombo];
				}
			} else {
				score = 0;
			}

			float distance = mgrBattedBall.CurBattedBallPath.FlightDistance;
			if(distance < 100) {
				distanceScore = (distance * feverBonus) * playerBonus + battingResult + score;
			} else {
				distanceScore = (distance * feverBonus) + ((distance - 100) * 10) * playerBonus + battingResult + score;
			}

			curparam.score = distanceScore;
			curparam.comboCount = info_game.curBonusCombo;
			curparam.comboCountScore = score;
			curparam.playerGradeScore = playerBonus;

			return (int)distanceScore;
		}

		/// <summary>
		/// Gauge gain per swing is 200 for a completed spray set, 120 for a homerun or 50 for
		/// another hit, and 80 when the combo is above 1; for example, a homerun on the second
		/// straight success adds 200. Reaching maxFeverGauge starts fever mode.
		/// </summary>
		protected void CalculateFeverGauge() {
			int calFeverGauge = 0;

			if(IsCompleteSprayHomerun()) {
				calFeverGauge += 200;
			}

			if(mgrBattedBall.CurBattedBallPath != null) {

				if(mgrBattedBall.CurBattedBallPath.IsHR) {
					calFeverGauge += 120;
				} else if(mgrBattedBall.CurBattedBallPath.IsOutHit) {
					calFeverGauge += 50;
				}
			}

			// The combo already includes this swing, so this needs at least two straight
			// successes.
			if(info_game.curCombo > 1) {
				calFeverGauge += 80;
			}

			info_game.addFeverGauge = calFeverGauge;
			info_game.curFeverGauge += calFeverGauge;

			if(info_game.curFeverGauge < 0) {
				info_game.curFeverGauge = 0;
			}

			if(info_game.curFeverGauge >= info_game.maxFeverGauge) {
				SetFeverMode(true);
			}

			gameView.SetFeverGauge(info_game.curFeverGauge, info_game.maxFeverGauge);
		}

		/// <summary>
		/// Entering fever fills the gauge and the fever ball count, grants a bonus ball and swaps
		/// the ball-count display; leaving empties the gauge and restores the regular display.
		/// Either way, an unfinished spray set is cleared, while a finished one is left for
		/// JugdmentBatting_B to clear.
		/// </summary>
		void SetFeverMode(bool bFever) {
			bFeverMode = bFever;
			batter.GetComponent<Customize>().ShowFeverBatEffect(bFever);

			if(bFever) {
				bFeverMode = true;
				info_game.bonusBallCount++;
				info_game.curFeverGauge = info_game.maxFeverGauge;
				info_game.curFeverCount = info_game.maxFeverCount;
				StartCoroutine(gameView.ShowBonusBallCount(true, true));
				gameView.ShowDefualtBallCount(false);
			} else {
				info_game.curFeverGauge = 0;
				gameView.SetFeverGauge(info_game.curFeverGauge, info_game.maxFeverGauge);
				gameView.ShowDefualtBallCount(true);
			}

			if(!IsCompleteSprayHomerun()) {
				ClearSprayHomerunState();
				StartCoroutine(gameView.SetSprayHomerunState(sprayHomrunState));
			}

			gameView.SetFeverBallCount(info_game.curFeverCount);

			gameView.ShowFeverMode(bFever);
		}

		/// <summary>
		/// Reads four tables row by row into the dictionaries; a file that does not open leaves its
		/// table empty. The do-while reads the first row before asking for the next one. Add throws
		/// on a repeated key, so each key may appear once per file and this runs once per instance.
		/// </summary>
		void LoadTable() {
			TableReader reader = new TableReader();
			if(reader.Open("TextAsset/Minigame/MinigameBatterComboPitchBall")) {
				do {
					// A new info object is made for each pitch kind, so every added entry keeps
					// its own kind and speeds.
					MiniGameComboPitchBall comboPitchBall = new MiniGameComboPitchBall();
					MiniGamePitchBallInfo pitchBallInfo = new MiniGamePitchBallInfo();

					// Row layout: the combo, then three groups of use flag, minimum speed and
					// maximum speed for fast, fast curve and slow curve; a group is added only
					// when its flag is above 0.
					int combo = reader.NextInt();
					int use = reader.NextInt();
					int minSpeed = reader.NextInt();
					int maxSpeed = reader.NextInt();
					if(use > 0) {
						pitchBallInfo.type = MiniGameComboPitchType.Fast;
						pitchBallInfo.minSpeed = minSpeed;
						pitchBallInfo.maxSpeed = maxSpeed;
						comboPitchBall.infos.Add(pitchBallInfo);
					}

					use = reader.NextInt();
					minSpeed = reader.NextInt();
					maxSpeed = reader.NextInt();
					if(use > 0) {
						pitchBallInfo = new MiniGamePitchBallInfo();
						pitchBallInfo.type = MiniGameComboPitchType.FastCurve;
						pitchBallInfo.minSpeed = minSpeed;
						pitchBallInfo.maxSpeed = maxSpeed;
						comboPitchBall.infos.Add(pitchBallInfo);
					}

					use = reader.NextInt();
					minSpeed = reader.NextInt();
					maxSpeed = reader.NextInt();
					if(use > 0) {
						pitchBallInfo = new MiniGamePitchBallInfo();
						pitchBallInfo.type = MiniGameComboPitchType.SlowCurve;
						pitchBallInfo.minSpeed = minSpeed;
						pitchBallInfo.maxSpeed = maxSpeed;
						comboPitchBall.infos.Add(pitchBallInfo);
					}

					comboPitchBallTable.Add(combo, comboPitchBall);
				} while(reader.NextRow());
			}

			reader = new TableReader();
			if(reader.Open("TextAsset/Minigame/MinigameBatterGameCount")) {
				do {
					int stage = reader.NextInt();
					int count = reader.NextInt();
					gameCountTable.Add(stage, count);
				} while(reader.NextRow());
			}

			reader = new TableReader();
			if(reader.Open("TextAsset/Minigame/MinigameBatterPlayerGradeValue")) {
				do {
					PlayerGrade grade = reader.NextEnum<PlayerGrade>();
					float value = reader.NextFloat(0f);
					playerGradeValueTable.Add(grade, value);
				} while(reader.NextRow());
			}

			reader = new TableReader();
			if(reader.Open("TextAsset/Minigame/MinigameBatterComboScore")) {
				do {
					int combo = reader.NextInt();
					int score = reader.NextInt();
					comboScoreTable.Add(combo, score);
				} while(reader.NextRow());
			}
		}
		#endregion Method

		#region UI Control
		void ShowBattedHRResultMsg() {
			gameView.ShowBattedResultMsg("result_normal_homerun", true);
		}

		/// <summary>
		/// Chooses the text key. With no batted ball, there is one key for a touch that missed and
		/// another for no touch at all; otherwise there is one key for a G result and the foul key
		/// for the rest.
		/// </summary>
		void ShowBattedFailResultMsg(HitResult result) {
			string resultTextKey = string.Empty;
			if(result == HitResult.NONE) {				
				if(bTouchBatting) {
					resultTextKey = "mini_homerun_text05";
				} else {
					resultTextKey = "mini_homerun_text06";
				}
			} else {
				if(result == HitResult.G) {
					resultTextKey = "mini_homerun_text04";
				} else {
					resultTextKey = "result_normal_foul";
				}
			}

			gameView.ShowBattedResultMsg(resultTextKey, false);
		}

		/// <summary>
		/// Runs when the camera follow ends and shows the oldest queued result with its score and
		/// message; the homerun effect shows only for a bonus-stage homerun when no bonus balls are
		/// left.
		/// </summary>
		void OnCameraFollowEnd() {
			if(uiShowInfos.Count > 0) {
				MiniGameUIShowInfo info = uiShowInfos.Dequeue();
				if(info != null) {
					gameView.SetGameInfo_B(info.infoGame, info.addScore, info.distance, info.bBonusGame);

					switch(info.hitResult) {
						case HitResult.HR:
							if(info.bBonusGame && InfoGame.bonusBallCount == 0) {
								gameView.ShowHomerunEffect(true);
							}
							ShowBattedHRResultMsg();
							break;
						case HitResult.G:
						case HitResult.F:
							ShowBattedFailResultMsg(info.hitResult);
							break;
					}
				}
			}
		}
		#endregion


		#region Bonus Stage
		/// <summary>
		/// Switches to the bonus stage: clears the fever gauge and spray state on screen, swaps to
		/// the bonus ball count, and waits for the stage intro to finish.
		/// </summary>
		IEnumerator SetBonusStage() {
			bBonusGame = true;
			info_game.curFeverGauge = 0;
			// 스프레이 홈런 조건 초기화
			ClearSprayHomerunState();
			StartCoroutine(gameView.SetSprayHomerunState(sprayHomrunState));
			gameView.SetFeverGauge(info_game.curFeverGauge, info_game.maxFeverGauge);
			gameView.ShowDefualtBallCount(false);
			StartCoroutine(gameView.ShowBonusBallCount(true, false));
			yield return StartCoroutine(gameView.ShowBonusBallStage());
		}

		/// <summary>
		/// Builds a homerun cut scene at S4 for the two hands and plays it if the list is not
		/// empty, then starts the batter's hit animation.
		/// </summary>
		IEnumerator ShowHomeRunCutScene() {
			IngameCutSceneExtraInfo info = new IngameCutSceneExtraInfo();
			info.hitHand = batterOrigin.hitHand;
			info.pitchHand = pitcherOrigin.pitchHand;
			info.pitchLocation = PitchLocation.S4;

			TacticResult homerunResult = new TacticResult();
			homerunResult.resultCode = PaResultCode.HR;

			List<IngameCutSceneWithText> ingameCutScenes = IngameCutScenesUtils.GetCutSceneWithText(homerunResult, info);
			if(ingameCutScenes.Count > 0) {
				yield return StartCoroutine(ShowCutScene(ingameCutScenes));
				HideCutScene();
			}

			batter.SetHit();
		}
		#endregion Bonus Stage

		#region Play Method

		/// <summary>
		/// The regular phase continues while bats remain or fever is on, since fever swings do not
		/// spend remainCount. Each pitch waits for both characters to be ready and the camera to be
		/// back. Bonus balls earned along the way are then played with the same steps, and the game
		/// ends once the camera is back.
		/// </summary>
		public IEnumerator DoPlay_B() {

			while(info_game.remainCount > 0 || bFeverMode) {

				ballCatched = false;
				pitched = false;
				hitting = false;

				//Waiting For Start
				while(!(pitcher.IsReadyState() && batter.IsReadyState() && bCamMoveEnd)) {
					yield return null;
				}
				
				ResetEffect();
				
				yield return StartCoroutine(DoBatting());
				yield return StartCoroutine(DoSwingAfter_B());
			}

			if(info_game.bonusBallCount > 0) {
				yield return StartCoroutine(SetBonusStage());
			
				while(info_game.bonusBallCount > 0) {

					ballCatched = false;
					pitched = false;
					hitting = false;
					
					//Waiting For Start
					while(!(pitcher.IsReadyState() && batter.IsReadyState() && bCamMoveEnd)) {
						yield return null;
					}
					
					ResetEffect();
					
					yield return StartCoroutine(DoBatting());
					yield return StartCoroutine(DoSwingAfter_B());
				}
			}

			while(!bCamMoveEnd) {
				yield return null;
			}

			GameEnd();
		}

		/// <summary>
		/// Plays one pitch: decides golden (never in the bonus stage), pitches and starts the
		/// take-back. It then waits for either a touch, which runs the swing, or the ball ending
		/// its move with no touch.
		/// </summary>
		protected IEnumerator DoBatting() {
			bTouchBatting = false;

			bGoldenBall = (!bBonusGame && IsGoldenBallPitch()) ? true : false;
			gameView.SetHitcircleState(bGoldenBall);

			SetPitching_B();
			yield return StartCoroutine(DoTakeback());

			hitting = false;
			while(!ballCatched) {
				if(bTouchBatting) {
					yield return StartCoroutine(DoSwing_B(result == MiniGameDecision.PERFECT ? true : false));
					break;
				}
				yield return null;
			}
		}

		/// <summary>
		/// Builds the batted ball, then plays either the homerun cut scene (for a homerun on the
		/// last bonus ball, where the count is still 1 before SetInfoGame lowers it) or the plain
		/// hit animation. It then judges the swing, advances curPlayCount and readies both
		/// characters.
		/// </summary>
		IEnumerator DoSwingAfter_B() {
			gameView.ShowCircle(false);
			// 계산 후 베팅 및 홈런다세 결과 확인
			SetBattedBall();

			if(bBonusGame && mgrBattedBall.CurBattedBallPath != null) {
				if(mgrBattedBall.CurBattedBallPath.IsHR && InfoGame.bonusBallCount == 1) {
					yield return StartCoroutine(ShowHomeRunCutScene());
				} else {
					batter.SetHit();
				}
			} else {
				batter.SetHit();
			}

			JugdmentBatting_B();

			// Counted after judging, so the golden check in the next DoBatting sees the next play
			// number.
			info_game.curPlayCount++;

			pitcher.SetReady();
			batter.SetReady();
		}

		#endregion Play Method
	}
}
