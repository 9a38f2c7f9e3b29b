using GameServerStandIn;
using HRBall.DataModel;
using UnityEngine;
using Valvador.Data;
using Valvador.Http;
using Xunit;

namespace HRBall.Tests
{
	/// <summary>
	/// The home data sync against the game server's stand-in on a free 127.0.0.1 port: DataSource fetches
	/// the user and team paths as CommonData binds them (RestBind under /api), writes one back, and HttpApi
	/// gets the settings. CommonData and the boot screens are not built yet (the full boot test waits in
	/// pending/tests), so the root here binds the same members.
	/// </summary>
	[Collection("PlayerLoop")]
	public class HomeDataSyncTests
	{
		[RestBind(typeof(HomeDataSyncTests), "apiHost", null, Path = "/api")]
		public class Root
		{
			[RestBind(Path = "/user")]
			public User user;

			[RestBind(Path = "/team")]
			public Team team;
		}

		public static string apiHost;

		class Runner : MonoBehaviour { }

		[Fact]
		public void UserAndTeamComeFromTheServerAndAChangedTeamStaysThere()
		{
			using (var server = GameServer.Start(0)) {
				server.Log = line => { };
				apiHost = "127.0.0.1:" + server.Port;
				PlayerLoop.Reset();
				var source = DataSourceTests.CreateDataSource(typeof(Root).AssemblyQualifiedName);

				source.HttpGet(false, "/user", "/team");
				Root root = null;
				DataSourceTests.RunUntil(() => (root = (Root)source.Data).user != null && root.team != null);
				Assert.Equal(1L, root.user.userId);
				Assert.False(root.user.IsCompleteTutorial);
				Assert.Equal("Host Stars", root.team.name);
				Assert.Equal(TeamOrigin.YOMIURI_GIANTS, root.team.preferedTeam);

				root.team.name = "Blue Waves";
				var put = source.HttpPut("/team", root.team);
				DataSourceTests.RunUntil(() => put.State.IsFinal());
				source.SetDataValue("/team", null);
				source.HttpGet(false, "/team");
				DataSourceTests.RunUntil(() => ((Root)source.Data).team != null);
				Assert.Equal("Blue Waves", ((Root)source.Data).team.name);

				SettingData setting = null;
				source.gameObject.AddComponent<Runner>().StartCoroutine(HttpApi.GetSetting(s => setting = s));
				DataSourceTests.RunUntil(() => setting != null);
				Assert.True(setting.pushOn);
			}
		}
	}
}
