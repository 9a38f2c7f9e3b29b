/*
 * Checks the simulator's batted-ball paths at the fence: a fast hit clears it as a home run, a
 * steeper, slower one lands short as an out, and one that lands first then rolls past counts as no
 * home run.
 */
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
			// Precision 1 compares both values rounded to one decimal place.
			Assert.Equal(122f, homeRun.FenceDistance, 1);
			Assert.NotNull(homeRun.OverFenceTime);
			Assert.True(homeRun.IsHR);

			BattedBallPath flyBall = Simulator.Instance.CreateBattedBallPath(bat, 0f, 130f, 36f);
			Assert.InRange(flyBall.FlightDistance, 60f, 122f);
			Assert.False(flyBall.IsHR);
			Assert.True(flyBall.IsOutHit);

			// Off the ground and then over the fence: the fence is passed after the first landing, at the fence.
			BattedBallPath bounceOver = Simulator.Instance.CreateBattedBallPath(bat, -44f, 130f, 38f);
			Assert.Equal(2, bounceOver.Count);
			Assert.False(bounceOver.IsHR);
			// A crossing time later than the flight time means the fence is passed after the first
			// landing.
			Assert.True(bounceOver.OverFenceTime > bounceOver.FlightTime);
			Vector3 atFence = bounceOver.GetPositionAtTime(bounceOver.OverFenceTime.Value);
			// Precision 0 rounds both to whole numbers, so the crossing point's horizontal
			// distance matches the fence.
			Assert.Equal(bounceOver.FenceDistance, Mathf.Sqrt(atFence.x * atFence.x + atFence.z * atFence.z), 0);
		}
	}
}
