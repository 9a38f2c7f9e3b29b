using System.Collections.Generic;
using GameServerStandIn;
using HRBall.DataModel;
using HRBall.Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using Valvador.LitJson;
using Valvador.UI;
using Xunit;

// The engine stand-in has one player loop and one set of scene objects for the whole process, so
// tests that run it must not run at the same time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace HRBall.Tests
{
	public class TutorialMatchTests
	{
		[Fact]
		public void TutorialMatchPlaysToAFinalScoreAndLoadsTheLobby()
		{
			var before = new HashSet<GameObject>(SceneManager.GetActiveScene().GetRootGameObjects());
			// The signed-in team and players, as the game server's stand-in holds them.
			using (var server = GameServer.Start(0))
			{
				server.Log = line => { };
				CommonData.team = JsonMapper.ToObject<Team>(server.State["team"].ToJsonString());
				CommonData.players = JsonMapper.ToObject<List<Player>>(server.State["players"].ToJsonString());
				CommonData.playerOrigins = new Dictionary<long, PlayerOrigin>();
				JsonMapper.ToObject<List<PlayerOrigin>>(server.State["playerOrigins"].ToJsonString()).ForEach(o => CommonData.playerOrigins[o.playerOriginId] = o);
			}
			Random.InitState(3);

			// As LoadingView's LoadLevelAsync("InGame", "GameTacticsPlayView_Tutorial", ...) does.
			InGameScene.Build();
			new GameObject("UI Root").AddComponent<UIManager>().StartView = "GameTacticsPlayView_Tutorial";
			TutorialMatch match = null;
			PlayerLoop.RunUntil(() => (match = match ?? Object.FindObjectOfType<TutorialMatch>()) != null && match.State != null && match.State.IsEndOfGame, 60f);

			IngameState state = match.State;
			Assert.True(state.IsEndOfGame);
			Assert.True(match.BattedBallPath.IsHR);
			Assert.Equal(5, state.AwayLineScore.r);
			Assert.Equal(6, state.HomeLineScore.r);
			Assert.Equal(GameDecision.WIN, state.HomeLineup.Decision);
			Assert.True(state.IsWalkOffHit);
			PlayerLoop.Step();
			Assert.Equal("Lobby", SceneManager.GetActiveScene().name);

			foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
			{
				if (!before.Contains(root)) Object.DestroyImmediate(root);
			}
			CommonData.players = null;
		}
	}
}
