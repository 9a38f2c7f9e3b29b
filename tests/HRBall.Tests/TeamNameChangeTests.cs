using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using HRBall.DataModel;
using HRBall.Popup;
using UnityEngine;
using Valvador.Data;
using Valvador.UI;
using Xunit;

namespace HRBall.Tests
{
	/// <summary>
	/// The team name change buys the product, takes the reply's team into CommonData, spends the item and shows the
	/// typed name. Also the screens' server: CommonData's API at a listener on 127.0.0.1 that notes each call.
	/// </summary>
	[Collection ("PlayerLoop")]
	public class TeamNameChangeTests
	{
		/// <summary>
		/// Starts the player loop, CommonData's DataSource, a UI root and a listener answering reply(path); each call
		/// goes to seen as "METHOD path body".
		/// </summary>
		internal static IDisposable Serve (Func<string, string> reply, List<string> seen)
		{
			var probe = new TcpListener (IPAddress.Loopback, 0);
			probe.Start ();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop ();
			var listener = new HttpListener ();
			listener.Prefixes.Add ("http://127.0.0.1:" + port + "/");
			listener.Start ();
			Task.Run (async () => {
				while (listener.IsListening) {
					var context = await listener.GetContextAsync ();
					var path = context.Request.Url.PathAndQuery;
					lock (seen) seen.Add (context.Request.HttpMethod + " " + path + " " + new StreamReader (context.Request.InputStream).ReadToEnd ());
					var bytes = System.Text.Encoding.UTF8.GetBytes (reply (path));
					context.Response.OutputStream.Write (bytes, 0, bytes.Length);
					context.Response.Close ();
				}
			});
			PlayerLoop.Reset ();
			BuildPhaseSetting.ApiHttpHostAndPort = "127.0.0.1:" + port;
			BuildPhaseSetting.ApiHttpsHostAndPort = null;
			DataSourceTests.CreateDataSource ("CommonData");
			new GameObject ("UI Root").AddComponent<UIManager> ();
			return new Server { listener = listener };
		}

		class Server : IDisposable
		{
			internal HttpListener listener;

			/// <summary>
			/// Stops the listener; the next test starts from the setting file's API host.
			/// </summary>
			public void Dispose ()
			{
				listener.Close ();
				BuildPhaseSetting.Instance.Apply (null);
				BuildPhaseSetting.Load (false);
			}
		}

		/// <summary>
		/// The child at path that the layer's prefab holds, with a T.
		/// </summary>
		internal static T Add<T> (Component layer, string path) where T : Component
		{
			Transform t = layer.transform;
			foreach (var name in path.Split ('/')) {
				Transform child = t.Find (name);
				if (child == null) {
					child = new GameObject (name).transform;
					child.parent = t;
				}
				t = child;
			}
			return t.GetComponent<T> () ?? t.gameObject.AddComponent<T> ();
		}

		[Fact]
		public void ANameChangeBuysTheProductAppliesTheReplysTeamAndShowsTheName ()
		{
			var seen = new List<string> ();
			using (Serve (path => "{\"user\":{},\"team\":{\"nme\":\"Tigers\"}}", seen)) {
				DataSource.Instance.SetDataValue ("/team", new Team { name = "Old" });
				var popup = UIManager.Instance.Popup<TeamNameChangePopup> ();
				var confirm = Add<UIButton> (popup, "ConfirmBtn");
				Add<UILabel> (popup, "ConfirmBtn/Label");
				var input = Add<UIInput> (popup, "Name");
				var complete = UIManager.Instance.Popup<TeamNameChangeCompletePopup> ();
				var shown = Add<UILabel> (complete, "Name");

				popup.Open (42);
				input.value = "Tigers";
				popup.OnChangeInput ();
				EventDelegate.Execute (confirm.onClick);
				DataSourceTests.RunUntil (() => UIManager.Instance.CurrentPopups.Contains (complete));

				Assert.Equal (2, seen.Count);
				Assert.Equal ("POST /api/products/product_purchase {\"productId\":42}", seen [0]);
				Assert.StartsWith ("POST /api/user/receive_common_item ", seen [1]);
				Assert.Equal ("Tigers", CommonData.team.name);
				Assert.Equal ("Tigers", shown.text);
			}
		}
	}
}
