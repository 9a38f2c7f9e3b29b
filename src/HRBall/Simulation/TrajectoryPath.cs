/*
 * Runs a TrajectorySimulator and records a position every 0.01 s until the ball reaches the ground
 * or hits the fence. If the ball crosses the fence distance above the fence height, OverFenceTime
 * is recorded and the flight continues. Crossing times are interpolated between samples, and
 * positions are read back by linear interpolation.
 */
using System.Collections.Generic;
using UnityEngine;

namespace HRBall.Simulation
{
	public class TrajectoryPath : IBallPath
	{
		public BallCollision Collision { get; private set; }
		public float? OverFenceTime { get; private set; }
		public float Duration { get; private set; }
		public Vector3 InitialVelocity { get; private set; }
		public Vector3 InitialPosition { get { return positions[0]; } }
		public Vector3 FinalVelocity { get; private set; }
		public Vector3 FinalPosition { get { return GetPositionAtTime(Duration); } }

		private readonly List<Vector3> positions;
		private const float timeInterval = 0.01f;

		public TrajectoryPath(TrajectorySimulator simulator, FenceHit? fenceHit, float deltaTime = timeInterval)
		{
			positions = new List<Vector3>();
			// Simulator substeps per recorded sample; a deltaTime of 0.001 gives 10.
			int steps = Mathf.RoundToInt(timeInterval / deltaTime);
			simulator.DeltaTime = deltaTime;

			Collision = BallCollision.None;
			OverFenceTime = null;
			InitialVelocity = simulator.Velocity;
			positions.Add(simulator.Position);

			while (Collision == BallCollision.None)
			{
				for (int i = 0; i < steps; i++)
				{
					simulator.Next();
				}

				var p1 = simulator.Position;
				var v1 = simulator.Velocity;
				// A NaN velocity ends recording early, with Collision left as None.
				if (float.IsNaN(v1.x))
				{
					FinalVelocity = Vector3.zero;
					Duration = simulator.Time;
					return;
				}

				positions.Add(p1);

				if (fenceHit != null && OverFenceTime == null)
				{
					var dist = Mathf.Sqrt(p1.x * p1.x + p1.z * p1.z);
					// Interpolates the crossing. Example: dist0 99.6, dist 100.4 and fence 100
					// give ratio 0.5, and with 300 samples Duration is 0.01 × 298.5 = 2.985 s.
					if (dist >= fenceHit.Value.distance)
					{
						var p0 = positions[positions.Count - 2];
						var dist0 = Mathf.Sqrt(p0.x * p0.x + p0.z * p0.z);
						var ratio = (fenceHit.Value.distance - dist0) / (dist - dist0);
						Duration = timeInterval * (positions.Count - 2 + ratio);
						var overFencePoint = Vector3.Lerp(p0, p1, ratio);
						if (overFencePoint.y > fenceHit.Value.height)
						{
							OverFenceTime = Duration;
						}
						else
						{
							Collision = BallCollision.Fence;
						}
					}
				}

				// Uses the same interpolation for the ground; it is skipped when this sample
				// already hit the fence.
				if (p1.y <= 0f && v1.y < 0f && Collision == BallCollision.None)
				{
					var p0 = positions[positions.Count - 2];
					var ratio = -p0.y / (p1.y - p0.y);
					Duration = timeInterval * (positions.Count - 2 + ratio);
					Collision = BallCollision.Ground;
				}
			}

			// This is the simulator's velocity at the last full sample, not at the interpolated
			// end time.
			FinalVelocity = simulator.Velocity;
		}

		/// <summary>
		/// Indices outside the recorded range return the last sample.
		/// </summary>
		public static Vector3 GetPositionAtTime(List<Vector3> positions, float elapsedTime)
		{
			int index = Mathf.FloorToInt(elapsedTime / timeInterval);
			if ((index >= 0) && (index < positions.Count - 1))
			{
				float ratio = elapsedTime / timeInterval - index;
				var pos = Vector3.Lerp(positions[index], positions[index + 1], ratio);
				return pos;
			}
			else
			{
				return positions[positions.Count - 1];
			}
		}

		public Vector3 GetPositionAtTime(float t)
		{
			return GetPositionAtTime(positions, Mathf.Min(t, Duration));
		}
	}
}
