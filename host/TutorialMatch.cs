using System.Collections;
using HRBall.DataModel;
using HRBall.Simulation;
using UnityEngine;
using Valvador.UI;

namespace HRBall.Host
{
	/// <summary>
	/// The component of the host's "View/GameTacticsPlayView_Tutorial" prefab: plays the tutorial match in
	/// place of GameTacticsPlayView_Tutorial and MgrInGame_Tutorial, whose prefab children and character
	/// animations (the pitch starts from the pitcher clip's event) are art the engine stand-in does not
	/// have. It makes their calls in their order, with the player's touches made at fixed points (the
	/// first offered tactic, a swing as the pitch reaches the plate). IngameState and PaSimulator decide
	/// the swing, Simulator flies the pitch and the batted ball, and the tutorial's rule (its swing always
	/// ends in a home run that makes the score 6) ends the match; then, as the view's last step does, the
	/// lobby is loaded.
	/// </summary>
	public class TutorialMatch : UIView
	{
		/// <summary>The touch counts this long before the ball reaches the plate (MgrInGame.hitDelay).</summary>
		const float HitDelay = 0.04f;

		public IngameState State { get; private set; }
		public BattedBallPath BattedBallPath { get; private set; }

		/// <summary>Shown as GameTacticsPlayView_Tutorial.Show is: the tutorial builds its own state, not from the game data.</summary>
		protected override void OnShow()
		{
			StartCoroutine(Play());
		}

		IEnumerator Play()
		{
			// GameTacticsPlayView_Tutorial.Show
			State = new IngameState();
			State.Initialize(SimpleIngame.CreateTutorial());
			State.AwayLineScore.r = 5;
			State.HomeLineScore.r = 2;
			IngameCaster.Instance.Init(State, HomeAway.HOME);
			IngameCaster.Instance.OnBeginPA();
			State.NextPA();
			Debug.LogFormat("Tutorial match: inning {0}, {1} out, count {2}-{3}, runners {4}, away {5} home {6}; {7} bats against {8}",
				State.Inning, State.Outs, State.B, State.S, State.Runners, State.AwayLineScore.r, State.HomeLineScore.r,
				State.Batter.PlayerOrigin.name, State.Pitcher.PlayerOrigin.name);

			// MgrInGame_Tutorial.DoBatting_T: the tactic, then the pitch.
			OffensiveTactics tactic = State.AvailableOffensiveTactics[0];
			OffensiveTacticResult result = State.SetOffensiveTactic(tactic);
			MgrPitchingBall pitching = FindObjectOfType<MgrPitchingBall>();
			pitching.SetPitching(State.Pitcher.PlayerOrigin, State.Pitch, PitchTimeDecision.AUTO);
			pitching.ShowPitchingBall();
			IngameCaster.Instance.OnBeginPitch(result);
			Debug.LogFormat("Pitch: {0} {1} km/h to {2}", pitching.PitchType, pitching.Velocity, pitching.PitchLocation);

			// The touch, on the frame nearest the swing point: the swing's timing is the ball's z HitDelay
			// after it (MgrInGame.DoBatting).
			float swingAt = pitching.GetTimeAtPositionZ(0f) - HitDelay;
			while (pitching.ElapsedTime + Time.deltaTime / 2f < swingAt)
			{
				yield return null;
			}
			State.SetHitTimeDecision(pitching.GetPositionAfter(HitDelay).z);
			Debug.LogFormat("Swing ({0}): {1}, PaSimulator draws {2} {3}", tactic, result.decision, result.pitchResult, result.resultCode);

			// The tutorial's rule: the swing ends in a home run (MgrInGame_Tutorial.DoBatting_T), flown
			// by Simulator with the tutorial's fixed abilities (ShowHomeRunCutScene).
			result.pitchResult = PitchResult.INPLAY;
			result.resultCode = PaResultCode.HR;
			pitching.HitAfter(HitDelay);
			MgrBattedBall batted = FindObjectOfType<MgrBattedBall>();
			batted.SetBattedBall(pitching.CurDecisionPos, new PlayerAbility { power = 800, contact = 800 }, new PlayerAbility(), 0f,
				State.Batter.PlayerOrigin.hitHand != HitHand.LEFT);
			batted.ShowBattedBall();
			BattedBallPath = batted.CurBattedBallPath;
			Debug.LogFormat("Batted ball: {0:0} km/h at {1:0} deg, direction {2:0}; {3:0.0} m against a {4:0.0} m fence: {5}",
				BattedBallPath.Velocity, BattedBallPath.Angle, BattedBallPath.Direction, BattedBallPath.FlightDistance,
				BattedBallPath.FenceDistance, batted.CurResultCode);
			yield return new WaitForSeconds(BattedBallPath.Duration);

			// MgrInGame_Tutorial.DoPA_B: the home run makes it 6, then the PA is applied.
			State.HomeLineScore.r = 6;
			State.FillCurrentPaResult();
			State.UpdateCurrentPA();
			IngameCaster.Instance.OnScore();
			State.NextPA();
			IngameCaster.Instance.OnEndGame();
			Debug.LogFormat("Tutorial match final score: away {0} - home {1} ({2}, home {3})",
				State.AwayLineScore.r, State.HomeLineScore.r, State.IsWalkOffHit ? "walk-off" : "end", State.HomeLineup.Decision);

			// GameTacticsPlayView_Tutorial.SetTutorial_BatterStep_3: batting ends the tutorial in the lobby.
			UIManager.Instance.LoadLevel("Lobby", "LobbyView");
		}
	}
}
