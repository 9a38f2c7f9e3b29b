/*
 * Drives the game's own tween components on the static player loop. One test counts a label up
 * through a formatted value tween and waits for its finish callback. The other sets up a camera's
 * transform and field-of-view tweens, runs them forward and then back, and checks the callback
 * that reports which direction ended.
 */
using HRBall.MiniGame;
using UnityEngine;
using Xunit;

namespace HRBall.Tests
{
	/// <summary>The game's own tweens and tween users, run on the player loop.</summary>
	[Collection("PlayerLoop")]
	public class TweenTests
	{
		[Fact]
		public void TweenValueCountsTheLabelUpAndFinishes()
		{
			// Reset first, so objects left over from earlier tests don't keep ticking on the
			// shared loop.
			PlayerLoop.Reset();
			var go = new GameObject("Score");
			var label = go.AddComponent<UILabel>();
			bool finished = false;

			// A quarter second into a half-second tween the count is partway, so the label can't
			// read 1,200 yet; the "#,##0" format adds the thousands comma.
			TweenValue.Begin(go, 0.5f, "{0:#,##0}", 0f, 1200f).SetOnFinished(() => finished = true);
			PlayerLoop.Run(0.25f);
			Assert.False(finished);
			Assert.NotEqual("1,200", label.text);

			Assert.True(PlayerLoop.RunUntil(() => finished, 1f));
			Assert.Equal("1,200", label.text);
		}

		[Fact]
		public void StrikeDerbyCameraReportsWhichWayItsTweenEnded()
		{
			PlayerLoop.Reset();
			var go = new GameObject("PitchingCamera");
			var cam = go.AddComponent<Camera>();
			var derby = go.AddComponent<TweenCamera_StrikeDerby>();
			derby.tween_transform = go.AddComponent<TweenTransform>();
			derby.tween_transform.to = new GameObject("PitchingView").transform;
			derby.tween_transform.to.position = new Vector3(0f, 2f, -5f);
			derby.tween_transform.eventReceiver = go;
			derby.tween_transform.callWhenFinished = "TweenEnd_PitchingView";
			derby.tween_Fov = go.AddComponent<TweenFOV>();
			derby.tween_Fov.from = 60f;
			derby.tween_Fov.to = 30f;
			// Both tweens start disabled, so nothing moves until TweenPitchingView sets them
			// going.
			derby.tween_transform.enabled = derby.tween_Fov.enabled = false;
			bool? started = null;
			derby.onPitchingViewFinished = isStart => started = isStart;

			derby.TweenPitchingView(true);
			Assert.True(PlayerLoop.RunUntil(() => started != null, 3f));
			Assert.True(started);
			Assert.Equal(30f, cam.fieldOfView, 3);
			Assert.Equal(2f, go.transform.position.y, 3);

			started = null;
			derby.TweenPitchingView(false);
			// The reverse run must not report within its first 1.4 seconds.
			PlayerLoop.Run(1.4f);
			Assert.Null(started);
			Assert.True(PlayerLoop.RunUntil(() => started != null, 3f));
			Assert.False(started);
			Assert.Equal(60f, cam.fieldOfView, 3);
		}
	}
}
