using System.Collections.Generic;
using HRBall.DataModel;
using HRBall.Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in has one player loop and one set of scene objects for the whole process, so
// tests that run it must not run at the same time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace HRBall.Tests
{
	public class TutorialMatchTests
	{
		[Fact]
		public void TutorialMatchPlaysToAFinalScore()
		{
			var before = new HashSet<GameObject>(SceneManager.GetActiveScene().GetRootGameObjects());
			CommonData.players = null;
			Random.InitState(3);
			InGameScene.TutorialMatch = true;
			InGameScene.Build();
			TutorialMatch match = Object.FindObjectOfType<TutorialMatch>();
			PlayerLoop.RunUntil(() => match.State != null && match.State.IsEndOfGame, 60f);

			IngameState state = match.State;
			Assert.True(state.IsEndOfGame);
			Assert.True(match.BattedBallPath.IsHR);
			Assert.Equal(5, state.AwayLineScore.r);
			Assert.Equal(6, state.HomeLineScore.r);
			Assert.Equal(GameDecision.WIN, state.HomeLineup.Decision);
			Assert.True(state.IsWalkOffHit);

			foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
			{
				if (!before.Contains(root)) Object.DestroyImmediate(root);
			}
			InGameScene.TutorialMatch = false;
			CommonData.players = null;
		}
	}
}
