/*
 * Holds offensive tactic values and lowers its difficulty by an interruption's deltaHit.
 */
using HRBall.DataModel;
using UnityEngine;

namespace HRBall.Simulation
{
	public class OffensiveTacticInfo
	{
		public float deltaHit;
		public float deltaIso;
		public float shift;
		public int difficulty;

		public static float difficultySlope = 0.035f;

		/// <summary>
		/// Example: difficulty 5 and deltaHit 0.07 give 5 − 2 = 3; the result is clamped to 1–9.
		/// </summary>
		public int CalcDifficulty(PaInterruption interruption)
		{
			return Mathf.Clamp(difficulty - Mathf.RoundToInt((float)interruption.deltaHit / difficultySlope), 1, 9);
		}
	}
}
