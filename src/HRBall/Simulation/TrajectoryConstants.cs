/*
 * Derives, once in the static constructor, the air-dependent factors the trajectory integrator
 * uses, from fixed conditions of 75 °F, zero elevation, 50% humidity and no wind. The public
 * constants give gravity in ft/s², the spin decay time, restitution for ground and fence, and
 * rolling values; the derived fields give the scale for drag and Magnus force, the wind vector and
 * a Reynolds reference for the Adair drag curve.
 */
using UnityEngine;

namespace HRBall.Simulation
{
	public static class TrajectoryConstants
	{
		public const float circumference = 9.125f;

		private const float mass = 5.125f;

		/// <summary>
		/// Negative because the simulation's z axis points up.
		/// </summary>
		public const float g = -32.174f;

		/// <summary>
		/// Time constant in seconds for the exponential spin decay in TrajectorySimulator.
		/// </summary>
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

		static TrajectoryConstants()
		{
			float tempC = Units.Fahrenheit2Celsius(t);
			float elevationM = 0f;
			// Equals the 29.92 inHg barometric pressure times 25.4, i.e. 759.968 mmHg.
			float pressureMmHg = 759.968f;
			float svp = 4.5841f * Mathf.Exp((18.687f - tempC / 234.5f) * tempC / (257.14f + tempC));
			// rho is air density, using temperature, pressure in mmHg and vapour pressure at 50%
			// humidity.
			float rho = 1.2929f * (273f / (tempC + 273f) * (pressureMmHg * Mathf.Exp(-beta * elevationM) - 18.915f * svp / 100f) / 760f);
			float windDirection = 0f;
			// With zero wind speed this vector is zero whatever the direction.
			WindVelocity = new Vector2(0f * Mathf.Sin(windDirection), 0f * Mathf.Cos(windDirection)) * 0.3048037f;
			Const = 0.07182f * rho * 0.06261f * 1f * Mathf.Pow(1f, 2f);
			Re100 = rho * 44.7f * 0.073776424f * (tempC + 273.16f + 120f) / (1.512E-06f * Mathf.Pow(tempC + 273.16f, 1.5f));
		}
	}
}
