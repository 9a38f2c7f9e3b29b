/*
 * Test pitching setup: SetPitching_Test readies the pitcher, copies the prediction component's
 * pitch form onto the pitcher's player data and starts a fastball. The OnStartPitching override
 * then spawns a ball from prefab_ball and gives it a TestPitchingBall.
 */
using UnityEngine;
using HRBall.MiniGame;
using HRBall.DataModel;

namespace HRBall.Game
{
	public class MgrMiniInGame_PitchingTest : MgrMiniInGame
	{
		[SerializeField] protected GameObject prefab_ball;

		[SerializeField] PitchTrajectoryPrediction2 pitchTrajectoryPrediction2;

		public void SetPitching_Test()
		{
			pitcher.SetReady();
			pitcher.playerOrigin.pitchForm = pitchTrajectoryPrediction2.pitchForm;
			pitcher.SetPitching(PitchType.FASTBALL);
		}

		protected override void OnStartPitching(PitchType type)
		{
			// 공 인스턴스 생성
			GameObject ball = GameObject.Instantiate(prefab_ball);
			if (ball != null)
			{
				// 공에 TestPitchingBall 컴포넌트 부착
				TestPitchingBall thrownBall = ball.AddComponent<TestPitchingBall> ();
				if (thrownBall != null)
				{
					// The ball plays the path computed by the prediction component, at the
					// batter-view ball speed.
					thrownBall.ShowBall (pitchTrajectoryPrediction2.GetPitchPath(), batterViewBallSpeed);
				}
			}
		}

	}
}
