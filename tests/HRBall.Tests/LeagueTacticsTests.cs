using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using HRBall.DataModel;
using HRBall.Game;
using UnityEngine;
using Valvador.Data;
using Valvador.Http;
using Xunit;

namespace HRBall.Tests
{
	/// <summary>
	/// A single-league game's tactics go to the server as MgrInGame sends them: POST to the single
	/// league's tactics call with the game id, the number of plate appearances and the tactics.
	/// </summary>
	[Collection("PlayerLoop")]
	public class LeagueTacticsTests : IDisposable
	{
		class Runner : MonoBehaviour { }

		[RestBind(typeof(LeagueTacticsTests), "apiHost", null, Path = "/api")]
		public class Root { }

		public static string apiHost;

		readonly HttpListener listener = new HttpListener();
		string seen;

		public LeagueTacticsTests()
		{
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Start();
			Task.Run(async () => {
				while (listener.IsListening) {
					var context = await listener.GetContextAsync();
					string body = new StreamReader(context.Request.InputStream).ReadToEnd();
					var bytes = System.Text.Encoding.UTF8.GetBytes("{}");
					context.Response.OutputStream.Write(bytes, 0, bytes.Length);
					context.Response.Close();
					seen = context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath + " " + body;
				}
			});
			apiHost = "127.0.0.1:" + port;
			PlayerLoop.Reset();
			var go = new GameObject("DataSource");
			go.SetActive(false);
			typeof(DataSource).GetField("typeName", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(go.AddComponent<DataSource>(), typeof(Root).AssemblyQualifiedName);
			go.SetActive(true);
		}

		public void Dispose()
		{
			listener.Close();
		}

		[Fact]
		public void SingleLeagueTacticsArePostedWithGameAndPaCount()
		{
			var mgr = (MgrInGame)RuntimeHelpers.GetUninitializedObject(typeof(MgrInGame));
			var state = new IngameState();
			typeof(IngameState).GetProperty("Tactics").SetValue(state, new PaTactics());
			foreach (var (name, value) in new (string, object)[] { ("gameId", 42L), ("leagueType", LeagueType.Single), ("ingameState", state) })
				typeof(MgrInGame).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(mgr, value);

			var request = (HttpRequest)typeof(MgrInGame).GetMethod("PostLeagueTactics", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(mgr, null);
			new GameObject("sender").AddComponent<Runner>().StartCoroutine(request.Send());
			var clock = System.Diagnostics.Stopwatch.StartNew();
			while (seen == null && clock.ElapsedMilliseconds < 5000) {
				PlayerLoop.Step();
				System.Threading.Thread.Sleep(5);
			}

			Assert.StartsWith("POST /api/single-league-tactics ", seen);
			Assert.Contains("\"gameId\":42", seen);
			Assert.Contains("\"numberOfPA\":0", seen);
			Assert.Contains("\"tactics\":{", seen);
		}
	}
}
