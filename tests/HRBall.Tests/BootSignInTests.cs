using System;
using System.Collections;
using GameServerStandIn;
using HRBall.Common;
using HRBall.DataModel;
using UnityEngine;
using Valvador.Data;
using Valvador.UI;
using Xunit;

namespace HRBall.Tests
{
	/// <summary>
	/// The program's boot and sign-in against the game server's stand-in on a free 127.0.0.1 port, up to the
	/// home data: the server setting at the setting's initUrl path (read and applied by BuildPhaseSetting.ParseJson
	/// as DownloadView does, which points CommonData's RestBind there), "initial/" into /hrballInit, the dev sign-in
	/// (HttpApi.Login, as LoginPopup sends it; the first without a team, the next with it), CommonData's paths and the lobby's first home sync (UserSync.SyncFirst).
	/// </summary>
	[Collection("PlayerLoop")]
	public class BootSignInTests
	{
		class Runner : MonoBehaviour { }

		[Fact]
		public void BootAndSignInReachTheHomeData()
		{
			using (var server = GameServer.Start(0)) {
				server.Log = line => { };
				PlayerLoop.Reset();

				var www = new WWW(server.Url + new Uri(BuildPhaseSetting.Instance.InitUrl).PathAndQuery);
				DataSourceTests.RunUntil(() => www.isDone);
				bool forceUpdate;
				BuildPhaseSetting.ParseJson(www.text, true, out forceUpdate);
				Assert.False(forceUpdate);
				Assert.Equal("127.0.0.1:" + server.Port, BuildPhaseSetting.ApiHttpHostAndPort);

				var go = DataSourceTests.CreateDataSource("CommonData").gameObject;
				var runner = go.AddComponent<Runner>();

				HrballInitData init = null;
				runner.StartCoroutine(HttpApi.Send<HrballInitData>(HttpApi.Request("GET", "/initial/"), r => init = r));
				DataSourceTests.RunUntil(() => init != null);
				DataSource.Instance.SetDataValue("/hrballInit", init);
				Assert.Equal("playerorigin", Assert.Single(CommonData.hrballInit.assets).bundleName);

				// The id's first sign-in is a first login: the user comes without a team. The second brings the team.
				UserData signedIn = null;
				runner.StartCoroutine(HttpApi.Send<UserData>(HttpApi.Login("1"), r => signedIn = r));
				DataSourceTests.RunUntil(() => signedIn != null);
				Assert.Equal(1L, signedIn.user.userId);
				Assert.Null(signedIn.team);
				signedIn = null;
				runner.StartCoroutine(HttpApi.Send<UserData>(HttpApi.Login("1"), r => signedIn = r));
				DataSourceTests.RunUntil(() => signedIn != null);
				Assert.Equal("Host Stars", signedIn.team.name);

				DataSource.Instance.HttpGet(false, "/user", "/team", "/players", "/playerOrigins");
				// Other tests leave CommonData filled: wait for this server's values.
				DataSourceTests.RunUntil(() => CommonData.team != null && CommonData.team.name == "Host Stars"
					&& CommonData.FindPlayer(1) != null && CommonData.FindPlayer(1).PlayerOrigin != null && CommonData.FindPlayer(1).PlayerOrigin.name == "Ken Mori");
				Assert.Equal("Host Stars", CommonData.team.name);
				Assert.Equal("Ken Mori", CommonData.FindPlayer(1).PlayerOrigin.name);

				// The lobby's first home sync (home_app) puts the user, team and players where CommonData holds them.
				CommonData.user = null;
				CommonData.team = null;
				bool synced = false;
				runner.StartCoroutine(HRBallUIManager.SyncAll(go.AddComponent<UILayer>(), () => synced = true));
				DataSourceTests.RunUntil(() => synced);
				Assert.True(synced);
				Assert.Equal(1L, CommonData.user.userId);
				Assert.Equal("Host Stars", CommonData.team.name);

			}
		}
	}
}
