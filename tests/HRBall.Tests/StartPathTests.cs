/*
 * Tests three parts of HRBallUIManager's start path: server error codes opening the matching gate
 * popup, BuildPhaseSetting taking host and port from the server setting, and a link target
 * switching the current view. The UI tests first call StartUI, which resets the player loop and
 * builds CommonData's DataSource and a UI root. They then use Give to create the child objects
 * each screen expects. Answered produces a request that has already finished against a local
 * listener. Dispose clears the static delegate and the player loop after each test.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using HRBall.Common;
using HRBall.Popup;
using HRBall.View;
using UnityEngine;
using Valvador.Data;
using Valvador.Http;
using Valvador.UI;
using Xunit;

namespace HRBall.Tests
{
	/// <summary>
	/// The start path's gates and routes: HRBallUIManager's answer to the server's error codes, BuildPhaseSetting
	/// applying the server setting, MoveLinkTarget. Waits in pending/ until HRBallUIManager builds (the tangle).
	/// </summary>
	[Collection("PlayerLoop")]
	public class StartPathTests : IDisposable
	{
		/// <summary>
		/// An empty MonoBehaviour whose only job is to run the request's coroutine.
		/// </summary>
		class Runner : MonoBehaviour { }

		/// <summary>
		/// HRBallUIManager types the sync records through a static; the other tests' DataSource does not expect it.
		/// </summary>
		public void Dispose()
		{
			DataSync.ValueTypeDelegate = null;
			PlayerLoop.Reset();
		}

		/// <summary>
		/// Gives layer the children its prefab holds at paths (the last name gets a T).
		/// </summary>
		static void Give<T>(UILayer layer, params string[] paths) where T : Component
		{
			// Each path reuses any child already found by name and creates only the missing ones,
			// so the five label paths build "Info/Scroll/Table" once. T is added only to the last
			// node of each path.
			foreach (var path in paths) {
				Transform parent = layer.transform;
				foreach (var name in path.Split('/')) {
					var child = parent.Find(name);
					if (child == null) {
						child = new GameObject(name).transform;
						child.parent = parent;
					}
					parent = child;
				}
				parent.gameObject.AddComponent<T>();
			}
		}

		static void StartUI()
		{
			PlayerLoop.Reset();
			DataSourceTests.CreateDataSource("CommonData");
			new GameObject("UI Root").AddComponent<HRBallUIManager>();
			// The fade overlay's background, which its prefab holds.
			var fade = HRBallUIManager.Instance.FadePopup;
			fade.Background = new GameObject("Background").AddComponent<UISprite>();
			fade.Background.transform.parent = fade.transform;
		}

		/// <summary>
		/// A request answered by a listener on 127.0.0.1 with status 503 and reply.
		/// </summary>
		static HttpRequest Answered(string reply)
		{
			// Port 0 makes the OS pick a free port. The probe is stopped at once so HttpListener
			// can take that port.
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			var listener = new HttpListener();
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Start();
			// Serves exactly one request, answering with status 503 and the given body.
			Task.Run(async () => {
				var context = await listener.GetContextAsync();
				var bytes = System.Text.Encoding.UTF8.GetBytes(reply);
				context.Response.StatusCode = 503;
				context.Response.OutputStream.Write(bytes, 0, bytes.Length);
				context.Response.Close();
			});
			var request = new HttpRequest("GET", "http://127.0.0.1:" + port + "/api/user");
			new GameObject("request").AddComponent<Runner>().StartCoroutine(request.Send());
			// Steps the player loop until the coroutine finishes, so the request comes back with
			// its status and body already set.
			DataSourceTests.RunUntil(() => request.IsDone);
			listener.Close();
			return request;
		}

		[Theory]
		[InlineData(90000, typeof(MaintenancePopup))]
		[InlineData(90001, typeof(UpdatePopup))]
		[InlineData(90003, typeof(BannedInfoPopup))]
		public void ServerErrorCodesOpenMaintenanceUpdateAndBan(int code, Type gate)
		{
			StartUI();
			// All three gates are prepared because the test does not know in advance which one the
			// code will open.
			foreach (var popup in new UILayer[] { UIManager.Instance.Popup<MaintenancePopup>(true), UIManager.Instance.Popup<UpdatePopup>(true), UIManager.Instance.Popup<BannedInfoPopup>(true) }) {
				Give<UILabel>(popup, "Info/Scroll/Table/Message", "Info/Scroll/Table/Dtm/StartDtm", "Info/Scroll/Table/Dtm/StartTime", "Info/Scroll/Table/Dtm/EndDtm", "Info/Scroll/Table/Dtm/EndTime");
				Give<UITexture>(popup, "Frame/Texture");
			}
			var request = Answered("{\"cod\":" + code + ",\"msg\":\"m\",\"sdt\":0,\"edt\":32503680000000}");

			var state = HRBallUIManager.OpenHttpErrorMessage(request);

			var gates = UIManager.Instance.CurrentPopups.FindAll(p => p is MaintenancePopup || p is UpdatePopup || p is BannedInfoPopup);
			Assert.True(state.IsOpen);
			// Each code must open exactly one of the three gates.
			Assert.Single(gates);
			Assert.IsType(gate, gates[0]);
		}

		[Fact]
		public void TheServerSettingPointsTheApiAtItsHost()
		{
			try {
				bool forceUpdate;
				// Passing true applies the setting. The https apiUrl fills the https host, and
				// httpPort 8081 replaces the port for the http host.
				BuildPhaseSetting.ParseJson("{\"version\":\"0.9.0\",\"apiUrl\":\"https://127.0.0.1:8443/api\",\"tickerUrl\":\"http://127.0.0.1:8080\",\"cdnUrl\":\"http://127.0.0.1/cdn\",\"httpPort\":8081}", true, out forceUpdate);

				Assert.False(forceUpdate);
				Assert.Equal("127.0.0.1:8443", BuildPhaseSetting.ApiHttpsHostAndPort);
				Assert.Equal("127.0.0.1:8081", BuildPhaseSetting.ApiHttpHostAndPort);
				Assert.Equal("127.0.0.1:8080", BuildPhaseSetting.TickerHttpHostAndPort);
				Assert.Equal("http://127.0.0.1/cdn", BuildPhaseSetting.Instance.cdnUrl);

				BuildPhaseSetting.ParseJson("{\"version\":\"99.0.0\",\"apiUrl\":\"http://127.0.0.1:8080/api\"}", true, out forceUpdate);
				Assert.True(forceUpdate);
				Assert.Equal("127.0.0.1:8080", BuildPhaseSetting.ApiHttpHostAndPort);
			} finally {
				// The next test starts from the setting file alone.
				BuildPhaseSetting.Instance.Apply(null);
				// Reloads the setting file so later tests do not see these hosts.
				BuildPhaseSetting.Load(false);
			}
		}

		[Fact]
		public void ALinkTargetShowsItsScreen()
		{
			StartUI();
			var view = UIManager.Instance.View<OpinionBoxView>();
			// These are the children OpinionBoxView looks up when it is shown.
			Give<UIInput>(view, "Text");
			Give<UIPanel>(view, "Text/Scroll");
			Give<UIScrollView>(view, "Text/Scroll");
			Give<UILabel>(view, "Text/Scroll/Label", "SendBtn/Label");
			Give<UIButton>(view, "SendBtn");

			HRBallUIManager.Instance.MoveLinkTarget("OPINION_BOX");

			Assert.Same(view, UIManager.Instance.CurrentView);
		}
	}
}
