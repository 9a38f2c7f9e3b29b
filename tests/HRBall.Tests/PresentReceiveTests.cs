using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading.Tasks;
using HRBall.Common;
using HRBall.DataModel;
using HRBall.Popup;
using UnityEngine;
using Valvador.Data;
using Valvador.LitJson;
using Valvador.NGUI;
using Valvador.UI;
using Xunit;
using static HRBall.Tests.TeamNameChangeTests;

namespace HRBall.Tests
{
	/// <summary>
	/// Presents: receiving one gift patches it on the server, and the list the server gives back replaces the shown one.
	/// </summary>
	[Collection ("PlayerLoop")]
	public class PresentReceiveTests : IDisposable
	{
		public void Dispose ()
		{
			DataSync.ValueTypeDelegate = null;
			PlayerLoop.Reset ();
		}

		[Fact]
		public void ReceivingAGiftPatchesItAndShowsTheListLeft ()
		{
			string patched = null, gift = "{\"id\":2,\"msg\":\"Login bonus\",\"itm\":{\"ity\":\"ASSET\",\"amt\":100,\"irs\":{}}}";
			var probe = new TcpListener (IPAddress.Loopback, 0);
			probe.Start ();
			HomeDataSyncTests.apiHost = "127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop ();
			using var listener = new HttpListener ();
			listener.Prefixes.Add ("http://" + HomeDataSyncTests.apiHost + "/");
			listener.Start ();
			Task.Run (async () => {
				while (listener.IsListening) {
					var context = await listener.GetContextAsync ();
					string path = context.Request.Url.AbsolutePath, body = new StreamReader (context.Request.InputStream).ReadToEnd ();
					if (path == "/api/gift") patched = context.Request.HttpMethod + " " + body;
					var bytes = System.Text.Encoding.UTF8.GetBytes (path == "/api/gift-list" ? "[" + gift + "]" : path == "/api/sub-home-info" ? "{\"me\":{}}" : "{}");
					context.Response.OutputStream.Write (bytes, 0, bytes.Length);
					context.Response.Close ();
				}
			});
			PlayerLoop.Reset ();
			DataSourceTests.CreateDataSource (typeof (HomeDataSyncTests.Root).AssemblyQualifiedName);
			new GameObject ("UI Root").AddComponent<HRBallUIManager> ();
			HRBallUIManager.Instance.FadePopup.Background = Add<UISprite> (HRBallUIManager.Instance.FadePopup, "Background");
			Add<UILabel> (HRBallUIManager.Instance.LoadingPopup, "Loading/Label");
			var message = HRBallUIManager.Instance.MessagePopup;
			var effect = Add<EffectManager> (message, "OK");
			(effect.renderQueueOption, effect.scrollViewOption, effect.otherEffectOption) = (new EffectManagerField.RenderQueueOption (), new EffectManagerField.ScrollViewOption (), new EffectManagerField.OtherEffectOption ());
			Add<UILocalize> (message, "Close/Label");
			foreach (var button in new[] { "OK", "Cancel", "Close" })
				typeof (MessagePopup).GetField (button.ToLower (), BindingFlags.NonPublic | BindingFlags.Instance).SetValue (message, message.transform.Find (button)?.gameObject ?? Add<Transform> (message, button).gameObject);
			CommonData.user = new User ();
			var popup = UIManager.Instance.Popup<PresentPopup> ();
			foreach (var part in new[] { typeof (UIPanel), typeof (UIScrollView), typeof (DataHolder), typeof (DataScrollPanel) })
				Add<Transform> (popup, "PresentList/Scroll/Data").gameObject.AddComponent (part);
			foreach (var label in new[] { "ReceiveAllBtn/Label", "Frame/SortBtn/Label", "TabButtons/Item/Badge/Label", "TabButtons/Cube/Badge/Label", "TabButtons/Item/Enabled", "TabButtons/Item/Disabled", "TabButtons/Cube/Enabled", "TabButtons/Cube/Disabled", "PresentList/Empty" })
				Add<UILabel> (popup, label);
			foreach (var button in new[] { "ReceiveAllBtn", "Frame/SortBtn", "TabButtons/Item", "TabButtons/Cube" })
				Add<UIButton> (popup, button);
			var gifts = JsonMapper.ToObject<List<Gift>> ("[{\"id\":1,\"msg\":\"Welcome\",\"itm\":{\"ity\":\"ITEM\",\"amt\":3,\"irs\":{}}}," + gift + "]");
			popup.Open (gifts);
			var row = new GameObject ("row").AddComponent<DataHolder> ();
			row.Data = gifts [0];

			typeof (PresentPopup).GetMethod ("OnClickReceiveBtn", BindingFlags.NonPublic | BindingFlags.Instance).Invoke (popup, new object[] { row, row.gameObject });

			var shown = popup.transform.Find ("PresentList/Scroll/Data").GetComponent<DataHolder> ();
			DataSourceTests.RunUntil (() => ((List<Gift>)shown.Data).Count == 1);
			Assert.Equal ("PATCH {\"giftId\":1,\"value\":null}", patched);
			Assert.Equal (2L, ((List<Gift>)shown.Data) [0].id);
			Assert.True (PlayerLoop.RunUntil (() => UIManager.Instance.CurrentPopups.Contains (message), 1f));
			Assert.Equal ("1", popup.transform.Find ("TabButtons/Item/Badge/Label").GetComponent<UILabel> ().text);
		}
	}
}
