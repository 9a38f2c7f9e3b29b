/*
 * Runs a mini game in two modes: in batter mode the player swings at computer pitches for score,
 * and in pitcher mode the player picks pitch type, target and timing against batters from an
 * IngameState. Init must run first to find the scene managers, load the score tables, read mode
 * data (from stage data or the serialized test fields) and place the camera. LoadingCharacter then
 * builds the characters and hooks their callbacks, and GameStart runs DoPlay. Flags such as
 * pitched, hitting, ballCatched and bCamMoveEnd are set by callbacks and polled by coroutines,
 * which is how each step waits for animations, ball flight and camera moves. Scores collect in
 * info_game.
 */
using UnityEngine;
using Valvador;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using HRBall.Common;
using HRBall.DataModel;
using HRBall.View;

namespace HRBall.Game{
	public partial class MgrMiniInGame : MonoBehaviour {

		/// <summary>
		/// Pitch kinds allowed per combo count, keyed by the first column of the combo pitch table
		/// and filled by LoadTable.
		/// </summary>
		Dictionary<int, MiniGameComboPitchBall> comboPitchBallTable = new Dictionary<int, MiniGameComboPitchBall>();
		/// <summary>
		/// Number of regular bats per test stage number; it is only read when there is no stage
		/// data.
		/// </summary>
		Dictionary<int, int> gameCountTable = new Dictionary<int, int>();
		/// <summary>
		/// Multiplier per player grade used by both batter-mode score formulas; a grade missing
		/// from the table makes the lookup throw.
		/// </summary>
		Dictionary<PlayerGrade, float> playerGradeValueTable = new Dictionary<PlayerGrade, float>();
		/// <summary>
		/// Combo bonus score per combo count; the score code reads key 20 for any combo of 20 or
		/// more, so keys 1 through 20 must all be present.
		/// </summary>
		Dictionary<int, int> comboScoreTable = new Dictionary<int, int>();
		/// <summary>
		/// Which spray homerun directions have been hit since the last clear; Init_B adds an entry
		/// for every SprayHRType value, so later index reads by an enum value find a key.
		/// </summary>
		Dictionary<SprayHRType, bool> sprayHomrunState = new Dictionary<SprayHRType, bool>();

		/// <summary>
		/// Seconds before the decision point at which the pitcher-mode swing starts and, on
		/// contact, the pitched ball is told to react; DoPitching subtracts it from the ball's
		/// arrival time at z 0.
		/// </summary>
		protected const float hitDelay = 0.04f;

		[SerializeField]
		protected GameObject prefab_Fat;
		[SerializeField]
		protected GameObject prefab_Normal;
		[SerializeField]
		protected GameObject prefab_NormalLow;
		[SerializeField]
		protected GameObject prefab_HitHomerunEffect;
		[SerializeField]
		protected GameObject prefab_HitEffect;
		
		/// <summary>
		/// Scene objects switched on for the mode in play by SetViewState, and both switched off by
		/// Reset.
		/// </summary>
		[SerializeField]
		protected GameObject batterSettings;
		[SerializeField]
		protected GameObject pitcherSettings;

		/// <summary>
		/// Anchors for the batter and the batter-view camera; the side comes from the batter's hit
		/// hand and, for switch hitters, from the pitcher's hand.
		/// </summary>
		[SerializeField]
		protected Transform leftBatterPosition;
		[SerializeField]
		protected Transform rightBatterTransform;
		[SerializeField]
		protected Transform leftBatterCamTransform;
		[SerializeField]
		protected Transform rightBatterCamTransform;
		[SerializeField]
		protected Transform pitcherCamTransform;

		/// <summary>
		/// Ball speed passed to the pitched-ball manager in batter mode; pitcherViewBallSpeed is
		/// the pitcher-mode counterpart.
		/// </summary>
		[SerializeField]
		protected float batterViewBallSpeed = 0.55f;
		/// <summary>
		/// The test fields below are read only when Init receives null stage data: they set both
		/// teams and both origins, and SetBattedBall uses the two ability fields.
		/// </summary>
		[SerializeField]
		protected PitchForm testPitchForm;
		[SerializeField]
		protected PitchHand testPitchHand;
		[SerializeField]
		protected HitForm testHitForm;
		[SerializeField]
		protected HitHand testHitHand;
		[SerializeField]
		protected BodyType testBodyType;
		[SerializeField]
		protected SkinColor testSkinColor;
		[SerializeField]
		protected PlayerGrade testGrade;
		[SerializeField]
		protected PlayerAbility testBattetAbility;
		[SerializeField]
		protected PlayerAbility testPitcherAbility;	

		[SerializeField]
		protected TeamOrigin testTeam;

		[SerializeField]
		int testStageNum = 1;
		[HideInInspector]
		public bool isBatterRhandPotision = true;

		public Camera mainCam;

		/// <summary>
		/// Play counts on which a golden ball is pitched; IsGoldenBallPitch matches them against
		/// info_game.curPlayCount.
		/// </summary>
		List<int> goldenBallPitchingInfo = new List<int>();
		protected TacticResult tacticResult = new TacticResult();
		private SimpleIngame simpleIngame;
		private IngameState ingameState;

		protected Pitcher pitcher;
		protected Batter batter;

		protected CameraController cameraControl;
		protected MgrPitchingBall mgrPitchingBall;
		protected MgrBattedBall mgrBattedBall;
		protected MgrMiniGameCutScene cutScene;

		protected FieldPosition fieldPos;
		protected PaResult paResult = new PaResult();
		/// <summary>
		/// Pooled batter objects for fat and normal body types, plus the pitcher object; they are
		/// made once, by InitCharacterObject or on first use in CreateCharacter, and reused for
		/// every later batter.
		/// </summary>
		protected GameObject bFObj;
		protected GameObject bNObj;
		protected GameObject pitcherObj;

		protected Dictionary<IngamePosition, GameObject> defenderObjs = new Dictionary<IngamePosition, GameObject>();
		protected Dictionary<Runner, GameObject> runnerObjs = new Dictionary<Runner, GameObject>();

		protected HomeAway homeAway;
		protected PaResultCode? extraEffectResult = null;

		protected MiniGameView gameView;

		protected MiniGameMode mode;
		protected MiniGameSelectLobbyData stageData;
		protected MiniGameStandingType standingType;

		protected TeamOrigin batterTeam;
		protected TeamOrigin pitcherTeam;

		protected MiniGamePlayInfo info_game = new MiniGamePlayInfo();
		protected PitchLocation pitchLocation;
		/// <summary>
		/// Touch quality from the hitting zone, written by CheckBatting; PERFECT makes DoBatting
		/// request a perfect swing.
		/// </summary>
		protected MiniGameDecision result = MiniGameDecision.MISS;

		/// <summary>
		/// False while the camera follows a batted ball and true again once the camera rewind
		/// finishes; the play loops wait on it before each pitch and before GameEnd.
		/// </summary>
		protected bool bCamMoveEnd = true;
		/// <summary>
		/// Set by the first CheckBatting during a pitch and cleared at the start of DoBatting, so
		/// only one touch per pitch counts.
		/// </summary>
		protected bool bTouchBatting;
		/// <summary>
		/// Set once by GameEnd; GetGameResult returns NONE until it is set.
		/// </summary>
		protected bool bGameEnd;

		protected Player batterPlayer;
		protected Player pitcherPlayer;

		protected PlayerOrigin batterOrigin = new PlayerOrigin();
		protected PlayerOrigin pitcherOrigin = new PlayerOrigin();

		protected bool bHomerunFollow = false;
		/// <summary>
		/// Depth of the ball at contact, or 10 when the player never touched; it is stored in the
		/// swing record and passed to the batted-ball manager.
		/// </summary>
		protected float hittingPosZ;

		/// <summary>
		/// Pitcher abilities sorted with ComparePitchingAbility; SetPitching_B reads the first and
		/// last entries, so the list must not be empty in batter mode.
		/// </summary>
		protected List<PitchingAbility> pitchingAbilities = new List<PitchingAbility>();
		/// <summary>
		/// Bonus added to every ability of the player's own side by a PLAYER_ABILITY_ALL item; it
		/// stays empty unless CheckUseIngameItem finds such an item.
		/// </summary>
		protected PlayerAbility addAbility = new PlayerAbility();

		protected GameObject hitEffect;
		protected GameObject hitHomerunEffet;

		/// <summary>
		/// ballCatched is set when the pitched ball ends its move (or by pitcher-mode judgment for
		/// balls in play), pitched when the pitcher releases, and hitting stays true until the
		/// batter's hit callback; each play loop clears all three before a pitch.
		/// </summary>
		protected bool ballCatched;
		protected bool pitched;
		protected bool hitting;

		/// <summary>
		/// Time.time when the pitcher-mode pitch animation starts; DoCatch measures the catcher's
		/// timing from it.
		/// </summary>
		protected float startChecktime;

		/// <summary>
		/// Batter-mode phase flags: fever and golden each double the distance multiplier in
		/// DefaultGameSocre, fever swings spend fever balls instead of regular bats, and bonus
		/// marks the closing bonus-ball stage.
		/// </summary>
		bool bFeverMode;
		bool bGoldenBall;
		bool bBonusGame;

		HitResult hitResult = HitResult.NONE;
		HomerunDerbyHitParam curparam = new HomerunDerbyHitParam();
		/// <summary>
		/// One record per batter-mode swing, appended in JugdmentBatting_B.
		/// </summary>
		List<HomerunDerbyHitParam> batterResultParam = new List<HomerunDerbyHitParam>();
		/// <summary>
		/// Hit results waiting to be shown: each swing that made a batted ball enqueues one, and
		/// OnCameraFollowEnd dequeues one when the camera follow ends, so the score UI appears only
		/// after the flight.
		/// </summary>
		Queue<MiniGameUIShowInfo> uiShowInfos = new Queue<MiniGameUIShowInfo>();

		public MiniGamePlayInfo InfoGame { get { return info_game; } }

		public PlayerOrigin PitcherOrigin { get { return pitcherOrigin; } }

		/// <summary>
		/// Both of these properties return the same list instance of per-swing records.
		/// </summary>
		public List<HomerunDerbyHitParam> BatterResultParam { get { return batterResultParam; } }

		public List<HomerunDerbyHitParam> HomerunDerbyGameResult { get { return batterResultParam; } }

		public List<StrikeDerbyPaResult> StrikeDerbyGameResult { get { return PitcherResultParam; } }

		/// <summary>
		/// The stage's verdict: SUCCESS once the score reaches a target score of the stage's rewards, FAIL
		/// otherwise; NONE without stage data, and while the game runs unless bEnd is false.
		/// </summary>
		public GameResult GetGameResult(bool bEnd = true) {
			if(stageData == null || (bEnd && !bGameEnd)) {
				return GameResult.NONE;
			}

			// Only the stage type matching the mode is read; reaching any single reward target
			// counts as success, so the lowest target decides.
			List<MinigameReward> rewards = mode == MiniGameMode.BATTER ? (stageData.stage as HomerunDerbyGameStage).minigameRewards : (stageData.stage as StrikeDerbyGameStage).minigameRewards;
			return rewards.Exists(r => info_game.score >= r.targetScore) ? GameResult.SUCCESS : GameResult.FAIL;
		}

		void Start () {		
		}

		#region Update/LateUpdate
		void Update() {
			// While the player picks a pitch target, only the first touch's Began phase is tested,
			// and only when the view allows picking.
			if(Picking) {
				if(!gameView.IsPossiblePicking())
					return;

				if(Input.touchCount > 0) {
					Touch t = Input.GetTouch(0);
					if(t.phase == TouchPhase.Began){
						CheckPicking(Input.GetTouch(0).position);
					}
				}
			}
		}

		#endregion Update/LateUpdate

		#region Initialize
		/// <summary>
		/// Reads the batter-mode setup: the regular bat count, the golden pitch numbers from the
		/// start response, both players and teams, and the sorted pitch list. Without stage data it
		/// reads gameCountTable, which LoadTable fills before Init calls this, and puts golden
		/// balls on plays 2 and 5.
		/// </summary>
		void Init_B() {
			if(stageData != null) {			
				MiniGameStartRespone_B miniGameStartRespone = stageData.respone as MiniGameStartRespone_B;
				goldenBallPitchingInfo = miniGameStartRespone.goldenBallPitchings;

				info_game.maxPlayCount = (stageData.stage as HomerunDerbyGameStage).regualrBats;
				info_game.remainCount = info_game.maxPlayCount;
				batterPlayer = stageData.myPlayer;
				pitcherPlayer = (stageData.stage as HomerunDerbyGameStage).aiPlayer;
				batterOrigin = batterPlayer.PlayerOrigin;
				pitcherOrigin = pitcherPlayer.PlayerOrigin;
				batterTeam = CommonData.team.preferedTeam.Value;
				pitcherTeam = pitcherOrigin.teamOrigin;
				
				// The list is copied before sorting so the order SetPitching_B relies on does not
				// reorder the pitcher's own list.
				pitchingAbilities = new List<PitchingAbility>(pitcherOrigin.pitchingAbilities);
				pitchingAbilities.Sort(new ComparePitchingAbility());

				CheckUseIngameItem();
			} else {
				info_game.maxPlayCount = gameCountTable[testStageNum];
				info_game.remainCount = gameCountTable[testStageNum];
				goldenBallPitchingInfo.Add(2);
				goldenBallPitchingInfo.Add(5);
			}

			// Adds a false entry per direction; Add throws on a repeated key, so this expects one
			// Init per instance.
			foreach(SprayHRType type in Enum.GetValues(typeof(SprayHRType))) {
				sprayHomrunState.Add(type, false);
			}

			if(gameView != null) {
				gameView.SetGameInfo_B(info_game, 0, 0.0f, false);			
			}
		}

		/// <summary>
		/// The player's batter is the home side and the computer pitcher the away side.
		/// </summary>
		void LoadingCharacter_B() {
			CreateCharacter(batterTeam, HomeAway.HOME, CustomizeCharacterType.BATTER);
			CreateCharacter(pitcherTeam, HomeAway.AWAY, CustomizeCharacterType.PITCHER);
		}

		public bool Picking { get; private set; }

		protected SelectPitchInfo selectPitchInfo = new SelectPitchInfo();

		public SelectPitchInfo SelectPitch { get { return selectPitchInfo; } }

		[SerializeField]
		protected GameObject pickingBox;

		[SerializeField]
		protected float pitcherViewBallSpeed = 0.8f;

		[SerializeField]
		int total_PitcherPlayCount = 9;

		protected Catcher catcher;
		protected Judgment judgment;

		/// <summary>
		/// Sets the play count to total_PitcherPlayCount. With stage data, the batter comes from
		/// the away team and the player's own team pitches; both origins and the pitch list come
		/// from ingameState.
		/// </summary>
		void Init_P() {
			info_game.maxPlayCount = total_PitcherPlayCount;
			info_game.remainCount = total_PitcherPlayCount;

			if(stageData != null) {			
				batterTeam = simpleIngame.awayTeam.preferedTeam.Value;
				pitcherTeam = CommonData.team.preferedTeam.Value;
				batterOrigin = ingameState.Batter.PlayerOrigin;
				pitcherOrigin = ingameState.Pitcher.PlayerOrigin;

				pitchingAbilities = new List<PitchingAbility>(ingameState.Pitcher.pitchingAbilities);
				pitchingAbilities.Sort(new ComparePitchingAbility());

				CheckUseIngameItem();
			}

			if(gameView != null) {
				gameView.SetGameInfo_P(info_game, 0);			
			}
		}

		/// <summary>
		/// The catcher's look uses the ingame pitcher's origin when there is stage data and the
		/// test pitcher origin otherwise; the catcher and judgment objects that SetViewState hid
		/// are shown again here.
		/// </summary>
		void LoadingCharacter_P() {
			PlayerOrigin pitcherPlayerOrigin = new PlayerOrigin();
			if(stageData != null) {
				pitcherPlayerOrigin = ingameState.Pitcher.PlayerOrigin;
			} else {
				pitcherPlayerOrigin = pitcherOrigin;
			}
			
			CreateCharacter(batterTeam, HomeAway.AWAY, CustomizeCharacterType.BATTER);
			CreateCharacter(pitcherTeam, HomeAway.HOME, CustomizeCharacterType.PITCHER);

			if(catcher != null) {
				catcher.gameObject.SetActive(true);
				catcher.SetCustomize(pitcherPlayerOrigin,  pitcherTeam, HomeAway.HOME, CustomizeCharacterType.CATCHER);
			}

			if(judgment != null) {
				judgment.gameObject.SetActive(true);
				judgment.SetStart();
			}
		}

		#endregion Initialize

		#region Character Control
		/// <summary>
		/// Dresses a pooled object as batter or pitcher and places it. Anonymous batters always use
		/// the normal-body object, while named ones pick the fat or normal object by body type. The
		/// Customize component sets the looks, and the Batter or Pitcher component is kept in
		/// batter or pitcher for the play code.
		/// </summary>
		protected void CreateCharacter(TeamOrigin preferedTeam, HomeAway homeAway, CustomizeCharacterType customizeType) {
			Customize customize = null;			
			GameObject obj = null;


			bool bAnonymous = false;
			switch(customizeType) {
				case CustomizeCharacterType.BATTER:
					if(mode == MiniGameMode.BATTER) {
						bAnonymous = batterPlayer != null && batterPlayer.IsAnonymous;
					} else {
						bAnonymous = ingameState.Batter.IsAnonymous;
					}

					if(!bAnonymous) {
						switch(batterOrigin.bodyType) {
							case BodyType.SMALLFAT:
							case BodyType.NORMALFAT:
							case BodyType.TALLFAT:
								if(bFObj == null) {
									bFObj = Instantiate(prefab_Fat) as GameObject;
								}
								obj = bFObj;
							break;
							case BodyType.SMALL:
							case BodyType.NORMAL:
							case BodyType.TALL:
								if(bNObj == null) {
									bNObj = Instantiate(prefab_Normal) as GameObject;
								}
								obj = bNObj;
							break;
						}
					} else {
						if(bNObj == null) {
							bNObj = Instantiate(prefab_Normal) as GameObject;
						}
						obj = bNObj;
					}

					if(!obj.activeInHierarchy) {
						obj.SetActive(true);
					}

					customize = obj.GetComponent<Customize>();
					customize.SetCustomize(batterOrigin, preferedTeam, homeAway, customizeType, bAnonymous, pitcherOrigin.pitchHand);
					batter = obj.GetComponent<Batter>();					
				break;
				case CustomizeCharacterType.PITCHER:

					if(mode == MiniGameMode.BATTER) {
						bAnonymous = pitcherPlayer != null && pitcherPlayer.IsAnonymous;
					} else {
						bAnonymous = ingameState.Pitcher.IsAnonymous;
					}

					if(pitcherObj == null) {
						pitcherObj = Instantiate(prefab_Normal) as GameObject;
					}
					if(!pitcherObj.activeInHierarchy) {
						pitcherObj.SetActive(true);
					}

					customize = pitcherObj.GetComponent<Customize>();
					customize.SetCustomize(pitcherOrigin, preferedTeam, homeAway, customizeType, bAnonymous);
					pitcher = pitcherObj.GetComponent<Pitcher>();

					break;
			}

			// Placement reads batterOrigin and pitcherOrigin, so both must be set before this
			// call.
			SetPositionCharacter(customizeType, batterOrigin.hitHand, pitcherOrigin.pitchHand);
		}

		/// <summary>
		/// Parents the character to its anchor and zeroes its local pose so it takes the anchor's
		/// position. A switch hitter facing a right-handed pitcher goes to the right anchor and
		/// otherwise to the left one; the pitcher goes to the field position for P.
		/// </summary>
		protected void SetPositionCharacter(CustomizeCharacterType type, HitHand hitHand, PitchHand pitchHand) {
			switch(type) {
				case CustomizeCharacterType.BATTER:
					switch(hitHand) {
						case HitHand.LEFT:
							batter.transform.parent = leftBatterPosition;
							isBatterRhandPotision = false;
							break;
						case HitHand.RIGHT:
							batter.transform.parent = rightBatterTransform;
							isBatterRhandPotision = true;
							break;
						case HitHand.SWITCH:
							if(pitchHand == PitchHand.RIGHT) {
								batter.transform.parent = rightBatterTransform;
								isBatterRhandPotision = true;
							} else {
								batter.transform.parent = leftBatterPosition;
								isBatterRhandPotision = false;
							}
							break;
					}

					batter.transform.localPosition = Vector3.zero;
					batter.transform.localRotation = Quaternion.identity;
					break;
				case CustomizeCharacterType.PITCHER:
					pitcher.transform.parent = fieldPos.GetFieldTransform(IngamePosition.P);
					pitcher.transform.localPosition = Vector3.zero;
					pitcher.transform.localRotation = Quaternion.identity;
					break;
			}
		}

		/// <summary>
		/// Batter mode uses a 70 degree field of view from the batter-side camera anchor, chosen
		/// the same way as the batter's side; pitcher mode uses a narrow 12 degree view from the
		/// pitcher anchor. Zeroing the local transform makes the camera match the anchor exactly.
		/// </summary>
		protected void SetPositionCamera(HitHand hitHand, PitchHand pitchHand) {
			if(mode == MiniGameMode.BATTER) {
				mainCam.fieldOfView = 70;
				switch(hitHand) {
					case HitHand.LEFT:
						mainCam.transform.parent = leftBatterCamTransform;
						break;
					case HitHand.RIGHT:
						mainCam.transform.parent = rightBatterCamTransform;
						break;
					case HitHand.SWITCH:
						if(pitchHand == PitchHand.RIGHT) {
							mainCam.transform.parent = rightBatterCamTransform;
						} else {
							mainCam.transform.parent = leftBatterCamTransform;
						}
						break;
				}
			} else {
				mainCam.fieldOfView = 12;
				mainCam.transform.parent = pitcherCamTransform;
			}
			mainCam.transform.localPosition = Vector3.zero;
			mainCam.transform.localRotation = Quaternion.identity;
			mainCam.transform.localScale = Vector3.one;
		}

		#endregion Character Control

		#region Set Callback

		/// <summary>
		/// Hides the catcher and judgment objects, places the camera, hooks the end-of-move
		/// callback, sets the ball speed for the mode and shows only the matching settings object.
		/// Init calls it last, after the origins it reads are set.
		/// </summary>
		void SetViewState() {
			if(catcher != null) {
				catcher.gameObject.SetActive(false);
			}

			if(judgment != null) {
				judgment.gameObject.SetActive(false);
			}

			if(cameraControl == null) {
				cameraControl = GameObject.FindObjectOfType<CameraController>();
			}

			SetPositionCamera(batterOrigin.hitHand, pitcherOrigin.pitchHand);

			// OnPichingBallMoveEnd sets ballCatched, which the play loops poll.
			mgrPitchingBall.onMoveEnd = OnPichingBallMoveEnd;
			mgrPitchingBall.SetBallSpeed(mode == MiniGameMode.BATTER ? batterViewBallSpeed : pitcherViewBallSpeed);

			batterSettings.SetActive(mode == MiniGameMode.BATTER ? true : false);
			pitcherSettings.SetActive(mode == MiniGameMode.PITCHER ? true : false);
		}

		#endregion Set Callback

		#region Battedball, Pitchingball Control

		/// <summary>
		/// Builds the batted-ball path from the contact point, using z 10 when there was no touch.
		/// With stage data, the item bonus is added only to the player's own side: the batter in
		/// batter mode and the pitcher in pitcher mode.
		/// </summary>
		protected virtual void SetBattedBall() {
			hittingPosZ = !bTouchBatting ? 10.0f : mgrPitchingBall.GetCurrentPosiionZ();

			PlayerAbility p1PlayerAbility, p2PlayerAbility;
			if(stageData != null) {
				p1PlayerAbility = mode == MiniGameMode.BATTER ? PlayerAbility.Sum(new PlayerAbility[] { batterPlayer.currentAbility, addAbility }) : batterPlayer.currentAbility;
				p2PlayerAbility =  mode == MiniGameMode.PITCHER ? PlayerAbility.Sum(new PlayerAbility[] { pitcherPlayer.currentAbility, addAbility }) : pitcherPlayer.currentAbility;
			} else {
				p1PlayerAbility = testBattetAbility;
				p2PlayerAbility = testPitcherAbility;
			}

			mgrBattedBall.SetBattedBall(mgrPitchingBall.CurDecisionPos, p1PlayerAbility, p2PlayerAbility, hittingPosZ, isBatterRhandPotision);
		}

		/// <summary>
		/// Shows the batted ball and a hit or homerun effect at the contact point, but only when a
		/// path exists. In batter mode it clears bCamMoveEnd and starts the camera follow, which
		/// OnRewindFinished later reverses. In the bonus stage the zoom runs only on a fair ball
		/// when bonusBallCount is already 0, which is the last bonus ball because JugdmentBatting_B
		/// lowers the count before calling this.
		/// </summary>
		protected void ShowBattedBall(bool bCreateEffect = true) {
			mgrPitchingBall.Reset();

			if(mgrBattedBall.CurBattedBallPath != null) {
				mgrBattedBall.ShowBattedBall();

				if(bCreateEffect) {
					GameObject effect = PaResultCodeUtils.IsHR(paResult.code) ? hitHomerunEffet : hitEffect;
					effect.transform.position = mgrPitchingBall.CurDecisionPos;
					effect.SetActive(true);
				}

				if(mode == MiniGameMode.BATTER) {
					bCamMoveEnd = false;
					bool bDoZoomEffect = bBonusGame && mgrBattedBall.CurBattedBallPath.IsFair && InfoGame.bonusBallCount == 0;
					StartCoroutine(cameraControl.FollowLookAt(mgrBattedBall.CurBall.transform, mgrBattedBall.CurBattedBall, bDoZoomEffect));					

					if(bBonusGame) {
						gameView.ShowCircle(false);
					}
				}	
			}
		}

		/// <summary>
		/// Pitcher-mode variant: the batted-ball manager builds the flight from the tactic result
		/// and the contact point, and the effect shows only if that produced a ball.
		/// </summary>
		protected void ShowBattedBall(TacticResult tacticResult, bool bCreateEffect = true) {
			mgrPitchingBall.Reset();

			mgrBattedBall.ShowBattedBall(tacticResult, mgrPitchingBall.CurDecisionPos);

			if(mgrBattedBall.CurBall != null) {
				if(bCreateEffect) {
					GameObject effect = PaResultCodeUtils.IsHR(paResult.code) ? hitHomerunEffet : hitEffect;
					effect.transform.position = mgrPitchingBall.CurDecisionPos;
					effect.SetActive(true);
				}
			}
		}

		#endregion Battedball, Pitchingball Control

		#region Effect Control

		public void ResetEffect() {
			if(hitEffect != null) {
				hitEffect.SetActive(false);
			}

			if(hitHomerunEffet != null) {
				hitHomerunEffet.SetActive(false);
			}
		}

		/// <summary>
		/// Plays the cut scene and yields until it ends. The offense side matches how the
		/// characters were created: home in batter mode and away in pitcher mode.
		/// </summary>
		protected IEnumerator ShowCutScene(List<IngameCutSceneWithText> cutSceneWithTexts) {
			HomeAway offense = mode == MiniGameMode.BATTER ? HomeAway.HOME : HomeAway.AWAY;
			cutScene.ShowCutScene(cutSceneWithTexts, batterOrigin, pitcherOrigin, offense, batterTeam, pitcherTeam);
			while(cutScene.IsPlay) {
				yield return null;
			}
		}

		protected void HideCutScene() {
			if(cutScene.Show) {
				cutScene.HideCutScene();
			}
			gameView.ShowHomerunEffect(false);
			HideCutSceneFostEffect();
		}

		public void ShowCutSceneWithText(IngameCutSceneWithText cutSceneWithText) {
			gameView.ShowCutSceneWithText(cutSceneWithText);
		}

		public void ShowCutSceneFostEffect(AnimationEvent param) {
			gameView.ShowCutSceneFostEffect(param);
		}

		public void HideCutSceneFostEffect() {
			gameView.HideCutSceneFostEffect();
		}

		/// <summary>
		/// Shows the type and speed of the last pitch and waits until the view reports that the
		/// display is done.
		/// </summary>
		protected IEnumerator ShowBallSpeed() {
			gameView.ShowBallSpeed(mgrPitchingBall.PitchType, mgrPitchingBall.Velocity);
			while(!gameView.ShowBallSpeedEnd) {
				yield return null;
			}
		}

		/// <summary>
		/// The bGameEnd guard keeps repeat calls from replaying the end screen, and setting it lets
		/// GetGameResult report a verdict.
		/// </summary>
		protected void GameEnd() {
			if(!bGameEnd) {
				bGameEnd = true;
				StartCoroutine(gameView.ShowGameEnd());

				if(mode == MiniGameMode.BATTER) {
					batter.SetGameover();
				}
			}
		}
		#endregion Effect Control

		#region Checking method
		/// <summary>
		/// For each PLAYER_ABILITY_ALL item, reads its value from the start response and adds it to
		/// every ability type in a fresh addAbility, so with several such items the last one
		/// processed wins. It needs non-null stageData; both callers check this.
		/// </summary>
		protected void CheckUseIngameItem() {
			if(stageData.useItems.Count > 0) {
				foreach(IngameItem item in stageData.useItems) {
					if(item.effectType == IngameItemEffectType.PLAYER_ABILITY_ALL) {
						// The value is looked up by effect type, so every item of this type reads
						// the same entry.
						int addAbilityValue = (int)stageData.respone.usedIngameItemTypes[item.effectType];
						List<PlayerAbilityType> allAbilityTypes = new List<PlayerAbilityType>();
						foreach(PlayerAbilityType abilityType in Enum.GetValues(typeof(PlayerAbilityType))) {
							allAbilityTypes.Add(abilityType);
						}
						addAbility = new PlayerAbility();
						addAbility.Add(allAbilityTypes, addAbilityValue);
					}
				}
			} 
		}
		#endregion Checking method

		#region Callback method
		/// <summary>
		/// Batter animation callback that ends the wait loops in DoSwing_B and DoSwing_P.
		/// </summary>
		void OnHitting() {
			hitting = false;
		}

		/// <summary>
		/// Pitcher release callback: sets pitched, which DoTakeback and DoPitching wait for, then
		/// shows the ball for the mode.
		/// </summary>
		protected virtual void OnStartPitching(PitchType type) {
			pitched = true;

			switch(mode) {
				case MiniGameMode.BATTER:
					StartPitching_B(type);
					break;
				default:
					StartPitching_P(type);
					break;
			}
		}

		void OnPichingBallMoveEnd() {
			ballCatched = true;
		}

		void OnRewindFinished() {
			bCamMoveEnd = true;
		}
		#endregion Callback method

		#region DoPlay Method
		public IEnumerator DoPlay() {
			switch(mode) {
			case MiniGameMode.BATTER:
				yield return StartCoroutine(DoPlay_B());
				break;
			default:
				yield return StartCoroutine(DoPlay_P());
				break;
			}
		}
		/// <summary>
		/// Starts the batter's take-back so it finishes as the ball reaches the decision point.
		/// After release it waits until the remaining decision time drops below the take-back
		/// animation time; for example, with 0.3 s of animation it fires once less than 0.3 s
		/// remain.
		/// </summary>
		protected IEnumerator DoTakeback() {
			//꽂을 체크
			while(!pitched) {
				yield return null;
			}

			while(mgrPitchingBall.DecisionTimeRemain >= batter.takeBackAniTime) {
				yield return null;
			}

			batter.SetTakeback();
		}

		/// <summary>
		/// Creates the pooled characters hidden at y -50 and the two hit effects, so
		/// CreateCharacter and the effect code only reuse them; each one is skipped if it already
		/// exists.
		/// </summary>
		public IEnumerator InitCharacterObject(){
			if(bFObj == null){
				bFObj = Instantiate(prefab_Fat, new Vector3(0, -50, 0), Quaternion.identity) as GameObject;
				bFObj.SetActive(false);
			}
			
			if(bNObj == null){
				bNObj = Instantiate(prefab_Normal, new Vector3(0, -50, 0), Quaternion.identity) as GameObject;
				bNObj.SetActive(false);
			}

			if(pitcherObj == null){
				pitcherObj = Instantiate(prefab_Normal, new Vector3(0, -50, 0), Quaternion.identity) as GameObject;
				pitcherObj.SetActive(false);
			}

			if(hitEffect == null) {
				hitEffect = GameObject.Instantiate(prefab_HitEffect) as GameObject;
			}
			
			if(hitHomerunEffet == null) {
				hitHomerunEffet = GameObject.Instantiate(prefab_HitHomerunEffect) as GameObject;
			}

			yield return null;
		}

		/// <summary>
		/// Sets up a run, and the order matters. Scene managers are found and camera callbacks
		/// registered, then LoadTable fills the tables Init_B may read, then the mode setup fills
		/// teams and origins. The test block then overrides these when stageData is null, and
		/// SetViewState goes last because it reads the hand fields. simpleIngame and ingameState
		/// are needed in pitcher mode with stage data.
		/// </summary>
		public void Init(MiniGameMode mode, MiniGameSelectLobbyData stageData, SimpleIngame simpleIngame = null, IngameState ingameState = null) {
			this.mode = mode;
			this.stageData = stageData;
			this.simpleIngame = simpleIngame;
			this.ingameState = ingameState;

			cameraControl = GameObject.FindObjectOfType<CameraController>();
			mgrPitchingBall = GameObject.FindObjectOfType<MgrPitchingBall>();
			mgrBattedBall = GameObject.FindObjectOfType<MgrBattedBall>();
			cutScene = GameObject.FindObjectOfType<MgrMiniGameCutScene>();
			gameView = GameObject.FindObjectOfType<MiniGameView>();

			if(cameraControl != null) {
				cameraControl.onRewindFinished = OnRewindFinished;
				cameraControl.onFollowEnd = OnCameraFollowEnd;
			}

			if(catcher == null) {
				catcher = GameObject.FindObjectOfType<Catcher>();
			}

			if(judgment == null) {
				judgment = GameObject.FindObjectOfType<Judgment>();
			}

			if(fieldPos == null) {
				fieldPos = GameObject.FindObjectOfType<FieldPosition>();
			}

			extraEffectResult = null;

			LoadTable();

			switch(mode) {
				case MiniGameMode.BATTER:
					Init_B();
					break;
				default:
					Init_P();
					break;
			}

			// Test setup: both sides use the test team and test origins, and the pitcher gets a
			// fixed list of eight pitch kinds with set speeds, sorted the same way as the real
			// list.
			if(stageData == null) {
				batterTeam = testTeam;
				pitcherTeam = testTeam;

				batterOrigin.hitHand = testHitHand;
				batterOrigin.hitForm = testHitForm;
				batterOrigin.bodyType = testBodyType;
				batterOrigin.skinColor = testSkinColor;
				batterOrigin.grade = testGrade;

				pitcherOrigin.pitchForm = testPitchForm;
				pitcherOrigin.pitchHand = testPitchHand;
				pitcherOrigin.bodyType = testBodyType;
				pitcherOrigin.skinColor = testSkinColor;
				pitcherOrigin.pitchingAbilities = new List<PitchingAbility>();

				PitchingAbility fastBall = new PitchingAbility();
				fastBall.type = PitchType.FASTBALL;
				fastBall.velocity = 150;
				pitcherOrigin.pitchingAbilities.Add(fastBall);

				PitchingAbility curveBall = new PitchingAbility();
				curveBall.type =  PitchType.CURVEBALL;
				curveBall.velocity = 110;
				pitcherOrigin.pitchingAbilities.Add(curveBall);
				
				PitchingAbility slider = new PitchingAbility();
				slider.type =  PitchType.SLIDER;
				slider.velocity = 120;
				pitcherOrigin.pitchingAbilities.Add(slider);

				PitchingAbility changeUp = new PitchingAbility();
				changeUp.type =  PitchType.CHANGEUP;
				changeUp.velocity = 123;
				pitcherOrigin.pitchingAbilities.Add(changeUp);

				PitchingAbility forkBall = new PitchingAbility();
				forkBall.type =  PitchType.FORKBALL;
				forkBall.velocity = 100;
				pitcherOrigin.pitchingAbilities.Add(forkBall);

				PitchingAbility cutter = new PitchingAbility();
				cutter.type =  PitchType.CUTTER;
				cutter.velocity = 120;
				pitcherOrigin.pitchingAbilities.Add(cutter);

				PitchingAbility sinker = new PitchingAbility();
				sinker.type = PitchType.SINKER;
				sinker.velocity = 140;
				pitcherOrigin.pitchingAbilities.Add(sinker);

				PitchingAbility shuuto = new PitchingAbility();
				shuuto.type =  PitchType.SHUUTO;
				shuuto.velocity = 150;
				pitcherOrigin.pitchingAbilities.Add(shuuto);

				pitchingAbilities = new List<PitchingAbility>(pitcherOrigin.pitchingAbilities);
				pitchingAbilities.Sort(new ComparePitchingAbility());
			}

			SetViewState();
		}

		/// <summary>
		/// Builds the characters for the mode, then hooks the pitcher release and batter hit
		/// callbacks; it must run after Init and before GameStart.
		/// </summary>
		public IEnumerator LoadingCharacter() {
			switch(mode) {
				case MiniGameMode.BATTER:
					LoadingCharacter_B();
					break;
				default:
					LoadingCharacter_P();
					break;
			}
			
			pitcher.onStartPitching = OnStartPitching;
			batter.onHitting = OnHitting;
			yield return null;
		}

		public void GameStart() {
			StartCoroutine(DoPlay());
		}

		/// <summary>
		/// Returns the characters to their anchors, hides them and the settings objects, resets the
		/// catcher, and closes any cut scene and effects. Setting bCamMoveEnd means a later play
		/// loop does not wait on the camera. Batter, pitcher and catcher must all exist.
		/// </summary>
		public void Reset() {
			batter.Reset();
			batter.transform.localPosition = Vector3.zero;
			batter.transform.localRotation = Quaternion.identity;

			pitcher.transform.localPosition = Vector3.zero;
			pitcher.transform.localRotation = Quaternion.identity;

			batter.gameObject.SetActive(false);
			pitcher.gameObject.SetActive(false);

			batterSettings.SetActive(false);
			pitcherSettings.SetActive(false);

			catcher.Reset();

			HideCutScene();
			bCamMoveEnd = true;
			ResetEffect();
		}
		#endregion DoPlay Method

		#region 타격 관련
		/// <summary>
		/// Starts the batter's swing toward the ball's pitch location, then waits for OnHitting to
		/// clear hitting.
		/// </summary>
		protected IEnumerator DoSwing_B(bool perfect = false) {
			hitting = true;
			batter.SetBatting(mgrPitchingBall.PitchLocation, perfect);

			while(hitting) {
				yield return null;
			}
		}
		#endregion
	}
}
