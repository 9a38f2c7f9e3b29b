using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading.Tasks;
using HRBall.DataModel;
using HRBall.Popup;
using HRBall.View;
using UnityEngine;
using Valvador.Data;
using Valvador.NGUI;
using Valvador.UI;
using Xunit;
using static HRBall.Tests.TeamNameChangeTests;

namespace HRBall.Tests
{
	/// <summary>
	/// Achievements: claiming an achieved reward, once its popup is confirmed, posts the achievement's id, and the
	/// list fetched again after the reply replaces the shown one.
	/// </summary>
	[Collection ("PlayerLoop")]
	public class AchievementRewardTests
	{
		[Fact]
		public void AConfirmedClaimPostsTheIdAndTheRefetchedListIsShown ()
		{
			string posted = null, item = "\"ri\":{\"ity\":\"ASSET\",\"amt\":50,\"irs\":{\"nmj\":\"Ball\"}}";
			var probe = new TcpListener (IPAddress.Loopback, 0);
			probe.Start ();
			var url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
			probe.Stop ();
			using var listener = new HttpListener ();
			listener.Prefixes.Add (url);
			listener.Start ();
			Task.Run (async () => {
				while (listener.IsListening) {
					var context = await listener.GetContextAsync ();
					string path = context.Request.Url.AbsolutePath, body = new StreamReader (context.Request.InputStream).ReadToEnd ();
					if (path.EndsWith ("/reward")) posted = body;
					var bytes = System.Text.Encoding.UTF8.GetBytes (path == "/api/user/achievement" ? "{\"userAchievementCategory\":[{\"ac\":{\"ord\":1,\"nm\":\"bat\"}}]}" :
						path.EndsWith ("/reward") ? "{}" : posted == null ? "{\"userAchievement\":[{\"achd\":true,\"ach\":{\"id\":7," + item + "}}]}" :
						"{\"userAchievement\":[{\"achd\":true,\"rdt\":\"2026-12-13T00:00:00\",\"ach\":{\"id\":7}},{\"ach\":{\"id\":8}}]}");
					context.Response.OutputStream.Write (bytes, 0, bytes.Length);
					context.Response.Close ();
				}
			});
			HttpApiTests.apiHost = new System.Uri (url).Authority;
			PlayerLoop.Reset ();
			DataSourceTests.CreateDataSource (typeof (HttpApiTests.Root).AssemblyQualifiedName);
			new GameObject ("UI Root").AddComponent<UIManager> ();
			var view = UIManager.Instance.View<AchievementView> ();
			foreach (var list in new[] { "TabList/Scroll/Data", "AchievementList/Scroll/Data" })
				foreach (var part in new[] { typeof (UIPanel), typeof (UIScrollView), typeof (DataHolder), typeof (DataScrollPanel) })
					Add<Transform> (view, list).gameObject.AddComponent (part);
			var reward = UIManager.Instance.Popup<AchievementRewardPopup> ();
			Add<UITexture> (reward, "Texture");
			Add<UILabel> (reward, "Item/Value");
			Add<Transform> (reward, "Title");
			var ok = Add<UIButton> (reward, "OK");
			var shown = view.transform.Find ("AchievementList/Scroll/Data").GetComponent<DataHolder> ();
			view.Show ();
			DataSourceTests.RunUntil (() => shown.Data != null);
			var row = new GameObject ("row").AddComponent<DataHolder> ();
			row.Data = ((List<UserAchievement>)shown.Data) [0];

			typeof (AchievementView).GetMethod ("OnClickAchievementBtn", BindingFlags.NonPublic | BindingFlags.Instance).Invoke (view, new object[] { row.gameObject });
			EventDelegate.Execute (ok.onClick);

			DataSourceTests.RunUntil (() => ((List<UserAchievement>)shown.Data).Count == 2);
			Assert.Equal ("{\"achievement_id\":7}", posted);
			Assert.NotNull (((List<UserAchievement>)shown.Data) [0].rewardDtm);
		}
	}
}
