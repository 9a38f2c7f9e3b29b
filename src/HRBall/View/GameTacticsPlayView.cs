/*
 * Runs the tactics screen of a league game. It builds the match state, shows a loading panel while
 * uniforms, sounds and characters load, plays a matchup notice, and then starts the game manager's
 * plate-appearance coroutine. After that, public Show/Set methods here display each phase: pitch
 * choice, timing bar, strike zone, results and substitutions. Button handlers and tween-finished
 * callbacks report the player's input through flags such as SelectBallEnd, PitchTimingEnd and
 * ShowBallSpeedEnd. Result and score panels run as coroutines that wait on bTweenResult and
 * bTweenScorePannel, which the tween callbacks clear. GotoGamePlayView clears marks and sounds and
 * passes the same IngameState on to GamePlayView.
 */
using HRBall;
using HRBall.Common;
using HRBall.Components;
using HRBall.DataModel;
using HRBall.Game;
using HRBall.Popup;
using HRBall.Simulation;
using Valvador;
using Valvador.Data;
using Valvador.LitJson;
using Valvador.NGUI;
using Valvador.Resource;
using Valvador.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace HRBall.View
{
	/// <summary>
	/// Most methods branch on viewType, which SetInfo sets to Batter when the side on offense is
	/// myTeam and to Pitcher otherwise.
	/// </summary>
	public class GameTacticsPlayView : UIView
	{
		[SerializeField]
		protected SelectPitchBallControl selectPitchBallControl;

		[SerializeField]
		protected GameObject selectPitchZone;

		[SerializeField]
		protected PitchTimingControl pitchTimingControl;

		[SerializeField]
		protected GameObject prefabBallMark;

		[SerializeField]
		protected PreviewPitchBall previewPitchBall;

		[SerializeField]
		protected Hitcircle_N hitCircle;

		[SerializeField]
		protected UITweener[] tweenChangePlayers;

		[SerializeField]
		protected ChangeSubSkillControl subSkillControl;

		/// <summary>
		/// Looked up and initialised in LoadIngameResource, so MgrGameDoPA and every handler that
		/// writes a tactic or pitch choice depends on that coroutine having run first.
		/// </summary>
		protected MgrInGame mgrGame;

		protected LeagueGameData leagueGameData;

		protected IngameState ingameState;

		/// <summary>
		/// Found once in Show and kept for later shows of the view.
		/// </summary>
		protected MgrInGameController mgrInGameController;

		/// <summary>
		/// True while the ResultState or HomerunImage tween runs; TweenResultState, the finish
		/// callback of both, clears it and ends the waits in ShowHomerunImage and ShowAddScoreInfo.
		/// </summary>
		protected bool bTweenResult;

		/// <summary>
		/// Set by ShowAddScoreInfo before the score panel slides in, and cleared by
		/// TweenScorePannel when the panel's TweenPosition finishes.
		/// </summary>
		protected bool bTweenScorePannel;

		protected InGameViewType viewType;

		protected PitchLocation location;

		/// <summary>
		/// The "Select" highlight child of the tactic or AUTO button picked last; it is hidden
		/// before a new choice is marked.
		/// </summary>
		protected GameObject selectObj;

		/// <summary>
		/// A single instance of prefabBallMark under StrikeZone, created on the first AddBallMark
		/// and then moved and reused.
		/// </summary>
		protected GameObject ballMark;

		/// <summary>
		/// Objects that RemoveAllBallMark destroys and removes.
		/// </summary>
		protected List<GameObject> ballMarkObj = new List<GameObject>();

		/// <summary>
		/// Cached "BallTrail" object, looked up on first use by each trail method.
		/// </summary>
		protected GameObject ballTrailObj;

		/// <summary>
		/// Cleared by ShowSelectBall(true); set by OnClickSelectBall or the defensive AUTO button.
		/// </summary>
		protected bool bSelectBallEnd;

		protected bool bPitchTimingEnd;

		protected bool bShowBallSpeedEnd;

		/// <summary>
		/// SetInfo keeps the buttons locked and holds back the plate appearance until
		/// TweenEnd_Notice sets this.
		/// </summary>
		protected bool bTweenEndNotice;

		protected bool bEndDoPA;

		protected HomeAway myTeam;

		protected SimpleIngame simpleIngame;

		/// <summary>
		/// Scratch viewport position. Each placement method overwrites it and reads it back only
		/// within the same call.
		/// </summary>
		protected Vector3 mainCamViewprotPos = Vector3.zero;

		/// <summary>
		/// Away and home scores as last written to the top labels by SetTopInfo; SetScorePannel
		/// counts up from these values to the state's current scores.
		/// </summary>
		protected int curAwayScore;

		protected int curHomeScore;

		protected bool bSelectedBackClick;

		protected bool tweenEnd_ChangePlayer;

		/// <summary>
		/// Pixel sizes of text images keyed by name, read from TextAsset/ImageTextInfo.txt in
		/// SetInfo; names with no entry keep their texture's own size.
		/// </summary>
		protected List<ImageTextInfo> imageTextInfos = new List<ImageTextInfo>();

		/// <summary>
		/// Cached lazily by the cut-scene effect methods.
		/// </summary>
		private UITexture fostEffect;

		/// <summary>
		/// Write-only; the value is stored in bEndDoPA.
		/// </summary>
		public bool EndDoPA
		{
			set
			{
				this.bEndDoPA = value;
			}
		}

		/// <summary>The league game played, which GamePlayView goes on with.</summary>
		public LeagueGameData LeagueGameData
		{
			get
			{
				return this.leagueGameData;
			}
		}

		/// <summary>
		/// Becomes true once the pitching player taps the timing bar, and is cleared when the bar
		/// is shown again.
		/// </summary>
		public bool PitchTimingEnd
		{
			get
			{
				return this.bPitchTimingEnd;
			}
		}

		/// <summary>
		/// True after a pitch type is picked or the defensive AUTO button is pressed.
		/// </summary>
		public bool SelectBallEnd
		{
			get
			{
				return this.bSelectBallEnd;
			}
		}

		/// <summary>
		/// True once the BallSpeed scale tween that ShowBallSpeed starts has finished.
		/// </summary>
		public bool ShowBallSpeedEnd
		{
			get
			{
				return this.bShowBallSpeedEnd;
			}
		}

		/// <summary>
		/// True after the back button is pressed while mgrGame.Picking is set; ShowSelectBall(true)
		/// clears it.
		/// </summary>
		public bool SelectedBackClick
		{
			get
			{
				return this.bSelectedBackClick;
			}
		}

		/// <summary>
		/// The view the loading scene opens for a league game: the match state from the start reply's game.
		/// </summary>
		public virtual void Show(LeagueGameData leagueGameData)
		{
			// Builds a fresh state from the start reply's ingame snapshot; the two-argument
			// overload accepts a state that already exists.
			IngameState ingameState = new IngameState();
			ingameState.Initialize(leagueGameData.leagueStartData.ingame);
			this.Show(leagueGameData, ingameState);
		}

		/// <summary>
		/// The fields must be set before SetInfo starts, because SetInfo, LoadIngameResource and
		/// the draw callbacks all read myTeam, simpleIngame and ingameState.
		/// </summary>
		public void Show(LeagueGameData leagueGameData, IngameState ingameState)
		{
			this.myTeam = leagueGameData.myTeam;
			this.simpleIngame = leagueGameData.leagueStartData.ingame;
			this.leagueGameData = leagueGameData;
			this.ingameState = ingameState;
			SingletonMonoBehaviour<IngameCaster>.Instance.Init(ingameState, this.myTeam);
			// The loading panel goes up first; LoadIngameResource hides it when progress reaches
			// 100%.
			this.Find("Loading").SetActive(true);
			this.ShowLayer();
			if (this.mgrInGameController == null)
			{
				this.mgrInGameController = UnityEngine.Object.FindObjectOfType<MgrInGameController>();
			}
			// Characters are created in a separate coroutine running alongside SetInfo; neither
			// coroutine waits for the other here.
			base.StartCoroutine(this.mgrInGameController.CreateCharacters(IngameType.League));
			this.mgrInGameController.SetActive(true);
			base.StartCoroutine(this.SetInfo());
		}

		/// <summary>
		/// Runs once per view. It wires the buttons and tween callbacks, and sets the tactics grid
		/// to draw each item through OnDrawTacticsBtn and route item clicks to OnClickTacticsBtn.
		/// </summary>
		protected override void OnFirstShow()
		{
			EventDelegate.Add(this.Find<UIButton>("BottomInfo/DetailBtn").onClick, new EventDelegate.Callback(this.OnClickDetailBtn));
			EventDelegate.Add(this.Find<UIButton>("BottomInfo/Offensive_AUTO").onClick, new EventDelegate.Callback(this.OnClickOffensiveTacticsBtn_Auto));
			EventDelegate.Add(this.Find<UIButton>("BottomInfo/Defensive_AUTO").onClick, new EventDelegate.Callback(this.OnClickDefensiveTacticsBtn_Auto));
			EventDelegate.Add(this.Find<UIButton>("PitchZone/BackBtn").onClick, new EventDelegate.Callback(this.OnClickSelectedBackBtn));
			EventDelegate.Add(this.Find<UIEventTrigger>("TouchBtn").onPress, new EventDelegate.Callback(this.OnPressHitting));
			EventDelegate.Add(this.Find<UIEventTrigger>("PicthTimingControl/btn_ControlBarTouch").onPress, new EventDelegate.Callback(this.OnPressPitchTimingBar));
			DataGridPanel tacticsGrid = this.Find<DataGridPanel>("BottomInfo/Tatics/Grid");
			DataEvents dataEvents = new DataEvents();
			dataEvents.OnClick = new Action<DataEventSource>(this.OnClickTacticsBtn);
			tacticsGrid.AddChildEventListener(dataEvents);
			this.Find<DataGridPanel>("BottomInfo/Tatics/Grid").RenderItem = new DataPanel.RenderItemDelegate(this.OnDrawTacticsBtn);
			// Both result tweens finish into TweenResultState, so one flag covers whichever of the
			// two panels is playing.
			this.Find<UITweener>("ResultState").SetOnFinished(new EventDelegate.Callback(this.TweenResultState));
			this.Find<UITweener>("HomerunImage").SetOnFinished(new EventDelegate.Callback(this.TweenResultState));
			this.Find("TouchBtn").SetActive(false);
			// Preloads the single-run home run texture; ShowHomerunImage replaces it with the
			// image that matches the RBI count.
			this.Find<UITexture>("HomerunImage/Texutre").LoadAsyncFrom("game", "txt_home_run", false);
			// The substitution tweens are chained: index 0 finishing starts index 1, and index 1
			// finishing ends the wait in ShowChangePlayerInfo.
			if (this.tweenChangePlayers.Length > 0)
			{
				if (this.tweenChangePlayers[0] != null)
				{
					this.tweenChangePlayers[0].SetOnFinished(new EventDelegate.Callback(this.TweenEnd_ChangePlayerIn));
				}
				if (this.tweenChangePlayers[1] != null)
				{
					this.tweenChangePlayers[1].SetOnFinished(new EventDelegate.Callback(this.TweenEnd_ChangePlayerOut));
				}
			}
		}

		/// <summary>
		/// Moves the progress label through 20, 50, 70 and 100% across itself and
		/// LoadIngameResource. It then shows the matchup notice, keeps the buttons locked until
		/// that tween ends, and starts the plate appearance last.
		/// </summary>
		protected virtual IEnumerator SetInfo()
		{
			this.imageTextInfos = JsonMapper.ToObject<List<ImageTextInfo>>(SingletonMonoBehaviour<TextAssetLoader>.Instance.LoadString("TextAsset/ImageTextInfo.txt"));
			SingletonMonoBehaviour<SoundManager>.Instance.PlayBgm(this.BgmKey);
			// Random.Range with int bounds excludes the maximum, so rand is 1 or 2 and the crowd
			// loop is INGAME_DEFAULT_YELL_01 or _02.
			int rand = UnityEngine.Random.Range(1, 3);
			this.Find<CustomLoopSound>("LoopSound").isIngame = true;
			this.Find<CustomLoopSound>("LoopSound").key = "INGAME_DEFAULT_YELL_" + rand.ToString("D2");
			this.Find("LoopSound").SetActive(true);
			this.SetTip();
			this.Find<UILabel>("Loading/Per").text = "20%";
			this.SetActiveTouchBtn(false);
			this.Find("HitDecisionTime").SetActive(false);
			// viewType has to be set before LoadIngameResource, which passes it to mgrGame.Init.
			if (this.ingameState.Offense == this.myTeam)
			{
				this.viewType = InGameViewType.Batter;
			}
			else
			{
				this.viewType = InGameViewType.Pitcher;
			}
			this.ShowHitCircle(this.viewType == InGameViewType.Batter);
			this.Find("BottomInfo/NoneInput").SetActive(false);
			this.Find("ScorePannel").SetActive(false);
			yield return base.StartCoroutine(this.LoadIngameResource());
			yield return new WaitForEndOfFrame();
			this.SetTopInfo();
			this.SetBottomInfo();
			// Buttons stay disabled while the notice plays, so no tactic can be chosen before the
			// plate appearance starts.
			this.SetButtonEnableState(false);
			this.ShowNotice();
			while (!this.bTweenEndNotice)
			{
				yield return new WaitForEndOfFrame();
			}
			this.SetButtonEnableState(true);
			if (this.previewPitchBall != null)
			{
				this.previewPitchBall.SetInfo(this.ingameState.Pitcher.PlayerOrigin);
			}
			// Subclasses replace MgrGameDoPA to start their own plate appearance.
			this.MgrGameDoPA();
			yield break;
		}

		protected virtual void MgrGameDoPA()
		{
			// Runs DoPA as a separate coroutine with the game id, league type and state; this
			// method returns without waiting for it.
			base.StartCoroutine(this.mgrGame.DoPA(this.leagueGameData.gameId, this.leagueGameData.type, this.ingameState));
		}

		/// <summary>
		/// Both uniform requests are started before either is awaited, so they load side by side
		/// while the label moves from 20% to 50%.
		/// </summary>
		protected virtual IEnumerator LoadIngameResource()
		{
			if (this.mgrGame == null)
			{
				this.mgrGame = UnityEngine.Object.FindObjectOfType<MgrInGame>();
			}
			this.mgrGame.Init(this.viewType, this.simpleIngame, this.ingameState);
			if (this.selectPitchBallControl != null)
			{
				this.selectPitchBallControl.onClickSelected = new SelectPitchBallControl.OnClickSelected(this.OnClickSelectBall);
			}
			// Each uniform name comes from that team's preferred team, with AWAY for the away side
			// and HOME for the home side.
			AssetBundleRequest req1 = SingletonMonoBehaviour<ResourceLoader>.Instance.LoadAsyncFrom<Texture>("uniform", this.simpleIngame.awayTeam.preferedTeam.Value.GetUniformName(HomeAway.AWAY), null);
			AssetBundleRequest req2 = SingletonMonoBehaviour<ResourceLoader>.Instance.LoadAsyncFrom<Texture>("uniform", this.simpleIngame.homeTeam.preferedTeam.Value.GetUniformName(HomeAway.HOME), null);
			SingletonMonoBehaviour<SoundManager>.Instance.PreloadSfx(new string[]
			{
				"CATCH_FASTBALL",
				"CATCH_OFFSPEED",
				"HIT_HOMERUN",
				"HIT_LINEDRIVE",
				"HIT_GROUNDER",
				"HIT_INFIELD_FLY",
				"HIT_OUTFIELD_LONG",
				"HIT_OUTFIELD_FLY"
			});
			yield return req1;
			this.Find<UILabel>("Loading/Per").text = "50%";
			yield return req2;
			// The sound preload is checked every frame until SoundManager no longer reports
			// loading.
			while (SingletonMonoBehaviour<SoundManager>.Instance.IsLoading)
			{
				yield return new WaitForEndOfFrame();
			}
			this.Find<UILabel>("Loading/Per").text = "70%";
			yield return base.StartCoroutine(this.mgrGame.LoadingCharacter());
			yield return new WaitForEndOfFrame();
			this.Find<UILabel>("Loading/Per").text = "100%";
			this.Find("Loading").SetActive(false);
			this.mgrGame.ResetEffect();
			yield break;
		}

		protected void SetTip()
		{
			// The upper bound is exclusive, so the tip number runs from 1 to 20; for example, 7
			// gives the key tip_07.
			int rand = UnityEngine.Random.Range(1, 21);
			string key = "tip_" + rand.ToString("D2");
			this.Find<UILabel>("Loading/Tip").text = "Tips.\n\n" + Localization.Get(key);
		}

		/// <summary>
		/// Highlights the logo of the player's own side and captures the current scores, which
		/// later act as the starting point for the score panel's count-up.
		/// </summary>
		protected virtual void SetTopInfo()
		{
			this.Find<EffectManager>("TopInfo/Away/TeamLogo").Set(this.myTeam == HomeAway.AWAY);
			this.Find<EffectManager>("TopInfo/Home/TeamLogo").Set(this.myTeam == HomeAway.HOME);
			SpriteStyles.MediumTeamLogo(this.Find<UISprite>("TopInfo/Away/TeamLogo"), this.simpleIngame.awayTeam.preferedTeam.Value);
			this.curAwayScore = this.GetScore(HomeAway.AWAY, null);
			this.curHomeScore = this.GetScore(HomeAway.HOME, null);
			this.Find<UILabel>("TopInfo/Away/Score").text = this.curAwayScore.ToString();
			SpriteStyles.MediumTeamLogo(this.Find<UISprite>("TopInfo/Home/TeamLogo"), this.simpleIngame.homeTeam.preferedTeam.Value);
			this.Find<UILabel>("TopInfo/Home/Score").text = this.curHomeScore.ToString();
			this.SetBallCountTactics();
		}

		/// <summary>
		/// Fills the ball, base, out and strike lamps from ingameState. For example, with B = 2,
		/// ball lamps 1 and 2 are lit and lamp 3 is off.
		/// </summary>
		public void SetBallCountTactics()
		{
			// Away batting uses ingame_scoreboard_text09 and home batting uses text10, each
			// formatted with the inning number.
			if (this.ingameState.Offense == HomeAway.AWAY)
			{
				this.Find<UILabel>("TopInfo/BallCount/Inning").text = string.Format(Localization.Get("ingame_scoreboard_text09"), this.ingameState.Inning);
			}
			else
			{
				this.Find<UILabel>("TopInfo/BallCount/Inning").text = string.Format(Localization.Get("ingame_scoreboard_text10"), this.ingameState.Inning);
			}
			// Ball lamps and base markers share one loop of three.
			for (int i = 1; i <= 3; i++)
			{
				if (i <= this.ingameState.B)
				{
					this.Find("TopInfo/BallCount/Ball/{0}", new object[]
					{
						i
					}).SetActive(true);
				}
				else
				{
					this.Find("TopInfo/BallCount/Ball/{0}", new object[]
					{
						i
					}).SetActive(false);
				}
				// i is cast straight to Runner, so 1, 2 and 3 query the Runner values with those
				// numbers.
				if (this.ingameState.IsRunnerExists((Runner)i))
				{
					this.Find("TopInfo/BallCount/Base/{0}", new object[]
					{
						i
					}).SetActive(true);
				}
				else
				{
					this.Find("TopInfo/BallCount/Base/{0}", new object[]
					{
						i
					}).SetActive(false);
				}
			}
			// Outs and strikes have only two lamps each; a count of 2 lights both.
			for (int j = 1; j <= 2; j++)
			{
				if (j <= this.ingameState.Outs)
				{
					this.Find("TopInfo/BallCount/Out/{0}", new object[]
					{
						j
					}).SetActive(true);
				}
				else
				{
					this.Find("TopInfo/BallCount/Out/{0}", new object[]
					{
						j
					}).SetActive(false);
				}
				if (j <= this.ingameState.S)
				{
					this.Find("TopInfo/BallCount/Strike/{0}", new object[]
					{
						j
					}).SetActive(true);
				}
				else
				{
					this.Find("TopInfo/BallCount/Strike/{0}", new object[]
					{
						j
					}).SetActive(false);
				}
			}
		}

		/// <summary>
		/// In batter view the grid shows the offensive tactics beside the offensive AUTO button. In
		/// pitcher view the grid data is set to null and only the defensive AUTO button is shown.
		/// </summary>
		public virtual void SetBottomInfo()
		{
			this.Find("BottomInfo").SetActive(true);
			if (this.viewType == InGameViewType.Batter)
			{
				this.Find("BottomInfo/Offensive_AUTO").SetActive(true);
				this.Find("BottomInfo/Defensive_AUTO").SetActive(false);
				if (this.leagueGameData != null)
				{
					// Growth leagues drop steal (SB) and hit-and-run (HNR) from the offered
					// tactics.
					if (this.leagueGameData.type == LeagueType.Growth && this.viewType == InGameViewType.Batter)
					{
						// The removals are made on a copy, so the state's own list of available
						// tactics is unchanged.
						List<OffensiveTactics> list = new List<OffensiveTactics>(this.ingameState.AvailableOffensiveTactics);
						if (list.Contains(OffensiveTactics.SB))
						{
							list.Remove(OffensiveTactics.SB);
						}
						if (list.Contains(OffensiveTactics.HNR))
						{
							list.Remove(OffensiveTactics.HNR);
						}
						this.Find<DataHolder>("BottomInfo/Tatics/Grid").Data = list;
					}
					else
					{
						this.Find<DataHolder>("BottomInfo/Tatics/Grid").Data = this.ingameState.AvailableOffensiveTactics;
					}
				}
				else
				{
					this.Find<DataHolder>("BottomInfo/Tatics/Grid").Data = this.ingameState.AvailableOffensiveTactics;
				}
			}
			else
			{
				this.Find("BottomInfo/Offensive_AUTO").SetActive(false);
				this.Find("BottomInfo/Defensive_AUTO").SetActive(true);
				this.Find<DataHolder>("BottomInfo/Tatics/Grid").Data = null;
			}
		}

		/// <summary>
		/// The difficulty notice appears only in batter view, and only while the bottom panel is
		/// enabled.
		/// </summary>
		public void SetEnabledBottomInfo(bool bEnable)
		{
			this.SetButtonEnableState(bEnable);
			this.Find("BottomInfo").SetActive(bEnable);
			this.Find("DiffNoticePannel").SetActive(this.viewType == InGameViewType.Batter && bEnable);
		}

		/// <summary>
		/// text_box_02 marks a result that favours the player's team and text_box_01 one that
		/// favours the opponent. For example, a ball is text_box_02 when my team bats, and a foul
		/// or strike is text_box_01.
		/// </summary>
		public void ShowResultMsg(PitchResult pitchResult)
		{
			this.SetActiveTouchBtn(false);
			string localizeKey = string.Empty;
			string bgSprite = string.Empty;
			switch (pitchResult)
			{
			case PitchResult.B:
				localizeKey = "result_normal_ball";
				bgSprite = ((this.ingameState.Offense == this.myTeam) ? "text_box_02" : "text_box_01");
				break;
			case PitchResult.G_FOUL:
			case PitchResult.F_FOUL:
			case PitchResult.BUNT_FOUL:
				localizeKey = "result_normal_foul";
				bgSprite = ((this.ingameState.Offense == this.myTeam) ? "text_box_01" : "text_box_02");
				break;
			// Any pitch result other than a ball or one of the three fouls is shown as a strike.
			default:
				localizeKey = "result_normal_strike";
				bgSprite = ((this.ingameState.Offense == this.myTeam) ? "text_box_01" : "text_box_02");
				break;
			}
			this.Find("ResultState").SetActive(true);
			this.Find<UILabel>("ResultState/Label").text = Localization.Get(localizeKey);
			this.Find<UISprite>("ResultState/bg").spriteName = bgSprite;
			// When the tween finishes, TweenResultState clears bTweenResult.
			this.SetTweenResultState(true);
		}

		/// <summary>
		/// rbi 1 to 4 picks the plain, 2-run, 3-run or grand slam image; for example, rbi 3 loads
		/// txt_3_homerun. The coroutine then waits until the HomerunImage tween's finish clears
		/// bTweenResult. With show false it only hides the image.
		/// </summary>
		public IEnumerator ShowHomerunImage(bool show, int rbi)
		{
			string imageText = string.Empty;
			this.Find("HomerunImage").SetActive(show);
			if (show)
			{
				int num = rbi;
				if (num != 1)
				{
					if (num != 2)
					{
						if (num != 3)
						{
							if (num == 4)
							{
								imageText = "txt_grandslam";
							}
						}
						else
						{
							imageText = "txt_3_homerun";
						}
					}
					else
					{
						imageText = "txt_2_homerun";
					}
				}
				else
				{
					imageText = "txt_home_run";
				}
				this.Find<UITexture>("HomerunImage/Texutre").mainTexture = SingletonMonoBehaviour<ResourceLoader>.Instance.LoadFrom<Texture>("game", imageText);
				this.Find<UITexture>("HomerunImage/Texutre").MakePixelPerfect();
				this.Find<UITweener>("HomerunImage").ResetToBeginning();
				this.Find<UITweener>("HomerunImage").PlayForward();
				this.bTweenResult = true;
				while (this.bTweenResult)
				{
					yield return new WaitForEndOfFrame();
				}
			}
			yield break;
		}

		/// <summary>
		/// The yell and box colour follow who the result favours. For example, if my team bats, the
		/// result is positive to offense and rand is 2, the sound is INGAME_GOOD_YELL_02 and the
		/// box is text_box_02. rand runs from 1 to 3.
		/// </summary>
		public IEnumerator ShowInterventionResult(PaResult paResult)
		{
			string soundKey = string.Empty;
			string bgSprite = string.Empty;
			int rand = UnityEngine.Random.Range(1, 4);
			if (this.myTeam == this.ingameState.Offense)
			{
				soundKey = ((!paResult.IsPositiveToOffense) ? "INGAME_BAD_YELL_" : "INGAME_GOOD_YELL_");
				bgSprite = ((!paResult.IsPositiveToOffense) ? "text_box_01" : "text_box_02");
			}
			else
			{
				soundKey = ((!paResult.IsPositiveToOffense) ? "INGAME_GOOD_YELL_" : "INGAME_BAD_YELL_");
				bgSprite = ((!paResult.IsPositiveToOffense) ? "text_box_02" : "text_box_01");
			}
			// A hit by pitch switches to the stun yell whichever side the player is on, keeping
			// the same random suffix.
			if (paResult.code == PaResultCode.HBP)
			{
				soundKey = "INGAME_STUN_YELL_";
			}
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey(soundKey + rand.ToString("D2"));
			// A home run shows the image panel instead of the result box.
			this.Find("HomerunImage").SetActive(paResult.code == PaResultCode.HR);
			this.Find("ResultState").SetActive(paResult.code != PaResultCode.HR);
			string resultText;
			if (paResult.code == PaResultCode.SO)
			{
				// A strikeout without a swing uses strikeout01, and one with a swing uses
				// strikeout02.
				if (paResult.batting.swing == Swing.NONE)
				{
					resultText = Localization.Get("result_normal_strikeout01");
				}
				else
				{
					resultText = Localization.Get("result_normal_strikeout02");
				}
			}
			else
			{
				resultText = paResult.GetResultText(true);
			}
			// In batter view a home run gets only the image switched on above; in pitcher view
			// ShowHomerunImage also runs, loading the image for the RBI count and playing its
			// tween.
			if (this.viewType == InGameViewType.Batter)
			{
				if (paResult.code != PaResultCode.HR)
				{
					this.Find<UILabel>("ResultState/Label").text = resultText;
					this.Find<UISprite>("ResultState/bg").spriteName = bgSprite;
					this.SetTweenResultState(true);
				}
			}
			else if (paResult.code != PaResultCode.HR)
			{
				this.Find<UILabel>("ResultState/Label").text = resultText;
				this.Find<UISprite>("ResultState/bg").spriteName = bgSprite;
				this.SetTweenResultState(true);
			}
			else
			{
				base.StartCoroutine(this.ShowHomerunImage(true, paResult.RBI));
			}
			// Bases and outs are computed from the finished PA's next runners and its starting
			// outs plus putouts. For example, 1 out plus 1 putout lights both out lamps, and 2
			// plus 1 also lights just the two.
			if (this.ingameState != null)
			{
				PlateAppearance finishedPa = this.ingameState.CurrentPA;
				int addOut = Fielding.CountPO(paResult.fieldings);
				int outCount = finishedPa.state.outs + addOut;
				Runners runners = finishedPa.NextRunners();
				for (int i = 1; i <= 3; i++)
				{
					if (runners.IsRunnerExists((Runner)i))
					{
						this.Find("TopInfo/BallCount/Base/{0}", new object[]
						{
							i
						}).SetActive(true);
					}
					else
					{
						this.Find("TopInfo/BallCount/Base/{0}", new object[]
						{
							i
						}).SetActive(false);
					}
				}
				for (int j = 1; j <= 2; j++)
				{
					if (j <= outCount)
					{
						this.Find("TopInfo/BallCount/Out/{0}", new object[]
						{
							j
						}).SetActive(true);
					}
					else
					{
						this.Find("TopInfo/BallCount/Out/{0}", new object[]
						{
							j
						}).SetActive(false);
					}
				}
			}
			// This coroutine finishes only after the result tween and any score panel have ended.
			yield return base.StartCoroutine(this.ShowAddScoreInfo(paResult));
			yield break;
		}

		protected virtual IEnumerator ShowAddScoreInfo(PaResult paResult)
		{
			// Assumes a result tween is running to clear the flag. A home run in batter view
			// starts none, so in that case the flag is cleared at once.
			this.bTweenResult = true;
			this.bTweenScorePannel = false;
			if (this.viewType == InGameViewType.Batter && paResult.code == PaResultCode.HR)
			{
				this.bTweenResult = false;
			}
			while (this.bTweenResult)
			{
				yield return new WaitForEndOfFrame();
			}
			// The score panel appears only when runs scored on the play.
			if (paResult.R > 0)
			{
				this.bTweenScorePannel = true;
				// SetScorePannel waits on the same flag before counting up, so the loop after it
				// normally ends straight away.
				yield return base.StartCoroutine(this.SetScorePannel(paResult));
				while (this.bTweenScorePannel)
				{
					yield return new WaitForEndOfFrame();
				}
			}
			yield break;
		}

		/// <summary>
		/// Centres up to two text images side by side using the widths in imageTextInfos. For
		/// example, widths 200 and 100 give a total of 300 and a start of -150, so the centres are
		/// -50 and 100. Slots beyond files.Count are hidden.
		/// </summary>
		private void RepositionTexts(string root, List<string> files)
		{
			int totalWidth = 0;
			for (int i = 0; i < 2; i++)
			{
				if (i < files.Count)
				{
					ImageTextInfo imageTextInfo = this.imageTextInfos.Find((ImageTextInfo p) => p.name == files[i]);
					if (imageTextInfo != null)
					{
						totalWidth += imageTextInfo.width;
					}
				}
			}
			// Integer division truncates, so an odd total such as 301 starts at -150.
			int left = -totalWidth / 2;
			for (int j = 0; j < 2; j++)
			{
				if (j < files.Count)
				{
					UITexture texture = this.Find<UITexture>("{0}/State_{1}", new object[]
					{
						root,
						j
					});
					this.Find("{0}/State_{1}", new object[]
					{
						root,
						j
					}).SetActive(true);
					texture.LoadAsyncFrom("game", files[j], false);
					ImageTextInfo placedInfo = this.imageTextInfos.Find((ImageTextInfo p) => p.name == files[j]);
					if (placedInfo != null)
					{
						texture.Size(new int?(placedInfo.width), new int?(placedInfo.height));
						texture.transform.localPosition = new Vector3((float)(left + placedInfo.width / 2), 0f, 0f);
						left += placedInfo.width;
					}
				}
				else
				{
					this.Find("{0}/State_{1}", new object[]
					{
						root,
						j
					}).SetActive(false);
				}
			}
		}

		/// <summary>
		/// Uses the same box scheme as the result panels: text_box_02 when the scene favours the
		/// player's team.
		/// </summary>
		public void ShowCutSceneWithText(IngameCutSceneWithText cutSceneWithText)
		{
			string bgSprite = "text_box_02";
			if (this.myTeam == this.ingameState.Offense)
			{
				bgSprite = ((!cutSceneWithText.IsPositiveToOffense) ? "text_box_01" : "text_box_02");
			}
			else
			{
				bgSprite = ((!cutSceneWithText.IsPositiveToOffense) ? "text_box_02" : "text_box_01");
			}
			this.Find<UILabel>("CutSceneText/Label").text = cutSceneWithText.Text;
			this.Find<UISprite>("CutSceneText/bg").spriteName = bgSprite;
			this.SetTweenCutSceneText(true);
		}

		/// <summary>
		/// Rewinds only when playing forward; Play(false) runs the tweens in reverse from where
		/// they are.
		/// </summary>
		private void SetTweenCutSceneText(bool play)
		{
			UITweener[] components = this.Find("CutSceneText").GetComponents<UITweener>();
			for (int i = 0; i < components.Length; i++)
			{
				UITweener uITweener = components[i];
				if (play)
				{
					uITweener.ResetToBeginning();
				}
				uITweener.Play(play);
			}
		}

		/// <summary>
		/// Reads only stringParameter from the AnimationEvent and uses it as a texture name in the
		/// "game" bundle; an empty name leaves the effect unchanged.
		/// </summary>
		public void ShowCutSceneFostEffect(AnimationEvent param)
		{
			if (this.fostEffect == null)
			{
				this.fostEffect = this.Find<UITexture>("CutSceneFostEffect");
			}
			if (this.fostEffect != null && param.stringParameter != string.Empty)
			{
				this.fostEffect.LoadAsyncFrom("game", param.stringParameter, false);
				this.fostEffect.gameObject.SetActive(true);
			}
		}

		public void HideCutSceneFostEffect()
		{
			if (this.fostEffect == null)
			{
				this.fostEffect = this.Find<UITexture>("CutSceneFostEffect");
			}
			if (this.fostEffect != null && this.fostEffect.gameObject.activeInHierarchy)
			{
				this.fostEffect.gameObject.SetActive(false);
			}
		}

		protected void SetTweenResultState(bool play)
		{
			UITweener[] components = this.Find("ResultState").GetComponents<UITweener>();
			for (int i = 0; i < components.Length; i++)
			{
				UITweener uITweener = components[i];
				if (play)
				{
					uITweener.ResetToBeginning();
				}
				uITweener.Play(play);
			}
		}

		/// <summary>
		/// Repeatedly destroys and removes the first element until the list is empty.
		/// </summary>
		protected void RemoveAllBallMark()
		{
			while (this.ballMarkObj.Count > 0)
			{
				UnityEngine.Object.DestroyImmediate(this.ballMarkObj[0]);
				this.ballMarkObj.RemoveAt(0);
			}
		}

		/// <summary>
		/// Cleans up marks, the crowd loop and the home run panel before passing the same
		/// ingameState to GamePlayView.
		/// </summary>
		public virtual void GotoGamePlayView()
		{
			this.RemoveAllBallMark();
			this.Find<CustomLoopSound>("LoopSound").StopLoopSound();
			this.Find("LoopSound").SetActive(false);
			this.Find("HomerunImage").SetActive(false);
			this.mgrGame.Reset();
			UIManager.Instance.View<GamePlayView>().Show(this.ingameState, false);
		}

		/// <summary>
		/// Unlike SetButtonEnableState, this hides the highlight when enabling rather than
		/// disabling. The chosen tactic therefore stays marked while PlayTactics locks the buttons,
		/// and the mark clears when they reopen.
		/// </summary>
		public void SetEnableTacticsBtn(bool bEnable)
		{
			GameObject tacticsGrid = this.Find("BottomInfo/Tatics/Grid");
			// GetComponentsInChildren without includeInactive skips buttons under inactive
			// objects.
			foreach (UIButton current in tacticsGrid.GetComponentsInChildren<UIButton>())
			{
				current.isEnabled = bEnable;
			}
			this.Find<UIButton>("BottomInfo/DetailBtn").isEnabled = bEnable;
			this.Find<UIButton>("BottomInfo/Offensive_AUTO").isEnabled = bEnable;
			this.Find<UIButton>("BottomInfo/Defensive_AUTO").isEnabled = bEnable;
			if (bEnable && this.selectObj != null)
			{
				this.selectObj.SetActive(false);
			}
		}

		public void SetActiveTouchBtn(bool bActive)
		{
			this.Find("TouchBtn").SetActive(bActive);
		}

		/// <summary>
		/// Showing clears both the selection flag and the back flag; hiding leaves them as they
		/// are.
		/// </summary>
		public virtual void ShowSelectBall(bool show)
		{
			if (show)
			{
				this.bSelectBallEnd = false;
				this.bSelectedBackClick = false;
			}
			if (this.selectPitchBallControl != null)
			{
				this.selectPitchBallControl.gameObject.SetActive(show);
				if (show)
				{
					this.selectPitchBallControl.SetInfo(this.ingameState);
				}
			}
		}

		public void ShowPreviewPitchBall(bool show)
		{
			if (this.previewPitchBall != null)
			{
				this.previewPitchBall.gameObject.SetActive(show);
			}
		}

		/// <summary>
		/// The label reads mgrGame.SelectPitch.type, so the pitch type must be chosen before the
		/// zone is shown.
		/// </summary>
		public virtual void ShowSelectPitchZone(bool show)
		{
			this.selectPitchZone.gameObject.SetActive(show);
			if (show)
			{
				this.selectPitchZone.gameObject.Find<UILabel>("SelectedPitchType/Label").text = I18nUtils.ToLocalization(this.mgrGame.SelectPitch.type);
			}
		}

		/// <summary>
		/// Showing takes effect at once and re-enables the touch area. Hiding waits one second plus
		/// a frame, so the bar stays on screen that long after the tap.
		/// </summary>
		public virtual IEnumerator ShowPitchTimingBar(bool bShow, int goodSize, int perfectSize)
		{
			if (bShow)
			{
				this.pitchTimingControl.gameObject.Find("btn_ControlBarTouch").SetActive(true);
				this.bPitchTimingEnd = false;
				this.pitchTimingControl.gameObject.SetActive(bShow);
				this.pitchTimingControl.SetRange(goodSize, perfectSize);
				this.pitchTimingControl.Show = bShow;
			}
			else
			{
				yield return new WaitForSeconds(1f);
				yield return new WaitForEndOfFrame();
				this.pitchTimingControl.gameObject.SetActive(bShow);
				this.pitchTimingControl.SetRange(goodSize, perfectSize);
			}
			yield break;
		}

		/// <summary>
		/// Shared by every tactic choice: it hides the ball mark and locks the buttons, and in
		/// batter view it opens the touch button for the swing.
		/// </summary>
		private void PlayTactics()
		{
			this.HideBallMark();
			this.SetEnableTacticsBtn(false);
			if (this.viewType == InGameViewType.Batter)
			{
				this.SetActiveTouchBtn(true);
			}
		}

		/// <summary>
		/// Projects the centre of zone S4 through the game camera to a viewport point, then back
		/// through the UI camera, so the 2D zone lines up with the 3D plate. Hiding the zone also
		/// hides the ball trail.
		/// </summary>
		public void ShowStrikeZone(bool show)
		{
			GameObject gameObject = this.Find("StrikeZone");
			if (show)
			{
				this.mainCamViewprotPos = this.mgrGame.mainCam.WorldToViewportPoint(PitchLocationUtils.Center(PitchLocation.S4));
				gameObject.transform.position = UICamera.mainCamera.ViewportToWorldPoint(this.mainCamViewprotPos);
				this.Find("HitDecision").transform.position = gameObject.gameObject.Find("DecisionMsgPos").transform.position;
			}
			else
			{
				this.HideBallTrail();
			}
			gameObject.SetActive(show);
		}

		/// <summary>
		/// Uses the same two-camera projection as ShowStrikeZone.
		/// </summary>
		public void AddBallMark(Vector3 pos)
		{
			if (this.ballMark == null)
			{
				this.ballMark = UIUtils.Instantiate(this.prefabBallMark, this.Find("StrikeZone").transform, null);
			}
			if (this.ballMark != null)
			{
				this.mainCamViewprotPos = this.mgrGame.mainCam.GetComponent<Camera>().WorldToViewportPoint(pos);
				this.ballMark.transform.position = UICamera.mainCamera.ViewportToWorldPoint(this.mainCamViewprotPos);
				this.ballMark.SetActive(true);
			}
		}

		public void HideBallMark()
		{
			if (this.ballMark != null)
			{
				this.ballMark.SetActive(false);
			}
		}

		/// <summary>
		/// Projects through Camera.main and sets z to 0 so the trail sits on the UI plane. With no
		/// angle the arrow is hidden; with an angle of 90 it is rotated 90 degrees about z.
		/// </summary>
		public void ShowBallTrail(Vector3 pos, float? angle = null)
		{
			if (this.ballTrailObj == null)
			{
				this.ballTrailObj = this.Find("BallTrail");
			}
			if (this.ballTrailObj != null)
			{
				this.mainCamViewprotPos = Camera.main.WorldToViewportPoint(pos);
				Vector3 position = UICamera.mainCamera.ViewportToWorldPoint(this.mainCamViewprotPos);
				position.z = 0f;
				this.ballTrailObj.transform.position = position;
				this.ballTrailObj.SetActive(true);
				GameObject gameObject = this.ballTrailObj.gameObject.Find("Arrow");
				if (angle.HasValue)
				{
					gameObject.SetActive(true);
					gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, angle.Value));
				}
				else
				{
					gameObject.SetActive(false);
				}
			}
		}

		/// <summary>
		/// Only moves the trail in batter view; in pitcher view the call returns at once.
		/// </summary>
		public void MoveBallTrail(Vector3 pos)
		{
			if (this.viewType != InGameViewType.Batter)
			{
				return;
			}
			if (this.ballTrailObj == null)
			{
				this.ballTrailObj = this.Find("BallTrail");
			}
			if (this.ballTrailObj != null)
			{
				this.mainCamViewprotPos = Camera.main.WorldToViewportPoint(pos);
				Vector3 position = UICamera.mainCamera.ViewportToWorldPoint(this.mainCamViewprotPos);
				position.z = 0f;
				this.ballTrailObj.transform.position = position;
			}
		}

		public void HideBallTrail()
		{
			if (this.ballTrailObj == null)
			{
				this.ballTrailObj = this.Find("BallTrail");
			}
			this.ballTrailObj.SetActive(false);
		}

		public void ShowHomerunEffect(bool show)
		{
			this.Find<EffectManager>("HomerunEffect").Set(show);
		}

		/// <summary>
		/// Ignores paResult and returns the state's score for the given side.
		/// </summary>
		protected virtual int GetScore(HomeAway homeAway, PaResult paResult = null)
		{
			if (homeAway == HomeAway.AWAY)
			{
				return this.ingameState.AwayScore;
			}
			return this.ingameState.HomeScore;
		}

		/// <summary>
		/// Slides the panel in and waits for bTweenScorePannel to clear. Over 0.5 s it counts both
		/// the panel and the top labels from the captured scores to the state's, for example 3 up
		/// to 5. It lights the effect only for a side whose score rose, then holds for two seconds.
		/// </summary>
		protected virtual IEnumerator SetScorePannel(PaResult paResult = null)
		{
			GameObject parent = this.Find("ScorePannel");
			parent.SetActive(true);
			if (this.ingameState.Offense == HomeAway.AWAY)
			{
				parent.Find<UILabel>("Inning").text = string.Format(Localization.Get("common_topOfTheInning"), this.ingameState.Inning);
			}
			else
			{
				parent.Find<UILabel>("Inning").text = string.Format(Localization.Get("common_bottomOfTheInning"), this.ingameState.Inning);
			}
			parent.Find<UILabel>("AwayScore").text = this.curAwayScore.ToString();
			parent.Find<UILabel>("HomeScore").text = this.curHomeScore.ToString();
			SpriteStyles.LargeTeamLogo(parent.Find<UISprite>("AwayTeamLogo"), this.simpleIngame.awayTeam.preferedTeam.Value);
			SpriteStyles.LargeTeamLogo(parent.Find<UISprite>("HomeTeamLogo"), this.simpleIngame.homeTeam.preferedTeam.Value);
			parent.Find<UILabel>("AwayTeamName").text = this.simpleIngame.awayTeam.name;
			parent.Find<UILabel>("HomeTeamName").text = this.simpleIngame.homeTeam.name;
			parent.Find<TweenPosition>(string.Empty).SetOnFinished(new EventDelegate.Callback(this.TweenScorePannel));
			parent.Find<TweenPosition>(string.Empty).ResetToBeginning();
			parent.Find<TweenPosition>(string.Empty).Play(true);
			parent.Find<EffectManager>("AwayScore/Effect").Set(false);
			parent.Find<EffectManager>("HomeScore/Effect").Set(false);
			while (this.bTweenScorePannel)
			{
				yield return new WaitForEndOfFrame();
			}
			TweenValue.Begin(parent.Find("AwayScore"), 0.5f, "{0:#,##0}", (float)this.curAwayScore, (float)this.ingameState.AwayScore);
			TweenValue.Begin(parent.Find("HomeScore"), 0.5f, "{0:#,##0}", (float)this.curHomeScore, (float)this.ingameState.HomeScore);
			TweenValue.Begin(this.Find("TopInfo/Away/Score"), 0.5f, "{0:#,##0}", (float)this.curAwayScore, (float)this.ingameState.AwayScore);
			TweenValue.Begin(this.Find("TopInfo/Home/Score"), 0.5f, "{0:#,##0}", (float)this.curHomeScore, (float)this.ingameState.HomeScore);
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("INGAME_SHOW_SCOREBOARD");
			SingletonMonoBehaviour<IngameCaster>.Instance.OnScore();
			yield return new WaitForSeconds(0.2f);
			yield return new WaitForEndOfFrame();
			parent.Find<EffectManager>("AwayScore/Effect").Set(this.curAwayScore < this.ingameState.AwayScore);
			parent.Find<EffectManager>("HomeScore/Effect").Set(this.curHomeScore < this.ingameState.HomeScore);
			yield return new WaitForSeconds(2f);
			yield break;
		}

		/// <summary>
		/// A null decision, or any value other than EARLY_GOOD, LATE_GOOD or PERFECT, shows
		/// nothing; both good timings share txt_good.
		/// </summary>
		public void ShowHitDecision(HitTimeDecision? decision)
		{
			if (decision.HasValue)
			{
				string text = string.Empty;
				switch (decision.Value)
				{
				case HitTimeDecision.EARLY_GOOD:
				case HitTimeDecision.LATE_GOOD:
					text = "txt_good";
					break;
				case HitTimeDecision.PERFECT:
					text = "txt_excellent";
					break;
				}
				if (text != string.Empty)
				{
					GameObject gameObject = this.Find("HitDecision");
					gameObject.GetComponent<UITexture>().LoadAsyncFrom("game", text, true);
					gameObject.GetComponent<TweenScale>().ResetToBeginning();
					gameObject.GetComponent<TweenScale>().Play(true);
				}
			}
		}

		/// <summary>
		/// Only GOOD and PERFECT show an image.
		/// </summary>
		public void ShowPitchDecision(PitchTimeDecision decision)
		{
			string text = string.Empty;
			switch (decision)
			{
			case PitchTimeDecision.GOOD:
				text = "txt_good";
				break;
			case PitchTimeDecision.PERFECT:
				text = "txt_excellent";
				break;
			}
			if (text != string.Empty)
			{
				GameObject gameObject = this.Find("PitchDecision");
				gameObject.GetComponent<UITexture>().LoadAsyncFrom("game", text, true);
				gameObject.GetComponent<TweenScale>().ResetToBeginning();
				gameObject.GetComponent<TweenScale>().Play(true);
			}
		}

		/// <summary>
		/// The speed is rounded to a whole number, so 142.6 shows as "143km". The end flag is
		/// cleared now and set again by TweenEnd_BallSpeed.
		/// </summary>
		public void ShowBallSpeed(PitchType type, float speed)
		{
			this.bShowBallSpeedEnd = false;
			this.Find<UILabel>("BallSpeed/Type").text = I18nUtils.ToLocalization(type);
			this.Find<UILabel>("BallSpeed/Spped").text = Mathf.RoundToInt(speed) + "km";
			this.Find<TweenScale>("BallSpeed").SetOnFinished(new EventDelegate.Callback(this.TweenEnd_BallSpeed));
			this.Find<TweenScale>("BallSpeed").ResetToBeginning();
			this.Find<TweenScale>("BallSpeed").Play(true);
		}

		/// <summary>
		/// Shows three decimals, so 0.25 appears as "Remain(s) : 0.250".
		/// </summary>
		public void SHowDecisionTimeRemain(float time)
		{
			this.Find("HitDecisionTime").SetActive(true);
			string text = "Remain(s) : " + time.ToString("F3");
			this.Find<UILabel>("HitDecisionTime/Label").text = text;
		}

		protected void SetButtonEnableState(bool bEnable)
		{
			this.Find<UIButton>("BottomInfo/DetailBtn").isEnabled = bEnable;
			this.Find<UIButton>("BottomInfo/Offensive_AUTO").isEnabled = bEnable;
			this.Find<UIButton>("BottomInfo/Defensive_AUTO").isEnabled = bEnable;
			if (!bEnable && this.selectObj != null)
			{
				this.selectObj.SetActive(false);
			}
			GameObject tacticsGrid = this.Find("BottomInfo/Tatics/Grid");
			foreach (UIButton current in tacticsGrid.GetComponentsInChildren<UIButton>())
			{
				current.isEnabled = bEnable;
			}
		}

		/// <summary>
		/// num is the own side's ability total minus the opponent's. The bands are up to -401, -400
		/// to -201, -200 to 300, 301 to 600, and above 600. For example, a batter at 1500 against a
		/// pitcher at 1800 gives -300, which is level02 in blue.
		/// </summary>
		protected void ShowNotice()
		{
			this.bTweenEndNotice = false;
			int num = -401;
			string key = string.Empty;
			string text = string.Empty;
			Color32 color = new Color32(255, 255, 255, 255);
			if (this.viewType == InGameViewType.Batter)
			{
				num = this.ingameState.Batter.FinalAbility.Total - this.ingameState.Pitcher.FinalAbility.Total;
			}
			else
			{
				num = this.ingameState.Pitcher.FinalAbility.Total - this.ingameState.Batter.FinalAbility.Total;
			}
			if (num <= -401)
			{
				key = ((this.viewType != InGameViewType.Batter) ? "ingame_situations_pitcher01" : "ingame_situations_batter01");
				text = "ingame_command_level01";
				color = new Color32(63, 183, 255, 255);
			}
			else if (num <= -201 && num > -401)
			{
				key = ((this.viewType != InGameViewType.Batter) ? "ingame_situations_pitcher02" : "ingame_situations_batter02");
				text = "ingame_command_level02";
				color = new Color32(63, 183, 255, 255);
			}
			else if (num <= 300 && num > -201)
			{
				key = ((this.viewType != InGameViewType.Batter) ? "ingame_situations_pitcher03" : "ingame_situations_batter03");
				text = "ingame_command_level03";
				color = new Color32(255, 255, 255, 255);
			}
			else if (num <= 600 && num > 300)
			{
				key = ((this.viewType != InGameViewType.Batter) ? "ingame_situations_pitcher04" : "ingame_situations_batter04");
				text = "ingame_command_level04";
				color = new Color32(255, 57, 39, 255);
			}
			else
			{
				key = ((this.viewType != InGameViewType.Batter) ? "ingame_situations_pitcher05" : "ingame_situations_batter05");
				text = "ingame_command_level05";
				color = new Color32(255, 57, 39, 255);
			}
			this.Find<UILabel>("StateNoticePannel/State").text = Localization.Get(key);
			this.Find<UILabel>("StateNoticePannel/State").color = color;
			this.Find<UILabel>("StateNoticePannel/State_Diff").text = Localization.Get(text);
			this.Find("StateNoticePannel").SetActive(true);
			this.Find("DiffNoticePannel").SetActive(true);
			// Only the state panel's finish calls TweenEnd_Notice. The difference panel is reset
			// for both views but plays only in batter view.
			this.Find<UITweener>("StateNoticePannel").SetOnFinished(new EventDelegate.Callback(this.TweenEnd_Notice));
			this.Find<UITweener>("StateNoticePannel").ResetToBeginning();
			this.Find<UITweener>("DiffNoticePannel").ResetToBeginning();
			this.Find<UITweener>("StateNoticePannel").PlayForward();
			if (this.viewType == InGameViewType.Batter)
			{
				this.Find<UITweener>("DiffNoticePannel").PlayForward();
			}
		}

		/// <summary>
		/// Leaves the texture's size unchanged when imageTextInfos has no entry for the name.
		/// </summary>
		protected void SetUITextureReSize(string textureName, UITexture uiTexture)
		{
			ImageTextInfo imageTextInfo = this.imageTextInfos.Find((ImageTextInfo p) => p.name == textureName);
			if (imageTextInfo != null)
			{
				uiTexture.width = imageTextInfo.width;
				uiTexture.height = imageTextInfo.height;
			}
		}

		/// <summary>
		/// Draws a rubric at random from the table for the batter's grade and tactic, so each
		/// redraw can change the text. Some rubrics swap to situation-specific lines and fall back
		/// to their level-1 text when the situation does not apply.
		/// </summary>
		private string GetOffensiveTaticsRubric(OffensiveTactics tatics)
		{
			string rubricText = string.Empty;
			SimulationTable<OffensiveTaticsRubric> offensiveTaticsRubrics = Simulator.Data.GetOffensiveTaticsRubrics(this.ingameState.Batter.PlayerOrigin.grade, tatics);
			OffensiveTaticsRubric offensiveTaticsRubric = offensiveTaticsRubrics.Random;
			switch (offensiveTaticsRubric)
			{
			case OffensiveTaticsRubric.POWER_3:
				// With 3, 2 or 1 runners on base, POWER_3 shows batter12, batter13 or batter14.
				if (this.ingameState.Runners.GetRunnerCount() == 3)
				{
					rubricText = Localization.Get("ingame_tactics_batter12");
				}
				else if (this.ingameState.Runners.GetRunnerCount() == 2)
				{
					rubricText = Localization.Get("ingame_tactics_batter13");
				}
				else if (this.ingameState.Runners.GetRunnerCount() == 1)
				{
					rubricText = Localization.Get("ingame_tactics_batter14");
				}
				else
				{
					int myRuns;
					int otherRuns;
					if (this.myTeam == HomeAway.AWAY)
					{
						myRuns = this.ingameState.AwayLineScore.r;
						otherRuns = this.ingameState.HomeLineScore.r;
					}
					else
					{
						myRuns = this.ingameState.HomeLineScore.r;
						otherRuns = this.ingameState.AwayLineScore.r;
					}
					// Applies only when the player's team trails by exactly one run, for example 2
					// to 3.
					if (myRuns < otherRuns && myRuns + 1 == otherRuns)
					{
						rubricText = Localization.Get("ingame_tactics_batter15");
					}
				}
				if (rubricText == string.Empty)
				{
					rubricText = OffensiveTaticsRubric.POWER_1.ToLocalizedString();
				}
				break;
			case OffensiveTaticsRubric.PUSH_2:
				if (this.mgrGame.isBatterRhandPotision)
				{
					rubricText = Localization.Get("ingame_tactics_batter18");
				}
				else
				{
					rubricText = Localization.Get("ingame_tactics_batter20");
				}
				break;
			case OffensiveTaticsRubric.PUSH_3:
				// PUSH_3 keeps its own text only with a runner on first or second and fewer than
				// two outs.
				if (this.ingameState.IsRunnerExists(Runner.B1) || this.ingameState.IsRunnerExists(Runner.B2))
				{
					if (this.ingameState.Outs < 2)
					{
						rubricText = offensiveTaticsRubric.ToLocalizedString();
					}
				}
				if (rubricText == string.Empty)
				{
					rubricText = OffensiveTaticsRubric.PUSH_1.ToLocalizedString();
				}
				break;
			case OffensiveTaticsRubric.PULL_3:
				if (this.ingameState.Runners.IsRisp())
				{
					rubricText = offensiveTaticsRubric.ToLocalizedString();
				}
				else
				{
					rubricText = OffensiveTaticsRubric.PULL_1.ToLocalizedString();
				}
				break;
			case OffensiveTaticsRubric.CONTACT_2:
				// With the bases loaded, CONTACT_2 shows the CONTACT_1 text; otherwise it shows
				// batter24.
				if (this.ingameState.IsRunnerExists(Runner.B1) && this.ingameState.IsRunnerExists(Runner.B2) && this.ingameState.IsRunnerExists(Runner.B3))
				{
					rubricText = OffensiveTaticsRubric.CONTACT_1.ToLocalizedString();
				}
				else
				{
					rubricText = Localization.Get("ingame_tactics_batter24");
				}
				break;
			case OffensiveTaticsRubric.CONTACT_3:
				// A lone runner on third gives batter25. With no outs, batter17 applies whenever a
				// runner is on first. With outs, a runner on first or second gives batter16.
				// Anything else falls back to CONTACT_1.
				if (!this.ingameState.IsRunnerExists(Runner.B1) && !this.ingameState.IsRunnerExists(Runner.B2) && this.ingameState.IsRunnerExists(Runner.B3))
				{
					rubricText = Localization.Get("ingame_tactics_batter25");
				}
				else if (this.ingameState.Outs == 0)
				{
					if (this.ingameState.IsRunnerExists(Runner.B1) || (this.ingameState.IsRunnerExists(Runner.B1) && this.ingameState.IsRunnerExists(Runner.B2)) || (this.ingameState.IsRunnerExists(Runner.B1) && this.ingameState.IsRunnerExists(Runner.B3)))
					{
						rubricText = Localization.Get("ingame_tactics_batter17");
					}
				}
				else if (this.ingameState.IsRunnerExists(Runner.B1) || this.ingameState.IsRunnerExists(Runner.B2) || (this.ingameState.IsRunnerExists(Runner.B1) && this.ingameState.IsRunnerExists(Runner.B2)))
				{
					rubricText = Localization.Get("ingame_tactics_batter16");
				}
				if (rubricText == string.Empty)
				{
					rubricText = OffensiveTaticsRubric.CONTACT_1.ToLocalizedString();
				}
				break;
			default:
				rubricText = offensiveTaticsRubric.ToLocalizedString();
				break;
			}
			return rubricText;
		}

		public void ShowHitCircle(bool show)
		{
			if (this.hitCircle != null)
			{
				this.hitCircle.gameObject.SetActive(show);
			}
		}

		public void SetPlayHitCircle(bool play)
		{
			if (this.hitCircle != null)
			{
				this.hitCircle.Play = play;
			}
		}

		/// <summary>
		/// Sets the time scale to 0 while the quit popup is open. WaitForEndOfFrame is unaffected
		/// by timeScale, so the poll keeps running. The scale is restored to 1 on any answer, and
		/// the app quits only on OK.
		/// </summary>
		private IEnumerator ApplicationQuit()
		{
			PopupState popup = HRBallUIManager.Instance.MessagePopup.Open(Localization.Get("info_popup_gameClose"), false);
			Time.timeScale = 0f;
			while (popup.Result.IsNone())
			{
				yield return new WaitForEndOfFrame();
			}
			Time.timeScale = 1f;
			if (popup.Result == PopupResults.OK)
			{
				Application.Quit();
			}
			yield break;
		}

		/// <summary>
		/// The in-player decides the title: pitcher change for a pitcher, pinch hit for a batter.
		/// Pitchers show no number and take their position from lineupPosition; batters use
		/// Position. The coroutine then waits frame by frame until the out tween has finished.
		/// </summary>
		public IEnumerator ShowChangePlayerInfo(IngameSubstitution ingameSubstitution)
		{
			this.Find<UILabel>("TweenChangePlayer/Title/Label").text = ((!ingameSubstitution.inPlayer.IsBatter) ? Localization.Get("result_normal_pitcherChange") : Localization.Get("result_normal_pinchHit"));
			GameObject inPlayer = this.Find("TweenChangePlayer/IN_Player/PlayerInfo");
			SpriteStyles.TableCell(inPlayer.Find<UISprite>(string.Empty), ingameSubstitution.inPlayer.IsBatter, false);
			TextureStyles.SmallPlayerCard(inPlayer.Find<UITexture>("Card"), ingameSubstitution.inPlayer);
			inPlayer.Find<UILabel>("Name").text = ingameSubstitution.inPlayer.DisplayName;
			inPlayer.Find<UILabel>("Number").text = ((!ingameSubstitution.inPlayer.IsBatter) ? string.Empty : ingameSubstitution.inPlayer.BattingOrder.ToString());
			inPlayer.Find<UILabel>("Position/Label").text = ((!ingameSubstitution.inPlayer.IsBatter) ? ingameSubstitution.inPlayer.lineupPosition.ToLocalizedString(true) : ingameSubstitution.inPlayer.Position.ToLocalizedString(true));
			GameObject outPlayer = this.Find("TweenChangePlayer/Out_Player/PlayerInfo");
			SpriteStyles.TableCell(outPlayer.Find<UISprite>(string.Empty), ingameSubstitution.outPlayer.IsBatter, false);
			TextureStyles.SmallPlayerCard(outPlayer.Find<UITexture>("Card"), ingameSubstitution.outPlayer);
			outPlayer.Find<UILabel>("Name").text = ingameSubstitution.outPlayer.DisplayName;
			outPlayer.Find<UILabel>("Number").text = ((!ingameSubstitution.outPlayer.IsBatter) ? string.Empty : ingameSubstitution.inPlayer.BattingOrder.ToString());
			outPlayer.Find<UILabel>("Position/Label").text = ((!ingameSubstitution.outPlayer.IsBatter) ? ingameSubstitution.outPlayer.lineupPosition.ToLocalizedString(true) : ingameSubstitution.outPlayer.Position.ToLocalizedString(true));
			this.tweenEnd_ChangePlayer = false;
			this.Find("TweenChangePlayer").SetActive(true);
			this.tweenChangePlayers[0].ResetToBeginning();
			this.tweenChangePlayers[0].PlayForward();
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("INGAME_INTRO");
			while (!this.tweenEnd_ChangePlayer)
			{
				yield return null;
			}
			yield break;
		}

		public IEnumerator ShowSubSkillApply()
		{
			// Each side's player is whichever of batter or pitcher belongs to that team. This
			// follows the side on offense, which always has the batter.
			IngamePlayer awayPlayer = (this.ingameState.Offense == HomeAway.AWAY) ? this.ingameState.Batter : this.ingameState.Pitcher;
			IngamePlayer homePlayer = (this.ingameState.Offense == HomeAway.HOME) ? this.ingameState.Batter : this.ingameState.Pitcher;
			// The control is active only while its SetSubSkill coroutine runs.
			this.subSkillControl.gameObject.SetActive(true);
			yield return base.StartCoroutine(this.subSkillControl.SetSubSkill(this.leagueGameData.myTeam, awayPlayer, homePlayer));
			this.subSkillControl.gameObject.SetActive(false);
			yield break;
		}

		public void TweenResultState()
		{
			this.bTweenResult = false;
		}

		public void TweenScorePannel()
		{
			this.bTweenScorePannel = false;
		}

		private void TweenEnd_BallSpeed()
		{
			this.bShowBallSpeedEnd = true;
		}

		private void TweenEnd_Notice()
		{
			// Also hides the notice panel once it has played.
			this.bTweenEndNotice = true;
			this.Find("StateNoticePannel").SetActive(false);
		}

		private void TweenEnd_ChangePlayerIn()
		{
			this.tweenChangePlayers[1].ResetToBeginning();
			this.tweenChangePlayers[1].PlayForward();
		}

		private void TweenEnd_ChangePlayerOut()
		{
			this.tweenEnd_ChangePlayer = true;
			this.Find("TweenChangePlayer").SetActive(false);
		}

		/// <summary>
		/// Hit-and-run, steal and bunt show their plain names; other offensive tactics show a
		/// randomly drawn rubric line. Both views show the tactic's difficulty in the Diff label.
		/// </summary>
		protected virtual void OnDrawTacticsBtn(GameObject go, object value)
		{
			int num = 0;
			string text = string.Empty;
			if (this.viewType == InGameViewType.Batter)
			{
				OffensiveTactics offensiveTactics = (OffensiveTactics)((int)value);
				if (offensiveTactics == OffensiveTactics.HNR || offensiveTactics == OffensiveTactics.SB || offensiveTactics == OffensiveTactics.BUNT)
				{
					text = offensiveTactics.ToLocalization();
				}
				else
				{
					text = this.GetOffensiveTaticsRubric(offensiveTactics);
				}
				num = this.ingameState.GetTacticDifficulty(offensiveTactics);
			}
			else
			{
				DefensiveTactics defensiveTactics = (DefensiveTactics)((int)value);
				text = defensiveTactics.ToLocalization();
				num = this.ingameState.GetTacticDifficulty(defensiveTactics);
			}
			go.Find<UILabel>("Label").text = text;
			go.Find<UILabel>("Diff").text = num.ToString();
		}

		public void OnPressHitting()
		{
			// Ignored in pitcher view; in batter view the swing check is left to mgrGame.
			if (this.viewType == InGameViewType.Batter)
			{
				this.mgrGame.CheckBatting();
			}
		}

		protected void OnClickSelectBall(PitchTypeDirection dir, int page)
		{
			// Finds the ability on the given page whose pitch type, for this pitcher's throwing
			// hand, points in the clicked direction.
			PitchingAbility pitchingAbility = this.ingameState.Pitcher.PlayerOrigin.pitchingAbilities.Find((PitchingAbility p) => p.page == page && p.type.GetDirection(this.ingameState.Pitcher.PlayerOrigin.pitchHand) == dir);
			this.mgrGame.SelectPitch.type = pitchingAbility.type;
			this.bSelectBallEnd = true;
			this.selectPitchBallControl.gameObject.SetActive(false);
			this.SetEnableTacticsBtn(false);
		}

		public void OnPressPitchTimingBar()
		{
			if (this.viewType == InGameViewType.Pitcher)
			{
				// Only the pitcher view responds. The decision is stored on both SelectPitch and
				// mgrGame.PitchTimeDecision, and the touch area is hidden so only one tap counts
				// until the bar is shown again.
				PitchTimeDecision pitchTimeDecision = this.pitchTimingControl.CheckDecision();
				if (pitchTimeDecision == PitchTimeDecision.PERFECT)
				{
					SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("INGAME_PITCHING_PERFECT");
				}
				else
				{
					SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("INGAME_PITCHING_NORMAL");
				}
				this.ShowPitchDecision(pitchTimeDecision);
				this.mgrGame.SelectPitch.decision = pitchTimeDecision;
				this.mgrGame.PitchTimeDecision = pitchTimeDecision;
				this.bPitchTimingEnd = true;
				this.Find("PicthTimingControl/btn_ControlBarTouch").SetActive(false);
			}
		}

		protected virtual void OnClickDetailBtn()
		{
			UIManager.Instance.Popup<InGameBattleDetailPopup>().Open(this.ingameState, this.leagueGameData.myTeam);
		}

		private void OnClickOffensiveTacticsBtn_Auto()
		{
			if (this.selectObj != null)
			{
				this.selectObj.SetActive(false);
			}
			this.mgrGame.OffensiveTactic = OffensiveTactics.AUTO;
			this.selectObj = this.Find("BottomInfo/Offensive_AUTO/Select");
			this.selectObj.SetActive(true);
			this.PlayTactics();
		}

		private void OnClickDefensiveTacticsBtn_Auto()
		{
			if (this.selectObj != null)
			{
				this.selectObj.SetActive(false);
			}
			// Also marks pitch selection as finished, as if a pitch type had been picked.
			this.bSelectBallEnd = true;
			this.mgrGame.DefensiveTactic = DefensiveTactics.AUTO;
			this.selectObj = this.Find("BottomInfo/Defensive_AUTO/Select");
			this.selectObj.SetActive(true);
			this.PlayTactics();
		}

		private void OnClickTacticsBtn(DataEventSource source)
		{
			if (this.selectObj != null)
			{
				this.selectObj.SetActive(false);
			}
			DataHolder dataHolder = source as DataHolder;
			if (this.viewType == InGameViewType.Batter)
			{
				// The clicked item's Data holds the tactic as an int and is cast to the enum for
				// the current view.
				this.mgrGame.OffensiveTactic = (OffensiveTactics)((int)dataHolder.Data);
			}
			else
			{
				this.mgrGame.DefensiveTactic = (DefensiveTactics)((int)dataHolder.Data);
			}
			// The highlight is the clicked grid item's own "Select" child.
			this.selectObj = ((Component)source).gameObject.Find("Select");
			this.selectObj.SetActive(true);
			this.PlayTactics();
		}

		protected virtual void OnClickSelectedBackBtn()
		{
			// Back presses count only while mgrGame.Picking is set; at other times they are
			// ignored.
			if (!this.mgrGame.Picking)
			{
				return;
			}
			this.bSelectedBackClick = true;
		}

		internal override void OnEscapePressed()
		{
			// The escape key opens the quit confirmation coroutine.
			base.StartCoroutine(this.ApplicationQuit());
		}
	}
}
