using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using HRBall.DataModel;
using HRBall.Game;
using UnityEngine;
using Valvador.Http;
using Xunit;

namespace HRBall.Tests
{
	/// <summary>
	/// A single-league game's tactics go to the server as MgrInGame sends them: POST to the single
	/// league's tactics call with the game id, the number of plate appearances and the tactics.
	/// </summary>
	[Collection("PlayerLoop")]
	public class LeagueTacticsTests
	{
		class Runner : MonoBehaviour { }

		[Fact]
		public void SingleLeagueTacticsArePostedWithGameAndPaCount()
		{
			var calls = new System.Collections.Generic.List<string>();
			using (TeamNameChangeTests.Serve(path => "{}", calls)) {
				var mgr = (MgrInGame)RuntimeHelpers.GetUninitializedObject(typeof(MgrInGame));
				var state = new IngameState();
				typeof(IngameState).GetProperty("Tactics").SetValue(state, new PaTactics());
				foreach (var (name, value) in new (string, object)[] { ("gameId", 42L), ("leagueType", LeagueType.Single), ("ingameState", state) })
					typeof(MgrInGame).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(mgr, value);

				var request = (HttpRequest)typeof(MgrInGame).GetMethod("PostLeagueTactics", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(mgr, null);
				new GameObject("sender").AddComponent<Runner>().StartCoroutine(request.Send());
				var clock = System.Diagnostics.Stopwatch.StartNew();
				while (calls.Count == 0 && clock.ElapsedMilliseconds < 5000) {
					PlayerLoop.Step();
					System.Threading.Thread.Sleep(5);
				}
				string seen = calls[0];

				Assert.StartsWith("POST /api/single-league-tactics ", seen);
				Assert.Contains("\"gameId\":42", seen);
				Assert.Contains("\"numberOfPA\":0", seen);
				Assert.Contains("\"tactics\":{", seen);
			}
		}
	}
}
