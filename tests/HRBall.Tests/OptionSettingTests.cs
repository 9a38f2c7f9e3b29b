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
using static HRBall.Tests.TeamNameChangeTests;

namespace HRBall.Tests
{
	/// <summary>
	/// Settings: tapping a push option in the option popup flips it and posts the settings with the new value.
	/// </summary>
	[Collection ("PlayerLoop")]
	public class OptionSettingTests
	{
		[Fact]
		public void FriendPushTapPostsTheSettingsWithFriendPushOn ()
		{
			string seen = null;
			var listener = new HttpListener ();
			var probe = new TcpListener (IPAddress.Loopback, 0);
			probe.Start ();
			var url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
			probe.Stop ();
			listener.Prefixes.Add (url);
			listener.Start ();
			Task.Run (async () => {
				var context = await listener.GetContextAsync ();
				string body = new StreamReader (context.Request.InputStream).ReadToEnd ();
				context.Response.Close ();
				seen = context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath + " " + body;
			});
			using (listener) {
				HttpApiTests.apiHost = new System.Uri (url).Authority;
				PlayerLoop.Reset ();
				DataSourceTests.CreateDataSource (typeof (HttpApiTests.Root).AssemblyQualifiedName);
				new GameObject ("UI Root").AddComponent<UIManager> ();
				var popup = UIManager.Instance.Popup<OptionSettingPopup> ();
				foreach (var sound in new[] { "BGM", "SE", "SFX" }) {
					Add<UISlider> (popup, "Sound/" + sound + "Gauge");
					Add<BoxCollider> (popup, "Sound/" + sound + "Gauge");
					Add<UISprite> (popup, "Sound/" + sound + "Gauge/Gauge");
					Add<Transform> (popup, "Sound/" + sound + "Check/On");
					Add<Transform> (popup, "Sound/" + sound + "Check/Off");
				}
				foreach (var push in new[] { "PushCheck", "Friend", "Clan", "Ranking", "Trade", "Ball", "TeamFacility", "Col" }) {
					Add<Transform> (popup, "Push/" + push + "/On");
					Add<Transform> (popup, "Push/" + push + "/Off");
				}
				var setting = new SettingData { pushOn = true, pushType = 1 };
				popup.Open (setting);

				popup.OnClickPushOption (popup.transform.Find ("Push/Friend").gameObject);

				DataSourceTests.RunUntil (() => seen != null);
				Assert.True (popup.transform.Find ("Push/Friend/On").gameObject.activeSelf);
				Assert.StartsWith ("POST /api/user/setting {", seen);
				Assert.Contains ("\"push_friend\":\"True\"", seen);
				Assert.Contains ("\"push_clan\":\"False\"", seen);
			}
		}
	}
}
