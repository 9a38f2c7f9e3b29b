/*
 * Builds the full path of a batted ball as a chain of segments: flight arcs that end in ground
 * bounces or at most one fence rebound, then optional rolling. The constructor converts the speed
 * from km/h, derives backspin from the launch angle and checks for fence crossings only until the
 * ball first hits the fence. Segments are simulated with the ball radius subtracted from the
 * height, and GetPositionAtTime adds it back. The query members classify the hit from the first
 * segment and estimate fielding times over the whole path.
 */
using UnityEngine;
using Valvador;

namespace HRBall.Simulation
{
	public class BattedBallPath : MultiBallPath
	{
		public float Direction { get; private set; }
		public float Velocity { get; private set; }
		public float Angle { get; private set; }
		public float FenceDistance { get; private set; }

		private Vector3 positionAdjustment = Vector3.zero;

		public BattedBallPath(Vector3 pos, float direction, float velocity, float angle, float? ballRadius = null)
		{
			Direction = direction;
			Velocity = velocity;
			Angle = angle;

			if (ballRadius != null)
			{
				positionAdjustment = new Vector3(0f, ballRadius.Value, 0f);
			}
			else
			{
				positionAdjustment = new Vector3(0f, 0.036888134f, 0f);
			}
			
			var dir = new BallDirection() { theta = angle, phi = direction };
			// The angle is folded around 45° and scaled by speed. Example: 30° and 60° both give
			// 1500 at 160, and 45° at 120 gives min(2250, 2000) × 120/160 = 1500.
			var spin = new BallSpin() {
				wb = Mathf.Clamp((angle <= 45f ? angle : 90f - angle) * 50f, -2000f, 2000f) * velocity / 160f,
				ws = 0f,
				wg = 1f,
			};
			// Converts km/h to m/s; for example, 144 km/h becomes 40 m/s.
			var v0 = dir.ToVector() * velocity / 3.6f;

			var fenceHit = SingletonMonoBehaviour<Simulator>.Instance.GetFenceHit(direction);
			this.FenceDistance = fenceHit.distance;

			bool stopped = false;
			bool hitFence = false;
			var p0 = pos - positionAdjustment;
			var v = v0 ;

			// Ends once a segment clears the fence, the bounces die out, or the horizontal
			// velocity is zero.
			while (OverFenceTime == null && !stopped && !(v.x == 0f && v.z == 0f))
			{
				var simulator = new TrajectorySimulator(p0, v, spin);
				// The fence is ignored after the first fence contact, so the rebound cannot hit it
				// again.
				var parabola = new TrajectoryPath(simulator, hitFence ? (FenceHit?)null : fenceHit);
				p0 = parabola.FinalPosition;

				if (parabola.Collision == BallCollision.Fence)
				{
					hitFence = true;
					spin.wb = 0f;
					spin.wg = 1f;
					// The rebound keeps half of the reflected speed and drops its backspin.
					v = Vector3.Reflect(parabola.FinalVelocity, fenceHit.normal) * 0.5f;
				}
				else
				{
					simulator.SimulateBounce();
					spin = simulator.Spin;
					v = simulator.Velocity;
				}

				Add(parabola);

				// A vertical speed under 0.15 m/s ends the bouncing; the ball is put on the ground
				// so that it can roll.
				if (Mathf.Abs(v.y) < 0.15f)
				{
					stopped = true;
					v.y = 0f;
					p0.y = 0f;
				}
			}

			if (stopped)
			{
				if (!(v.x == 0f && v.z == 0f))
				{
					// Rolls with a deceleration of 1.5 m/s².
					var rolling = new RollingBollPath(p0, v, -1.5f, hitFence ? (FenceHit?)null : fenceHit);
					Add(rolling);
					
					// A roll into the fence adds a second roll, reflected at half speed, with no
					// fence check.
					if (!hitFence && rolling.Collision == BallCollision.Fence)
					{
						hitFence = true;
						spin.wb = 0f;
						spin.wg = 1f;
						p0 = rolling.FinalPosition;
						v = Vector3.Reflect(rolling.FinalVelocity, fenceHit.normal) * 0.5f;
						rolling = new RollingBollPath(p0, v, -1.5f, null);
						Add(rolling);
					}
				}
			}
		}
		
		/// <summary>
		/// Time of the first segment only, which ends at the first landing, fence contact or end of
		/// flight.
		/// </summary>
		public float FlightTime => Count != 0 ? paths[0].Duration : 0f;
		public bool IsFair => Direction >= -45f && Direction <= 45f;

		/// <summary>
		/// Judged by where the first segment ends. The ball is infield if that point has z ≥
		/// -18.440624, or if it lies within 28.956352 horizontally of (0,0,-18.440624). With no
		/// segments it counts as infield.
		/// </summary>
		public bool IsInfieldBall
		{
			get
			{
				if (Count == 0) return true;
				var p = paths[0].FinalPosition;

				if (p.z >= -18.440624f)
				{
					return true;
				}
				else
				{
					var d = p - new Vector3(0f, 0f, -18.440624f);
					var dist = Mathf.Sqrt(d.x * d.x + d.z * d.z);
					return dist <= 28.956352f;
				}
			}
		}
		
		/// <summary>
		/// Needs a single segment, meaning the first flight cleared the fence.
		/// </summary>
		public bool IsHR => IsFair && OverFenceTime != null && Count == 1;
		public bool IsOutHit => IsFair && !IsInfieldBall;
		
		public float FlightDistance
		{
			get
			{
				if (Count == 0) return 0f;
				var p = paths[0].FinalPosition;
				return Mathf.Sqrt(p.x * p.x + p.z * p.z);
			}
		}

		public bool IsLandedAtTime(float t)
		{
			return Count < 1 || t >= paths[0].Duration;
		}

		public bool IsOverFenceAtTime(float t)
		{
			return OverFenceTime != null && t >= OverFenceTime.Value;
		}

		public float GetFlightDistanceAtTime(float t)
		{
			if (Count == 0) return 0f;
			var p = paths[0].GetPositionAtTime(t);
			return Mathf.Sqrt(p.x * p.x + p.z * p.z);
		}

		/// <summary>
		/// Samples the ball every deltaTime up to fence clearance or the end of the path. It
		/// returns the first time at which a fielder at pos, moving at speed km/h after a delay,
		/// reaches the ball while it is at or below maxY. Example: 18 km/h is 5 m/s, so with a 10 m
		/// gap and a 0.5 s delay the fielder needs 2.5 s. If no sample works, it returns null for a
		/// ball that clears the fence, otherwise the time to reach the final position.
		/// </summary>
		public float? CalcCatchTime(Vector3 pos, float delay, float speed, float maxY, float deltaTime = 0.1f)
		{
			var tfMax = OverFenceTime != null ? OverFenceTime.Value : Duration;
			speed = speed / 3.6f;

			for (float t = 0; t <= tfMax; t += deltaTime)
			{
				var p = GetPositionAtTime(t);
				if (p.y <= maxY)
				{
					var d = pos - p;
					var dist = Mathf.Sqrt(d.x * d.x + d.z * d.z);
					if (dist / speed + delay <= t)
					{
						return t;
					}
				}
			}

			if (OverFenceTime != null)
			{
				return null;
			}
			else
			{
				var d = FinalPosition - pos;
				var dist = Mathf.Sqrt(d.x * d.x + d.z * d.z);
				return dist / speed + delay;
			}
		}

		/// <summary>
		/// Returns the sample just before the horizontal distance to pos stops shrinking, or tfMax
		/// if it shrinks to the end.
		/// </summary>
		public float GetNearestTime(Vector3 pos, float deltaTime = 0.1f)
		{
			float min = float.MaxValue;
			var tfMax = OverFenceTime != null ? OverFenceTime.Value : Duration;
			for (float t = 0; t <= tfMax; t += deltaTime)
			{
				var d = pos - GetPositionAtTime(t);
				var dist = Mathf.Sqrt(d.x * d.x + d.z * d.z);
				if (dist >= min)
				{
					return t - deltaTime;
				}

				min = dist;
			}

			return tfMax;
		}

		public override Vector3 GetPositionAtTime(float t)
		{
			return base.GetPositionAtTime(t) + positionAdjustment;
		}
	}
}
