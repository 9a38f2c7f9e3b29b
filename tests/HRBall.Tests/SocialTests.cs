using System.Linq;
using HRBall.DataModel;
using HRBall.Host;
using HRBall.Layer;
using HRBall.Popup;
using HRBall.View;
using UnityEngine;
using Valvador.UI;
using Xunit;

namespace HRBall.Tests
{
	/// <summary>
	/// The social jobs from the program's start through the game-server stand-in: opinion box, ticker, closed beta.
	/// </summary>
	[Collection("PlayerLoop")]
	public class SocialTests
	{
		/// <summary>
		/// Returns true only when the layer exists, is active, has finished its own loading, and no
		/// LoadingPopup is active. A wait on it therefore holds until the screen's requests have
		/// been answered.
		/// </summary>
		internal static bool Shown<T>() where T : UILayer
		{
			var layer = Object.FindObjectOfType<T>();
			return layer != null && layer.IsActive && !layer.Loading && !UIManager.Instance.FindPopup<LoadingPopup>().IsActive;
		}

		/// <summary>What the popup's prefab button of that result (OK, Cancel ...) reports.</summary>
		internal static void Result(UIPopup popup, PopupResults result)
		{
			// Calls the non-public OnResult through reflection, as the prefab's button would, so
			// the popup goes down its normal result path.
			typeof(UIPopup).GetMethod("OnResult", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(popup, new object[] { result });
		}

		/// <summary>The console (where the stand-in logs each call) from now on, written on to the former one too.</summary>
		internal static System.IO.StringWriter Log()
		{
			var log = new System.IO.StringWriter();
			var console = System.Console.Out;
			// The former console keeps receiving every line, so output still appears where it did
			// before.
			System.Console.SetOut(new Tee(log, console));
			return log;
		}

		class Tee : System.IO.StringWriter
		{
			/// <summary>
			/// a is the capture and b is the former console. Only WriteLine(string) is passed on to
			/// both writers.
			/// </summary>
			readonly System.IO.TextWriter a, b;
			public Tee(System.IO.TextWriter a, System.IO.TextWriter b) { this.a = a; this.b = b; }
			/// <summary>
			/// The lock keeps lines written at the same time from mixing in the captured log.
			/// </summary>
			public override void WriteLine(string value) { lock (a) a.WriteLine(value); b.WriteLine(value); }
		}

		[Fact]
		public void OpinionBoxSendsTheTypedOpinion()
		{
			// Taken before ProgramStart so the submission logged later is in the capture.
			var log = Log();
			// The first OnChangeString and SendBtn taps run with nothing typed, to exercise the
			// empty case.
			using (var start = new ProgramStart("--tap HRBallUIManager.MoveLinkTarget:OPINION_BOX", "--tap OpinionBoxView.OnChangeString", "--tap OpinionBoxView/SendBtn")) {
				Assert.True(start.RunUntil(() => Shown<OpinionBoxView>()));
				var view = Object.FindObjectOfType<OpinionBoxView>();
				// An empty opinion leaves the send button off: its tap opens nothing.
				Assert.False(view.Find<UIButton>("SendBtn").isEnabled);
				// Expected to time out: after 3 seconds of game time no OpinionBoxPopup has
				// appeared.
				Assert.False(start.RunUntil(() => Shown<OpinionBoxPopup>(), 3f));
				// The text is typed first, then OnChangeString re-evaluates it so the send button
				// turns on before its tap.
				IntroPlayer.Taps.AddRange(new[] { "--type OpinionBoxView/Text=More night games", "--tap OpinionBoxView.OnChangeString", "--tap OpinionBoxView/SendBtn" });
				Assert.True(start.RunUntil(() => Shown<OpinionBoxPopup>()));
				var popup = UIManager.Instance.FindPopup<OpinionBoxPopup>();
				Assert.Equal("More night games", popup.Find<UILabel>("Text/Scroll/Label").text);
				IntroPlayer.Taps.Add("--tap OpinionBoxPopup/SendBtn");
				// Sending closes the popup and clears the input; both are awaited together.
				Assert.True(start.RunUntil(() => !popup.IsActive && view.Find<UIInput>("Text").value == ""));
				Assert.Contains("POST /api/questionnaire/submission -> 200", log.ToString());
				Assert.Empty(start.Exceptions);
			}
		}
	
		[Fact]
		public void TeamFacilitiesShowTheSlotsAndAFinishedBuilding()
		{
			using (var start = new ProgramStart("--tap HRBallUIManager.MoveLinkTarget:TEAM_FACILITY")) {
				Assert.True(start.RunUntil(() => Shown<TeamFacilitiesMyView>()));
				var view = Object.FindObjectOfType<TeamFacilitiesMyView>();
				Assert.Equal(1L, CommonData.user.userId);
				// The label reads as 1 of 2 batter slots, with the parentheses and slash in color
				// markup.
				Assert.Equal("[00B0FFFF]([-]1[00B0FFFF]/2)", view.Find<UILabel>("Scroll/Batter/Count/Count").text);
				Assert.True(view.Find("Scroll/Batter_1/Facility/Enable/Sprite").activeSelf);
				Assert.True(view.Find("Scroll/Batter_3/Facility/work").activeSelf);
				Assert.True(view.Find("Scroll/Pitcher_2/Facility/build").activeSelf);
				Assert.True(view.Find("Scroll/Batter_4/Facility/Empty").activeSelf);
				// The finished building (slot 2) told to the server: no longer waiting for completion.
				Assert.True(view.Find("Scroll/Batter_2/Facility/Enable/CompleteBtn").activeSelf);
				// The tap is given the slot name Batter_2 as its argument.
				IntroPlayer.Taps.Add("--tap TeamFacilitiesMyView.OnClickFacilities:Batter_2");
				Assert.True(start.RunUntil(() => Shown<TeamFacilitiesMyView>() && !view.Find("Scroll/Batter_2/Facility/Enable/CompleteBtn").activeSelf));
				Assert.True(view.Find("Scroll/Batter_2/Facility/Enable/Sprite").activeSelf);
				// The building under way (pitcher slot 2): the friends asked to help it.
				IntroPlayer.Taps.Add("--tap TeamFacilitiesMyView.OnClickFacilities:Pitcher_2");
				Assert.True(start.RunUntil(() => Shown<TFHelpCallPopup>()));
				var help = UIManager.Instance.FindPopup<TFHelpCallPopup>();
				Assert.Equal("Bay Comets", help.Find<UILabel>("RequestList/Friend1/Label").text);
				Assert.Equal("Harbor Owls", help.Find<UILabel>("RequestList/Friend2/Label").text);
				// River Foxes, a friend now, asked to help as well: the helpers shown next hold him.
				GameServerStandIn.GameServer.Current.State["friends"][2]["rel"] = "FRIEND";
				IntroPlayer.Taps.Add("--tap TFHelpCallPopup.OnClickRequestBtn");
				Assert.True(start.RunUntil(() => Shown<TFHelpCallFriendPopup>()));
				var friends = UIManager.Instance.FindPopup<TFHelpCallFriendPopup>();
				// The friend list is searched by row data, not position, for friendId 13.
				foreach (var holder in friends.Find("FriendList/Scroll/Data").GetComponentsInChildren<Valvador.Data.DataHolder>()) {
					// The help button forwards its tap to the row's listeners (on the placeholder row, beside its DataHolder).
					if (holder.Data is Friend && ((Friend)holder.Data).friendId == 13) foreach (var source in holder.GetComponents<Valvador.Data.DataEventSource>()) source.OnEvent.ForEach(e => e.FireOnForwardEvent(holder, holder.gameObject));
				}
				// The friend popup closes and the help popup's third request line shows the new
				// helper.
				Assert.True(start.RunUntil(() => !friends.IsActive && Shown<TFHelpCallPopup>() && help.Find<UILabel>("RequestList/Friend3/Label").text == "River Foxes"));
				Assert.Empty(start.Exceptions);
			}
		}
	
		/// <summary>
		/// Clicks the button at the given path under each row whose DataHolder data is a T and
		/// passes the predicate. Every matching row is clicked, not just the first.
		/// </summary>
		static void ClickCell<T>(UILayer layer, string list, System.Func<T, bool> data, string button)
		{
			foreach (var holder in layer.Find(list).GetComponentsInChildren<Valvador.Data.DataHolder>()) {
				if (holder.Data is T && data((T)holder.Data)) EventDelegate.Execute(UIUtils.Find<UIButton>(holder.gameObject, button).onClick);
			}
		}

		/// <summary>
		/// Gives -1 while the list holds no data, so waits on a count fail until the reply has
		/// filled the list.
		/// </summary>
		static int Count(UILayer layer, string list) { return ((System.Collections.IList)layer.Find<Valvador.Data.DataHolder>(list).Data)?.Count ?? -1; }

		[Fact]
		public void ClanHomeMembersAndManagementChangeTheNextList()
		{
			// The three taps go menu, then clan, then management.
			using (var start = new ProgramStart("--tap CommonButtons.OnClickMenuBtn", "--tap MenuButtonPopup.OnClickClanBtn", "--tap ClanButtons.OnClickManagementButton")) {
				Assert.True(start.RunUntil(() => Shown<ClanManagementPopup>()));
				var view = Object.FindObjectOfType<ClanView>();
				Assert.Equal("Night Owls", view.Find<UILabel>("Home/Info/ClanName").text);
				Assert.Equal("3/30", view.Find<UILabel>("Home/Info/Count").text);
				var popup = UIManager.Instance.FindPopup<ClanManagementPopup>();
				// Two join requests are pending at the start.
				Assert.Equal(2, Count(popup, "Confirm/List/Scroll/Data"));
				// Star Herons' join request accepted.
				ClickCell<RequestedJoinUser>(popup, "Confirm/List/Scroll/Data", d => d.id == 16, "Confirm/ConfirmBtn");
				Assert.True(start.RunUntil(() => Shown<ClanManagementPopup>() && Count(popup, "Confirm/List/Scroll/Data") == 1));
				// Star Herons appointed sub master: the next position list has it so.
				EventDelegate.Execute(popup.Find<UIButton>("TabButtons/Position").onClick);
				// The position list has four members: the three shown on the home screen plus the
				// one just accepted.
				Assert.True(start.RunUntil(() => Shown<ClanManagementPopup>() && Count(popup, "Position/List/Scroll/Data") == 4));
				ClickCell<ClanMember>(popup, "Position/List/Scroll/Data", d => d.userId == 16, "Position/PositionBtn");
				Assert.True(start.RunUntil(() => Shown<ClanPositionChangePopup>()));
				var change = UIManager.Instance.FindPopup<ClanPositionChangePopup>();
				// SubMaster is chosen first, then OK confirms the change.
				EventDelegate.Execute(change.Find<UIButton>("Position/SubMaster").onClick);
				Result(change, PopupResults.OK);
				Assert.True(start.RunUntil(() => Shown<ClanManagementPopup>()));
				// The current list is kept so the wait below can see a new list object arrive
				// after the tab is reopened.
				var positions = popup.Find<Valvador.Data.DataHolder>("Position/List/Scroll/Data").Data;
				EventDelegate.Execute(popup.Find<UIButton>("TabButtons/Position").onClick);
				Assert.True(start.RunUntil(() => Shown<ClanManagementPopup>() && popup.Find<Valvador.Data.DataHolder>("Position/List/Scroll/Data").Data != positions));
				Assert.Equal(ClanPosition.SUB_MASTER, ((System.Collections.Generic.List<ClanMember>)popup.Find<Valvador.Data.DataHolder>("Position/List/Scroll/Data").Data).Find(m => m.userId == 16).clanPosition);
				// This turns auto join on; the final wait expects the reopened popup's On button
				// to be disabled.
				EventDelegate.Execute(popup.Find<UIButton>("Confirm/Auto/On").onClick);
				// Auto join set, Star Herons expelled again.
				EventDelegate.Execute(popup.Find<UIButton>("TabButtons/Expulsion").onClick);
				// Four members again, the accepted one included.
				Assert.True(start.RunUntil(() => Shown<ClanManagementPopup>() && Count(popup, "Expulsion/List/Scroll/Data") == 4));
				ClickCell<ClanMember>(popup, "Expulsion/List/Scroll/Data", d => d.userId == 16, "Expulsion/ExpulsionBtn");
				Assert.True(start.RunUntil(() => Shown<ClanExpulsionPopup>()));
				Result(UIManager.Instance.FindPopup<ClanExpulsionPopup>(), PopupResults.OK);
				// After the expulsion is confirmed, three members are left.
				Assert.True(start.RunUntil(() => Shown<ClanManagementPopup>() && Count(popup, "Expulsion/List/Scroll/Data") == 3));
				popup.Close();
				IntroPlayer.Taps.Add("--tap ClanButtons.OnClickMemberButton");
				Assert.True(start.RunUntil(() => Shown<ClanMemeberPopup>()));
				var members = (System.Collections.Generic.List<ClanMember>)UIManager.Instance.FindPopup<ClanMemeberPopup>().Find<Valvador.Data.DataHolder>("List/Scroll/Data").Data;
				// This is the member popup's order before any sort.
				Assert.Equal(new[] { "Host Stars", "Bay Comets", "Harbor Owls" }, members.ConvertAll(m => m.name));
				// The members sorted by team power, ascending.
				var memberPopup = UIManager.Instance.FindPopup<ClanMemeberPopup>();
				EventDelegate.Execute(memberPopup.Find<UIButton>("Frame/SortBtn").onClick);
				Assert.True(start.RunUntil(() => Shown<ClanMemeberSortPopup>()));
				var sort = UIManager.Instance.FindPopup<ClanMemeberSortPopup>();
				// Sorting by TP in ascending order swaps the last two names.
				EventDelegate.Execute(sort.Find<UIButton>("SortBy/TP").onClick);
				EventDelegate.Execute(sort.Find<UIButton>("Order/Ascending").onClick);
				Result(sort, PopupResults.OK);
				members = (System.Collections.Generic.List<ClanMember>)memberPopup.Find<Valvador.Data.DataHolder>("List/Scroll/Data").Data;
				Assert.Equal(new[] { "Host Stars", "Harbor Owls", "Bay Comets" }, members.ConvertAll(m => m.name));
				memberPopup.Close();
				IntroPlayer.Taps.Add("--tap ClanButtons.OnClickManagementButton");
				// Reopening the management popup must show auto join still set, with its On button
				// disabled.
				Assert.True(start.RunUntil(() => Shown<ClanManagementPopup>() && !popup.Find<UIButton>("Confirm/Auto/On").isEnabled));
				Assert.Empty(start.Exceptions);
			}
		}
	
		[Fact]
		public void LeavingTheClanListsTheClansToJoin()
		{
			using (var start = new ProgramStart("--tap CommonButtons.OnClickMenuBtn", "--tap MenuButtonPopup.OnClickClanBtn")) {
				// The user's clan position is set to MEMBER before the clan view loads.
				GameServerStandIn.GameServer.Current.State["clan"]["cpt"] = "MEMBER";
				Assert.True(start.RunUntil(() => Shown<ClanView>()));
				var view = Object.FindObjectOfType<ClanView>();
				EventDelegate.Execute(view.Find<UIButton>("Home/Info/BreakUpBtn").onClick);
				Assert.True(start.RunUntil(() => Shown<ClanLeavePopup>()));
				Result(UIManager.Instance.FindPopup<ClanLeavePopup>(), PopupResults.OK);
				// After leaving, the Lobby part is active and its list of clans has arrived.
				Assert.True(start.RunUntil(() => Shown<ClanView>() && view.Find("Lobby").activeSelf && view.Find<Valvador.Data.DataHolder>("Lobby/List/Scroll/Data").Data != null));
				var clans = (System.Collections.Generic.List<ClanSummary>)view.Find<Valvador.Data.DataHolder>("Lobby/List/Scroll/Data").Data;
				Assert.Equal(new[] { "Bay Sluggers", "Harbor Nine" }, clans.ConvertAll(c => c.name));
				Assert.False(view.Find("Home").activeSelf);
				Assert.Empty(start.Exceptions);
			}
		}

		[Fact]
		public void TheServersTickersReachTheHeaderAndTheTickerButtonShowsTheNotices()
		{
			using (var start = new ProgramStart()) {
				// The header is looked up on each call because it does not exist until the lobby
				// is built.
				var header = (System.Func<CommonHeader>)(() => Object.FindObjectOfType<CommonHeader>());
				Assert.True(start.RunUntil(() => header() != null && header().Find<UILabel>("Ticker/Text").text == "Harbor Owls traded a pitcher"));
				EventDelegate.Execute(header().Find<UIButton>("Ticker/Arrow").onClick);
				Assert.True(start.RunUntil(() => Shown<TickerPopup>()));
				var tickers = (System.Collections.Generic.List<Ticker>)UIManager.Instance.FindPopup<TickerPopup>().Find<Valvador.Data.DataHolder>("List/Scroll/Data").Data;
				Assert.Equal(new[] { "Maintenance on Monday 3:00", "Night Owls meet tonight", "Harbor Owls traded a pitcher", "Bay Comets signed a legend" }, tickers.ConvertAll(t => t.message));
				Assert.Empty(start.Exceptions);
			}
		}
	}
}
