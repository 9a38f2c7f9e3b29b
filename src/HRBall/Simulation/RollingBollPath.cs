/*
 * Moves a rolling ball in a straight line, decelerating along its velocity until it stops. If a
 * fence is given and within reach, the roll ends there instead. Positions and velocities are
 * closed-form and clamped at Duration.
 */
using UnityEngine;

namespace HRBall.Simulation
{
	public class RollingBollPath : IBallPath
	{
		public BallCollision Collision { get; private set; }
		public float? OverFenceTime { get { return null; } }
		public float Duration { get; private set; }
		public Vector3 InitialVelocity { get { return v0; } }
		public Vector3 InitialPosition { get { return p0; } }
		public Vector3 FinalVelocity { get { return GetVelocityAtTime(Duration); } }
		public Vector3 FinalPosition { get { return GetPositionAtTime(Duration); } }

		private Vector3 p0, v0, a0;

		public RollingBollPath(Vector3 p0, Vector3 v0, float a, FenceHit? fenceHit)
		{
			this.p0 = p0;
			this.v0 = v0;
			a0 = v0.normalized * a;
			// Example: 6 m/s with a = -1.5 stops after 4 s.
			Duration = v0.magnitude / a0.magnitude;
			Collision = BallCollision.None;

			if (fenceHit != null)
			{
				var v0s = Mathf.Sqrt(v0.x * v0.x + v0.z * v0.z);
				var d = Mathf.Sqrt(p0.x * p0.x + p0.z * p0.z);
				var a0s = -Mathf.Sqrt(a0.x * a0.x + a0.z * a0.z);

				// Solves d + v·t + a·t²/2 = fence distance, with a negative, for the earlier root.
				// Example: v=6, d=90 and fence 100 give disc 6 and t ≈ 2.37 s.
				float discriminant = v0s * v0s - 2 * a0s * (d - fenceHit.Value.distance);
				if (discriminant >= 0)
				{
					Duration = (-v0s + Mathf.Sqrt(discriminant)) / a0s;
					Collision = BallCollision.Fence;
				}
			}
		}

		public Vector3 GetPositionAtTime(float t)
		{
			t = Mathf.Min(t, Duration);
			return p0 + v0 * t + a0 * t * t / 2f;
		}

		public Vector3 GetVelocityAtTime(float t)
		{
			t = Mathf.Min(t, Duration);
			return v0 + a0 * t;
		}
	}
}
