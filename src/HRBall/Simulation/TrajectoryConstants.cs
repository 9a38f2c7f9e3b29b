using UnityEngine;

namespace HRBall.Simulation
{
	public static class TrajectoryConstants
	{
		public const float circumference = 9.125f;

		private const float mass = 5.125f;

		public const float g = -32.174f;

		public const float tau = 10000f;

		private const float beta = 0.0001217f;

		private const float t = 75f;

		private const float elev = 0f;

		private const float vWind = 0f;

		private const float phiWind = 0f;

		private const float relativeHumidity = 50f;

		private const float barometricPressure = 29.92f;

		public const float groundRestitutionZ = 0.45f;

		public const float groundRestitutionXY = 0.45f;

		public const float fenceRestitution = 0.5f;

		public const float angularDrag = 0.05f;

		public const float rollingAcceleration = -1.5f;

		public const float rollingThreshold = 0.15f;

		public const float garwinAlpha = 0.4f;

		public static readonly Vector2 WindVelocity;

		public static readonly float Const;

		public static readonly float Re100;

		/// <summary>
		/// Air density and Reynolds scale are fixed at 75 °F, zero elevation and no wind.
		/// </summary>
		static TrajectoryConstants()
		{
			float num = Units.Fahrenheit2Celsius(75f);
			float f = 0f;
			float num2 = 759.968f;
			float num3 = 4.5841f * Mathf.Exp((18.687f - num / 234.5f) * num / (257.14f + num));
			// num4 is air density, using temperature, pressure in mmHg and vapour pressure at 50%
			// humidity.
			float num4 = 1.2929f * (273f / (num + 273f) * (num2 * Mathf.Exp(-0.0001217f * f) - 18.915f * num3 / 100f) / 760f);
			float f2 = 0f;
			WindVelocity = new Vector2(0f * Mathf.Sin(f2), 0f * Mathf.Cos(f2)) * 0.3048037f;
			// The multipliers of 1 stand for unit wind and radius terms, so Const depends only on
			// density.
			Const = 0.07182f * num4 * 0.06261f * 1f * Mathf.Pow(1f, 2f);
			Re100 = num4 * 44.7f * 0.073776424f * (num + 273.16f + 120f) / (1.512E-06f * Mathf.Pow(num + 273.16f, 1.5f));
		}
	}
}
