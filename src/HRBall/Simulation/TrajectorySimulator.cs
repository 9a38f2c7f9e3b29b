/*
 * Integrates a ball's flight in feet with a fixed time step under gravity, air drag and Magnus
 * lift from spin. The constructor converts position and velocity from game metres to simulation
 * axes in feet, turns rpm spin into angular velocity, and computes the first acceleration. Each
 * Next advances time, position and velocity, then recomputes acceleration; SimulateBounce replaces
 * velocity and backspin at ground contact. Position, Velocity and Acceleration convert back to
 * game coordinates.
 */
using UnityEngine;

namespace HRBall.Simulation
{
	public class TrajectorySimulator
	{
		private readonly Vector2 wv;

		private readonly float c0;

		private readonly float omega;

		private readonly float romega;

		private Vector3 p;

		private Vector3 v;

		private Vector3 a;

		private Vector3 w;

		/// <summary>
		/// Step in seconds used by each Next call; a change applies from the next step on.
		/// </summary>
		public float DeltaTime = 0.001f;

		public float Time { get; private set; }

		public BallSpin Spin { get; private set; }

		public Vector3 Position
		{
			get
			{
				return ToIngameCoord(p);
			}
		}

		public Vector3 Velocity
		{
			get
			{
				return ToIngameCoord(v);
			}
		}

		public Vector3 Acceleration
		{
			get
			{
				return ToIngameCoord(a);
			}
		}

		/// <summary>
		/// Simulation x is negated into game x, simulation z (up) becomes game y, and y is negated
		/// into game z: (1, 2, 3) ft gives about (-0.305, 0.914, -0.610) m.
		/// </summary>
		private static Vector3 ToIngameCoord(Vector3 vector)
		{
			Vector3 vector2 = vector * Units.ft2m;
			return new Vector3(0f - vector2.x, vector2.z, 0f - vector2.y);
		}

		/// <summary>
		/// Inverse of ToIngameCoord up to the rounding of the two factors.
		/// </summary>
		private static Vector3 ToSimulationCoord(Vector3 vector)
		{
			Vector3 vector2 = vector * Units.m2ft;
			return new Vector3(0f - vector2.x, 0f - vector2.z, vector2.y);
		}

		/// <summary>
		/// Converts backspin, sidespin and gyro spin in rpm into an angular velocity vector in
		/// rad/s, relative to the launch direction. A purely vertical v0 makes cosLaunch zero and
		/// divides by it.
		/// </summary>
		public TrajectorySimulator(Vector3 p0, Vector3 v0, BallSpin spin)
		{
			p0 = ToSimulationCoord(p0);
			v0 = ToSimulationCoord(v0);
			float speed = v0.magnitude;
			float sinLaunch = v0.z / speed;
			float cosLaunch = Mathf.Sqrt(v0.x * v0.x + v0.y * v0.y) / speed;
			float sinDirection = v0.x / speed / cosLaunch;
			float cosDirection = v0.y / speed / cosLaunch;
			float wx = (spin.wb * cosDirection - spin.ws * sinLaunch * sinDirection + spin.wg * v0.x / speed) * Mathf.PI / 30f;
			float wy = (0f - spin.wb * sinDirection - spin.ws * sinLaunch * cosDirection + spin.wg * v0.y / speed) * Mathf.PI / 30f;
			float wz = (spin.ws * cosLaunch + spin.wg * v0.z / speed) * Mathf.PI / 30f;
			omega = Mathf.Sqrt(wx * wx + wy * wy + wz * wz);
			romega = 1.4522889f * omega / 12f;
			w = new Vector3(wx, wy, wz);
			c0 = TrajectoryConstants.Const;
			wv = TrajectoryConstants.WindVelocity;
			p = p0;
			v = v0;
			a = CalcAcceleration();
			Spin = spin;
		}

		private Vector3 CalcAcceleration()
		{
			// Airspeed relative to the wind; wind has no vertical part, so v.z is used as is.
			float vw = Mathf.Sqrt((v.x - wv.x) * (v.x - wv.x) + (v.y - wv.y) * (v.y - wv.y) + v.z * v.z);
			// Spin factor fades over time with time constant tau.
			float s = romega / vw * Mathf.Exp(-Time / TrajectoryConstants.tau);
			// CalcConstantCd is chosen here, so Cd stays 0.33 at every speed.
			float cd = CalcConstantCd(vw);
			float cl = CalcCrossModelMagnus(s);
			float dragFactor = (0f - c0) * cd * vw;
			float dragX = dragFactor * (v.x - wv.x);
			float dragY = dragFactor * (v.y - wv.y);
			float dragZ = dragFactor * v.z;
			// Dividing cl by omega turns w into a unit spin axis, so the cross product below gives
			// a force perpendicular to both spin and airflow.
			float magnusFactor = c0 * (cl / omega) * vw;
			float magnusX = magnusFactor * (w.y * v.z - w.z * (v.y - wv.y));
			float magnusY = magnusFactor * (w.z * (v.x - wv.x) - w.x * v.z);
			float magnusZ = magnusFactor * (w.x * (v.y - wv.y) - w.y * (v.x - wv.x));
			float x = dragX + magnusX;
			float y = dragY + magnusY;
			float z = dragZ + magnusZ + TrajectoryConstants.g;
			return new Vector3(x, y, z);
		}

		public static float CalcAdair3Drag(float vw)
		{
			float criticalSpeed = 22827986f / TrajectoryConstants.Re100;
			float transitionWidth = 4405401f / TrajectoryConstants.Re100;
			return 0.5f + -0.227f / (1f + Mathf.Exp(-(vw - criticalSpeed) / transitionWidth));
		}

		public static float CalcConstantCd(float vw)
		{
			return 0.33f;
		}

		public static float CalcHubbardModelMagnus(float s)
		{
			if (!(s < 0.1f))
			{
				return 0.09f + 0.6f * s;
			}
			return 1.5f * s;
		}

		public static float CalcCrossModelMagnus(float s)
		{
			return 1f / (2.32f + 0.4f / s);
		}

		public void Next()
		{
			Time += DeltaTime;
			// Constant-acceleration update over one step: with v.z 100, a.z -32.174 and dt 0.001,
			// p.z rises by about 0.099984.
			p += v * DeltaTime + a * (0.5f * DeltaTime * DeltaTime);
			v += a * DeltaTime;
			a = CalcAcceleration();
		}

		/// <summary>
		/// Backspin first decays linearly with flight time (5% per second, gone after 20 s); a
		/// contact model then sets new horizontal speed and spin, keeps the horizontal direction by
		/// scaling x and y, and reverses vertical speed scaled by groundRestitutionZ.
		/// </summary>
		public void SimulateBounce()
		{
			BallSpin spin = Spin;
			float backspin = spin.wb * (1f - Mathf.Clamp01(TrajectoryConstants.angularDrag * Time));
			float radius = 0.121022604f;
			float horizontalSpeed = Mathf.Sqrt(v.x * v.x + v.y * v.y);
			// rpm to rad/s, with the sign flipped.
			float angularVelocity = (0f - backspin) / 60f * 2f * Mathf.PI;
			float newHorizontalSpeed = (0.82f * horizontalSpeed + 0.58000004f * radius * angularVelocity) / 1.4f;
			float newAngularVelocity = (1.45f * newHorizontalSpeed + -0.049999982f * radius * angularVelocity) / (radius * 1.4f);
			// Back to rpm with the sign restored, stored in the local copy that is written to Spin
			// below.
			spin.wb = (0f - newAngularVelocity) * 60f / 2f / Mathf.PI;
			v = new Vector3(v.x * newHorizontalSpeed / horizontalSpeed, v.y * newHorizontalSpeed / horizontalSpeed, (0f - v.z) * TrajectoryConstants.groundRestitutionZ);
			Spin = spin;
		}
	}
}
