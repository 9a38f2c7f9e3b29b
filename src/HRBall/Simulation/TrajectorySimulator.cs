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
		/// Converts feet to metres and swaps axes: simulation z (up) becomes Unity y.
		/// ToSimulationCoord is its inverse.
		/// </summary>
		private static Vector3 ToIngameCoord(Vector3 vector)
		{
			Vector3 vector2 = vector * 0.3048037f;
			return new Vector3(0f - vector2.x, vector2.z, 0f - vector2.y);
		}

		private static Vector3 ToSimulationCoord(Vector3 vector)
		{
			Vector3 vector2 = vector * 3.2808f;
			return new Vector3(0f - vector2.x, 0f - vector2.z, vector2.y);
		}

		/// <summary>
		/// Converts backspin, sidespin and gyro spin in rpm into an angular velocity vector in
		/// rad/s, relative to the launch direction. A purely vertical v0 makes num3 zero and
		/// divides by it.
		/// </summary>
		public TrajectorySimulator(Vector3 p0, Vector3 v0, BallSpin spin)
		{
			p0 = ToSimulationCoord(p0);
			v0 = ToSimulationCoord(v0);
			float num = v0.magnitude;
			float num2 = v0.z / num;
			float num3 = Mathf.Sqrt(v0.x * v0.x + v0.y * v0.y) / num;
			float num4 = v0.x / num / num3;
			float num5 = v0.y / num / num3;
			float num6 = (spin.wb * num5 - spin.ws * num2 * num4 + spin.wg * v0.x / num) * 3.1415927f / 30f;
			float num7 = (0f - spin.wb * num4 - spin.ws * num2 * num5 + spin.wg * v0.y / num) * 3.1415927f / 30f;
			float num8 = (spin.ws * num3 + spin.wg * v0.z / num) * 3.1415927f / 30f;
			omega = Mathf.Sqrt(num6 * num6 + num7 * num7 + num8 * num8);
			// romega is the surface speed of the spinning ball, using its radius in feet.
			romega = 1.4522889f * omega / 12f;
			w = new Vector3(num6, num7, num8);
			c0 = TrajectoryConstants.Const;
			wv = TrajectoryConstants.WindVelocity;
			p = p0;
			v = v0;
			a = CalcAcceleration();
			Spin = spin;
		}

		private Vector3 CalcAcceleration()
		{
			float num = Mathf.Sqrt((v.x - wv.x) * (v.x - wv.x) + (v.y - wv.y) * (v.y - wv.y) + v.z * v.z);
			// Spin factor S decays with time constant tau, 10000 s.
			float num2 = romega / num * Mathf.Exp(-Time / 10000f);
			float num3 = CalcConstantCd(num);
			float num4 = CalcCrossModelMagnus(num2);
			float num5 = (0f - c0) * num3 * num;
			float num6 = num5 * (v.x - wv.x);
			float num7 = num5 * (v.y - wv.y);
			float num8 = num5 * v.z;
			float num9 = c0 * (num4 / omega) * num;
			float num10 = num9 * (w.y * v.z - w.z * (v.y - wv.y));
			float num11 = num9 * (w.z * (v.x - wv.x) - w.x * v.z);
			float num12 = num9 * (w.x * (v.y - wv.y) - w.y * (v.x - wv.x));
			float x = num6 + num10;
			float y = num7 + num11;
			// Gravity acts on the vertical simulation axis only.
			float z = num8 + num12 + -32.174f;
			return new Vector3(x, y, z);
		}

		public static float CalcAdair3Drag(float vw)
		{
			float num = 22827986f / TrajectoryConstants.Re100;
			float num2 = 4405401f / TrajectoryConstants.Re100;
			return 0.5f + -0.227f / (1f + Mathf.Exp(-(vw - num) / num2));
		}

		/// <summary>
		/// Drag coefficient is held at 0.33 whatever the speed; CalcAdair3Drag is the
		/// speed-dependent option.
		/// </summary>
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
			// The lift coefficient rises with S towards 1/2.32.
			return 1f / (2.32f + 0.4f / s);
		}

		/// <summary>
		/// Integrates one step with fixed DeltaTime, in seconds, using position-from-acceleration
		/// then velocity.
		/// </summary>
		public void Next()
		{
			Time += DeltaTime;
			p += v * DeltaTime + a * (0.5f * DeltaTime * DeltaTime);
			v += a * DeltaTime;
			a = CalcAcceleration();
		}

		/// <summary>
		/// Resolves a ground bounce. Backspin fades 5% per second of flight, a rolling-friction
		/// model sets the new horizontal speed and backspin, and vertical speed reverses at 0.45
		/// restitution.
		/// </summary>
		public void SimulateBounce()
		{
			BallSpin spin = Spin;
			float num = spin.wb * (1f - Mathf.Clamp01(0.05f * Time));
			float num2 = 0.121022604f;
			float num3 = Mathf.Sqrt(v.x * v.x + v.y * v.y);
			float y = (0f - num) / 60f * 2f * 3.1415927f;
			float y2 = (0.82f * num3 + 0.58000004f * num2 * y) / 1.4f;
			float num4 = (1.45f * y2 + -0.049999982f * num2 * y) / (num2 * 1.4f);
			spin.wb = (0f - num4) * 60f / 2f / 3.1415927f;
			v = new Vector3(v.x * y2 / num3, v.y * y2 / num3, (0f - v.z) * 0.45f);
			Spin = spin;
		}
	}
}
