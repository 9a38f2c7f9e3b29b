using HRBall.Simulation;
using UnityEngine;
using Xunit;

namespace HRBall.Tests
{
	public class BattedBallPathTests
	{
		[Fact]
		public void BallThatClearsTheFenceIsAHomeRunAndOneThatFallsShortIsNot()
		{
			Vector3 bat = new Vector3(0f, 1f, 0f);

			BattedBallPath homeRun = Simulator.Instance.CreateBattedBallPath(bat, 0f, 165f, 28f);
			Assert.Equal(122f, homeRun.FenceDistance, 1);
			Assert.NotNull(homeRun.OverFenceTime);
			Assert.True(homeRun.IsHR);

			// The second hit must land beyond 60 but short of the 122 fence, so it is no home run.
			BattedBallPath flyBall = Simulator.Instance.CreateBattedBallPath(bat, 0f, 130f, 36f);
			Assert.InRange(flyBall.FlightDistance, 60f, 122f);
			Assert.False(flyBall.IsHR);
			Assert.True(flyBall.IsOutHit);
		}
	}
}
