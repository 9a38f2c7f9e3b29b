/*
 * Runs twelve ExponentialBackoff waits in a coroutine on the player loop's clock and checks each
 * measured delay against a band around an interval that grows by half each time, up to 20 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace HRBall.Tests
{
	/// <summary>
	/// ExponentialBackoff's retry delays, waited on the player loop's clock.
	/// </summary>
	[Collection("PlayerLoop")]
	public class ExponentialBackoffTests
	{
		class CoroutineHost : MonoBehaviour { }

		static IEnumerator Retries(ExponentialBackoff backoff, int count, List<float> waits)
		{
			for (int i = 0; i < count; i++)
			{
				float start = Time.time;
				yield return backoff.Backoff();
				waits.Add(Time.time - start);
			}
		}

		[Fact]
		public void EachDelayIsWithinHalfOfAnIntervalGrowingOneAndAHalfTimesUpToTwentySeconds()
		{
			PlayerLoop.Reset();
			// A fixed seed makes the random delays the same on every run.
			Random.InitState(7);
			var host = new GameObject("retry").AddComponent<CoroutineHost>();
			var waits = new List<float>();
			host.StartCoroutine(Retries(new ExponentialBackoff(), 12, waits));

			Assert.True(PlayerLoop.RunUntil(() => waits.Count == 12, 400f));
			float interval = 0.5f;
			foreach (float wait in waits)
			{
				// One frame's delta is added because waits are measured in whole frames.
				Assert.InRange(wait, interval * 0.5f, interval * 1.5f + PlayerLoop.DefaultDeltaTime);
				// Intervals run 0.5, 0.75, 1.125 … 12.81, 19.22, and once one reaches 20/1.5
				// (about 13.33) they stay at 20, so the last three checks all use 20.
				interval = interval >= 20f / 1.5f ? 20f : interval * 1.5f;
			}
			Assert.Equal(20f, interval);
		}
	}
}
