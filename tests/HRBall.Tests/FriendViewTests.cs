using System.Collections.Generic;
using HRBall.DataModel;
using TelreLor.View;
using UnityEngine;
using Valvador.Data;
using Valvador.NGUI;
using Valvador.UI;
using Xunit;

namespace HRBall.Tests
{
	/// <summary>
	/// The friend screen loads the friend list and the requests, splits the requests by direction, and its friend tab
	/// takes the server's list again.
	/// </summary>
	[Collection ("PlayerLoop")]
	public class FriendViewTests
	{
		[Fact]
		public void TheScreenCountsFriendsAndRequestsAndTheFriendTabReloadsTheList ()
		{
			var seen = new List<string> ();
			string friends = "[{\"fid\":1,\"rel\":\"FRIEND\",\"pft\":\"YOMIURI_GIANTS\"}]";
			string requests = "[{\"fid\":2,\"rel\":\"REQUEST\",\"pft\":\"YOMIURI_GIANTS\"},{\"fid\":3,\"rel\":\"REQUESTED\",\"pft\":\"YOMIURI_GIANTS\"},{\"fid\":4,\"rel\":\"REQUESTED\",\"pft\":\"YOMIURI_GIANTS\"}]";
			using (TeamNameChangeTests.Serve (path => path.StartsWith ("/api/request-friend") ? requests
				: "{\"friends\":" + friends + ",\"recommend\":[],\"revokedFriends\":[]}", seen)) {
				var view = UIManager.Instance.View<FriendView> ();
				foreach (var path in new[] { "TabButtons/FriendList", "TabButtons/Friending", "TabButtons/Request", "Friending/Search/TeamBtn",
					"Friending/Search/IdBtn", "Friending/Search/SearchBtn", "Friending/SearchResult/CancelBtn", "Request/RequestedBtn", "Request/RequestBtn" })
					TeamNameChangeTests.Add<UIButton> (view, path);
				foreach (var path in new[] { "FriendList/Scroll/Data", "Friending/List/Scroll/Data", "Friending/SearchResult/List/SearchScroll/Data", "Request/Scroll/Data" }) {
					TeamNameChangeTests.Add<UIPanel> (view, path);
					TeamNameChangeTests.Add<UIScrollView> (view, path);
					TeamNameChangeTests.Add<DataHolder> (view, path);
					TeamNameChangeTests.Add<DataScrollPanel> (view, path);
				}
				TeamNameChangeTests.Add<UIScrollView> (view, "Friending/SearchResult/List/SearchScroll");
				foreach (var path in new[] { "TabButtons/FriendList", "TabButtons/Friending", "TabButtons/Request" })
					TeamNameChangeTests.Add<UISprite> (view, path);
				foreach (var path in new[] { "Friending/Search/TeamBtn/Search/TextBox", "Friending/Search/IdBtn/Search/TextBox" })
					TeamNameChangeTests.Add<UIInput> (view, path);
				foreach (var path in new[] { "TabButtons/FriendLabel/Count", "Request/RequestedBtn/Count/Label", "Request/RequestBtn/Count/Label",
					"Friending/Search/TeamBtn/Label", "Friending/Search/IdBtn/Label", "Request/RequestedBtn/Label", "Request/RequestBtn/Label", "Request/Empty", "FriendList/Empty", "TabButtons/Request/Count" })
					TeamNameChangeTests.Add<UILabel> (view, path);
				var count = view.transform.Find ("TabButtons/FriendLabel/Count").GetComponent<UILabel> ();

				view.Show ();
				DataSourceTests.RunUntil (() => UIManager.Instance.CurrentView == view);

				Assert.Equal ("[00C8FF]1/30[-]", count.text);
				Assert.Equal ("1", view.transform.Find ("Request/RequestBtn/Count/Label").GetComponent<UILabel> ().text);
				Assert.Equal ("2", view.transform.Find ("Request/RequestedBtn/Count/Label").GetComponent<UILabel> ().text);
				EventDelegate.Execute (view.transform.Find ("Request/RequestedBtn").GetComponent<UIButton> ().onClick);
				var requested = (List<Friend>)view.transform.Find ("Request/Scroll/Data").GetComponent<DataHolder> ().Data;
				Assert.Equal (new long[] { 3, 4 }, requested.ConvertAll (f => f.friendId));

				friends = "[{\"fid\":1,\"rel\":\"FRIEND\",\"pft\":\"YOMIURI_GIANTS\"},{\"fid\":2,\"rel\":\"FRIEND\",\"pft\":\"YOMIURI_GIANTS\"}]";
				EventDelegate.Execute (view.transform.Find ("TabButtons/FriendList").GetComponent<UIButton> ().onClick);
				DataSourceTests.RunUntil (() => count.text != "[00C8FF]1/30[-]");

				Assert.Equal ("[00C8FF]2/30[-]", count.text);
				Assert.Equal (2, seen.FindAll (s => s.StartsWith ("GET /api/friend-list")).Count);
			}
		}
	}
}
