/*
 * A local HttpListener on a free loopback port answers every request with whatever status and
 * reply the test has set, and records the last request's method, path with query, body and X-Token
 * header. Each test sets the reply or status, starts one HttpApi call as a coroutine through Run,
 * steps the player loop until a condition holds, then checks what the listener saw and what the
 * call mapped. The constructor points Root's RestBind host at that listener before the data source
 * is created from Root, and Dispose closes the listener.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using HRBall.DataModel;
using UnityEngine;
using Valvador.Data;
using Valvador.Http;
using Xunit;

namespace HRBall.Tests
{
	/// <summary>
	/// HttpApi's calls against a listener on 127.0.0.1. The URL comes through DataSource's RestBind, as CommonData's
	/// brings BuildPhaseSetting's API host (CommonData is not built yet).
	/// </summary>
	[Collection("PlayerLoop")]
	public class HttpApiTests : IDisposable
	{
		class Runner : MonoBehaviour { }

		[RestBind(typeof(HttpApiTests), "apiHost", null, Path = "/api")]
		public class Root { }

		public static string apiHost;

		readonly HttpListener listener = new HttpListener();
		string seen;
		string token;
		int status = 200;
		string reply = "{}";

		public HttpApiTests()
		{
			// A free port is found by binding a TcpListener to port 0, reading the port it got and
			// releasing it so the HttpListener can claim it.
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Start();
			// The loop serves one request at a time until Dispose closes the listener, so seen and
			// token only ever hold the latest request.
			Task.Run(async () => {
				while (listener.IsListening) {
					var context = await listener.GetContextAsync();
					string body = new StreamReader(context.Request.InputStream).ReadToEnd();
					// The body is appended after a space even when empty, which is why a GET is
					// expected as "GET /api/setting " with a trailing space.
					seen = context.Request.HttpMethod + " " + context.Request.Url.PathAndQuery + " " + body;
					token = context.Request.Headers["X-Token"];
					var bytes = System.Text.Encoding.UTF8.GetBytes(reply);
					context.Response.StatusCode = status;
					context.Response.OutputStream.Write(bytes, 0, bytes.Length);
					context.Response.Close();
				}
			});
			// apiHost is the member Root's RestBind names, so it is set before the data source is
			// created from Root.
			apiHost = "127.0.0.1:" + port;
			PlayerLoop.Reset();
			DataSourceTests.CreateDataSource(typeof(Root).AssemblyQualifiedName);
		}

		public void Dispose()
		{
			listener.Close();
		}

		/// <summary>
		/// Starts the coroutine on a fresh GameObject's Runner and steps the player loop every 5 ms
		/// until done holds or 5 seconds pass; the final assert fails the test on a timeout.
		/// </summary>
		static void Run(System.Collections.IEnumerator call, Func<bool> done)
		{
			new GameObject("api test").AddComponent<Runner>().StartCoroutine(call);
			var clock = System.Diagnostics.Stopwatch.StartNew();
			while (!done() && clock.ElapsedMilliseconds < 5000) {
				PlayerLoop.Step();
				System.Threading.Thread.Sleep(5);
			}
			Assert.True(done());
		}

		[Fact]
		public void CallbackFormMapsTheReply()
		{
			reply = "{\"apd\":3,\"pon\":true}";
			SettingData setting = null;
			Run(HttpApi.GetSetting(data => setting = data), () => setting != null);
			Assert.Equal("GET /api/setting ", seen);
			Assert.Equal(3, setting.authProvider);
			Assert.True(setting.pushOn);
		}

		[Fact]
		public void RequestFormCarriesItsBodyAndAServerErrorReachesTheErrorPath()
		{
			// Only the status changes here; the body stays the default "{}", and the failure
			// callback receives the request with StatusCode 500.
			status = 500;
			HttpRequest failed = null;
			Run(HttpApi.Send<HttpRequest>(HttpApi.PostFriend(7, "REQUESTED"), r => Assert.Fail("no success"), r => failed = r), () => failed != null);
			Assert.Equal("POST /api/friend {\"friendId\":7,\"relation\":\"REQUESTED\"}", seen);
			Assert.Equal(500, failed.StatusCode);
		}

		[Fact]
		public void GetFormPutsItsValuesInTheQueryAndOnResponseMapsTheReply()
		{
			reply = "{\"tsn\":12}";
			SettingData mapped = null;
			HttpRequest request = HttpApi.OnResponse<SettingData>(HttpApi.GetTradeList("ALL", 20), r => mapped = r);
			Run(request.Send(), () => mapped != null);
			Assert.Equal("GET /api/trade-list?filter=ALL&volume=20&sort= ", seen);
			Assert.Equal(12, mapped.userNum);
		}

		[Fact]
		public void PurchaseFormRunsItsSuccessDelegate()
		{
			bool bought = false;
			HttpRequest request = HttpApi.BuyCampaign(3, 4, "PLAYER", "ONCE", null, new EventDelegate(() => bought = true), r => Assert.Fail("no failure"));
			Run(request.Send(), () => bought);
			Assert.Equal("POST /api/buy-campaign {\"campaignId\":3,\"targetId\":4,\"categoryType\":\"PLAYER\",\"type\":\"ONCE\",\"option\":null}", seen);
		}

		[Fact]
		public void NamedRequestYieldedCarriesTheHostHeadersAndMapsItsTypedResponse()
		{
			reply = "{\"id\":5}";
			HttpRequestFactory.SetHeader("127.0.0.1", "X-Token", "t1");
			var request = HttpManager.Instance.Request<ClanMessagePostRequest>(r => r.Set("hi"));
			Run(request, () => request.State.IsFinal());
			Assert.Equal("t1", token);
			Assert.Equal("POST /api/clan-message-post {\"message\":\"hi\"}", seen);
			Assert.Equal(5, request.Response.id);
		}
	}
}
