/*
 * Checks MgrMiniInGame's private CalculateScore_B on one fever home run with a combo of 3,
 * comparing it to the formula worked out from the same flight distance. Reflection sets the
 * private fields the method reads: the batted-ball manager with its path and HR result, fever
 * mode, the batter's grade with its value, and the combo bonus table.
 */
using System.Collections.Generic;
using System.Reflection;
using HRBall.DataModel;
using HRBall.Game;
using HRBall.Simulation;
using UnityEngine;
using Xunit;

namespace HRBall.Tests
{
	/// <summary>
	/// A home-run derby swing scored by MgrMiniInGame's rules: from 100 on, d*m + (d*m - 100)*10*g,
	/// plus 80 for a homerun and the combo's bonus, with m 2 in fever and g the batter grade's value.
	/// </summary>
	[Collection("PlayerLoop")]
	public class MiniGameScoreTests
	{
		static void Set(object target, string field, object value)
		{
			// Looks only at the non-public instance fields declared on the object's own runtime
			// type.
			target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);
		}

		static T Get<T>(object target, string field)
		{
			return (T)target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
		}

		[Fact]
		public void FeverHomerunWithComboScoresByTheDerbyFormula()
		{
			PlayerLoop.Reset();
			var go = new GameObject("mini game");
			// Kept inactive so the components added next don't run their Awake before their fields
			// are set.
			go.SetActive(false);
			MgrMiniInGame mgr = go.AddComponent<MgrMiniInGame>();
			MgrBattedBall battedBall = go.AddComponent<MgrBattedBall>();
			BattedBallPath path = Simulator.Instance.CreateBattedBallPath(new Vector3(0f, 1f, 0f), 0f, 165f, 28f);
			Set(battedBall, "battedBallPath", path);
			Set(battedBall, "resultCode", (PaResultCode?)PaResultCode.HR);
			Set(mgr, "mgrBattedBall", battedBall);
			Set(mgr, "bFeverMode", true);
			Get<PlayerOrigin>(mgr, "batterOrigin").grade = PlayerGrade.NORMAL;
			Get<Dictionary<PlayerGrade, float>>(mgr, "playerGradeValueTable")[PlayerGrade.NORMAL] = 1.5f;
			var combo = Get<Dictionary<int, int>>(mgr, "comboScoreTable");
			// Combo n is worth n times 10, so the combo of 3 adds 30.
			for (int i = 1; i <= 20; i++) combo[i] = i * 10;
			mgr.InfoGame.curCombo = 3;

			int score = (int)typeof(MgrMiniInGame).GetMethod("CalculateScore_B", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(mgr, null);

			float d = path.FlightDistance * 2f;
			Assert.True(d >= 100f);
			// For a d of 120 this gives 120 + 20 × 10 × 1.5 + 80 + 30 = 530, and it is cast to int
			// the way the score is.
			Assert.Equal((int)(d + (d - 100f) * 10f * 1.5f + 80f + 30f), score);
			Assert.Equal(score, mgr.InfoGame.score);
			PlayerLoop.Reset();
		}
	}
}
