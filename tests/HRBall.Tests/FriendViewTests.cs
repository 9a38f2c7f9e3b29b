/*
 * Drives the friend screens from the program's start by queuing taps, executing button handlers
 * and answering popups, and waits on the player loop until the expected screen or list appears.
 * One test accepts a request, sends one after a team search, deletes one, and visits a friend's
 * facilities. The other returns a training, places a bench player in a friend's training centre
 * and posts a stamp message to the guest book. Each step's assertions read the DataHolder lists
 * and labels the screens show, and each test ends by requiring that no exception was raised.
 */
using System.Collections.Generic;
using HRBall.DataModel;
using HRBall.Host;
using HRBall.Popup;
using HRBall.View;
using TelreLor.View;
using UnityEngine;
using Valvador.Data;
using Valvador.UI;
using Xunit;

namespace HRBall.Tests
{
	/// <summary>
	/// Friends from the program's start: the friend screen lists the stand-in's friends and requests; accepting a request,
	/// a search and a request sent, and deleting a request change the lists the screen shows next.
	/// </summary>
	[Collection("PlayerLoop")]
	public class FriendViewTests
	{
		/// <summary>
		/// Looked up on every use, because the screen is rebuilt when it is reopened.
		/// </summary>
		static FriendView View { get { return Object.FindObjectOfType<FriendView>(); } }

		static void Click(string path, GameObject go = null)
		{
			// Runs the button's onClick delegates directly instead of simulating a touch.
			EventDelegate.Execute(UIUtils.Find<UIButton>(go ?? View.gameObject, path).onClick);
		}

		/// <summary>Taps the cell of a list that holds the team of that id.</summary>
		static void TapCell(string list, long friendId)
		{
			// Every cell whose friend has that id is tapped; if none matches, nothing happens and
			// the next wait fails.
			foreach (var holder in View.Find(list).GetComponentsInChildren<DataHolder>()) {
				if (holder.Data is Friend && ((Friend)holder.Data).friendId == friendId) EventDelegate.Execute(holder.GetComponent<UIButton>().onClick);
			}
		}

		/// <summary>
		/// The cast throws if the list's data is not a List&lt;Friend&gt;.
		/// </summary>
		static int Count(string list) { return ((List<Friend>)View.Find<DataHolder>(list).Data).Count; }

		[Fact]
		public void RequestsAcceptedSentAndDeletedChangeTheLists()
		{
			using (var start = new ProgramStart("--tap LobbyButtons.OnClickFriend")) {
				Assert.True(start.RunUntil(() => SocialTests.Shown<FriendView>()));
				// The NGUI colour tags wrap the friend count, 2 of 30.
				Assert.Equal("[00C8FF]2/30[-]", View.Find<UILabel>("TabButtons/FriendLabel/Count").text);
				Assert.Equal("2", View.Find<UILabel>("Request/RequestedBtn/Count/Label").text);
				Assert.Equal("1", View.Find<UILabel>("Request/RequestBtn/Count/Label").text);

				// A request from River Foxes (13) accepted: the approval goes home; the friend screen again lists three friends.
				Click("TabButtons/Request");
				Assert.True(start.RunUntil(() => SocialTests.Shown<FriendView>() && Count("Request/Scroll/Data") == 2));
				TapCell("Request/Scroll/Data", 13);
				Assert.True(start.RunUntil(() => SocialTests.Shown<FriendPopup>()));
				SocialTests.Result(UIManager.Instance.FindPopup<FriendPopup>(), PopupResults.OK);
				// Accepting leads back to the lobby, so the friend screen is reopened with a
				// queued tap.
				Assert.True(start.RunUntil(() => UIManager.Instance.CurrentView is LobbyView));
				UIManager.Instance.FindPopup<FriendPopup>().Close();
				IntroPlayer.Taps.Add("--tap LobbyButtons.OnClickFriend");
				Assert.True(start.RunUntil(() => SocialTests.Shown<FriendView>() && UIManager.Instance.CurrentView is FriendView));
				// After the acceptance there are three friends and one received request left.
				Assert.Equal("[00C8FF]3/30[-]", View.Find<UILabel>("TabButtons/FriendLabel/Count").text);
				Assert.Equal("1", View.Find<UILabel>("Request/RequestedBtn/Count/Label").text);

				// A search by team name and a request to Star Lions (17): two requests sent.
				Click("TabButtons/Friending");
				View.Find<UIInput>("Friending/Search/TeamBtn/Search/TextBox").value = "Star";
				Click("Friending/Search/SearchBtn");
				Assert.True(start.RunUntil(() => SocialTests.Shown<FriendView>() && View.Find<DataHolder>("Friending/SearchResult/List/SearchScroll/Data").Data != null));
				Assert.Equal(2, Count("Friending/SearchResult/List/SearchScroll/Data"));
				TapCell("Friending/SearchResult/List/SearchScroll/Data", 17);
				Assert.True(start.RunUntil(() => SocialTests.Shown<FriendPopup>()));
				SocialTests.Result(UIManager.Instance.FindPopup<FriendPopup>(), PopupResults.OK);
				// A further popup follows once the request has been sent, and it is left open.
				Assert.True(start.RunUntil(() => SocialTests.Shown<FriendPopup>()));
				Click("TabButtons/Request");
				// The sent-request count goes from 1 to 2.
				Assert.True(start.RunUntil(() => SocialTests.Shown<FriendView>() && View.Find<UILabel>("Request/RequestBtn/Count/Label").text == "2"));

				// The last request from Hill Hawks (14) deleted: none is left.
				TapCell("Request/Scroll/Data", 14);
				Assert.True(start.RunUntil(() => SocialTests.Shown<FriendPopup>()));
				// Cancel on a received request's popup deletes the request.
				SocialTests.Result(UIManager.Instance.FindPopup<FriendPopup>(), PopupResults.Cancel);
				Assert.True(start.RunUntil(() => SocialTests.Shown<FriendPopup>()));
				Click("TabButtons/Request");
				// The received-request count drops from 1 to 0.
				Assert.True(start.RunUntil(() => SocialTests.Shown<FriendView>() && View.Find<UILabel>("Request/RequestedBtn/Count/Label").text == "0"));

				// A friend's facilities: Bay Comets' team and its three buildings.
				Click("TabButtons/FriendList");
				Assert.True(start.RunUntil(() => SocialTests.Shown<FriendView>()));
				// Only friend 11's cell gets its Visit button pressed.
				foreach (var holder in View.Find("FriendList/Scroll/Data").GetComponentsInChildren<DataHolder>()) {
					if (holder.Data is Friend && ((Friend)holder.Data).friendId == 11) Click("On/VisitBtn", holder.gameObject);
				}
				Assert.True(start.RunUntil(() => SocialTests.Shown<TeamFacilitiesFriendView>()));
				var facilities = Object.FindObjectOfType<TeamFacilitiesFriendView>();
				Assert.Equal("Bay Comets", facilities.Find<UILabel>("NoneScroll/Emblem/TeamName").text);
				// Batter_2's building is enabled and Batter_3's is not.
				Assert.True(facilities.Find("Scroll/Batter_2/Facility/Enable").activeSelf);
				Assert.False(facilities.Find("Scroll/Batter_3/Facility/Enable").activeSelf);
				Assert.Empty(start.Exceptions);
			}
		}

		[Fact]
		public void TrainingReturnsAFriendsCentreAndItsGuestBookChangeWhatShows()
		{
			using (var start = new ProgramStart("--tap LobbyButtons.OnClickFriend")) {
				// A bench player (21) below his maximum level, as training needs.
				GameServerStandIn.GameServer.Current.State["players"][20]["mvl"] = 50;
				Assert.True(start.RunUntil(() => SocialTests.Shown<FriendView>()));
				// The sign-in left user id "1" in PlayerPrefs.
				Assert.Equal("1", PlayerPrefs.GetString("userId"));
				// Harbor Owls' finished training returned: the next status lists no training.
				IntroPlayer.Taps.Add("--tap FriendButtons.OnClickTrainingBtn");
				Assert.True(start.RunUntil(() => SocialTests.Shown<TrainingStatusPopup>()));
				var status = UIManager.Instance.FindPopup<TrainingStatusPopup>();
				// Only friend 12 has a training in progress.
				Assert.Equal(new long[] { 12 }, ((List<Friend>)status.Find<DataHolder>("List/Scroll/Data").Data).ConvertAll(f => f.friendId));
				Click("ReturnBtn", status.gameObject);
				Assert.True(start.RunUntil(() => SocialTests.Shown<TrainingReturnPopup>()));
				UIManager.Instance.FindPopup<TrainingReturnPopup>().Close();
				status.Close();
				IntroPlayer.Taps.Add("--tap FriendButtons.OnClickTrainingBtn");
				// After the return, the next status shows the empty list.
				Assert.True(start.RunUntil(() => SocialTests.Shown<TrainingStatusPopup>() && status.Find("List/Empty").activeSelf));
				status.Close();
				foreach (var holder in View.Find("FriendList/Scroll/Data").GetComponentsInChildren<DataHolder>()) {
					if (holder.Data is Friend && ((Friend)holder.Data).friendId == 11) Click("On/VisitBtn", holder.gameObject);
				}
				Assert.True(start.RunUntil(() => SocialTests.Shown<TeamFacilitiesFriendView>()));
				var facilities = Object.FindObjectOfType<TeamFacilitiesFriendView>();
				IntroPlayer.Taps.Add("--tap TeamFacilitiesFriendView.OnClickFriendTrainingCenter:Training");
				Assert.True(start.RunUntil(() => SocialTests.Shown<TFTrainingSelectPopup>()));
				var select = UIManager.Instance.FindPopup<TFTrainingSelectPopup>();
				select.Find<HRBall.Components.PlayerCardList>("inventoryList").SelectPlayer(21);
				Click("Frame/DecisionBtn", select.gameObject);
				// Here == on object compares references, so the slot must hold the very player
				// object that CommonData holds.
				Assert.True(start.RunUntil(() => !select.IsActive && facilities.Find<DataHolder>("Scroll/Training/Enable/Slot").Data == CommonData.FindPlayer(21)));

				// A stamp message to Bay Comets goes to the top of its guest book.
				Click("Scroll/GuestRoom", facilities.gameObject);
				Assert.True(start.RunUntil(() => SocialTests.Shown<TFGuestRoomPopup>()));
				var room = UIManager.Instance.FindPopup<TFGuestRoomPopup>();
				Assert.Equal(2, ((List<GuestBook>)room.Find<DataHolder>("GuestRoomList/Scroll/Data").Data).Count);
				IntroPlayer.Taps.Add("--tap TFGuestRoomPopup.OnClickStampBtn");
				Assert.True(start.RunUntil(() => SocialTests.Shown<TFFriendStampPopup>()));
				var stamp = UIManager.Instance.FindPopup<TFFriendStampPopup>();
				stamp.Find<UIInput>("InputField").value = "Great stadium";
				IntroPlayer.Taps.Add("--tap TFFriendStampPopup.OnClickStamp");
				// The guest book grows from two entries to three.
				Assert.True(start.RunUntil(() => !stamp.IsActive && SocialTests.Shown<TFGuestRoomPopup>() && ((List<GuestBook>)room.Find<DataHolder>("GuestRoomList/Scroll/Data").Data).Count == 3));
				// The new message comes first in the list.
				Assert.Equal("Great stadium", ((List<GuestBook>)room.Find<DataHolder>("GuestRoomList/Scroll/Data").Data)[0].message);
				Assert.Empty(start.Exceptions);
			}
		}
	}
}
