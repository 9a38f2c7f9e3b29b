using System.Collections.Generic;
using HRBall.DataModel;
using HRBall.Host;
using HRBall.Popup;
using Valvador.Data;
using Valvador.NGUI;
using Valvador.UI;
using Xunit;

namespace HRBall.Tests
{
	/// <summary>
	/// Attendance from the lobby through the game-server stand-in: the daily popup shows the month's days and today's
	/// reward; the
	/// special attendance opens today's card and holds it; on its last day today's card is recruited instead.
	/// </summary>
	[Collection ("PlayerLoop")]
	public class AttendanceTests
	{
		/// <summary>The special attendance's card of that day, scrolled to, as the player would.</summary>
		static UnityEngine.GameObject Card (AttendanceSpecialPopup special, int day)
		{
			special.Find<DataScrollPanel> ("CardList/Scroll/Data").EnsureItemVisible (day - 1);
			return special.Find<DataScrollPanel> ("CardList/Scroll/Data").GetChild (day - 1);
		}

		[Fact]
		public void TheDailyAttendanceShowsTheDaysAndTodaysReward ()
		{
			using (var start = new ProgramStart ("--tap HRBallUIManager.MoveLinkTarget:DAILY_ATTENDANCE")) {
				AttendancePopup daily = null;
				Assert.True (start.RunUntil (() => (daily = UIManager.Instance.FindPopup<AttendancePopup> ()) != null && daily.IsActive));
				Assert.Equal (3, (daily.Find<DataHolder> ("List/Scroll/Data").Data as List<DailyAttendanceReward>).Count);
				Assert.Equal ("Ticket x3", daily.Find<UILabel> ("Reward").text);
				daily.Close ();

				// The special attendance: today's card is opened (the next player), then held. The server sends the
				// cards up to today only; the later days stay in the list, face down.
				GameServerStandIn.GameServer.Current.State["attendance"]["special"]["sap"].AsArray ().RemoveAt (2);
				IntroPlayer.Taps.Add ("--tap LobbyView.OnClickSpecialAttendanceBtn");
				AttendanceSpecialPopup special = null;
				System.Func<int, UnityEngine.GameObject> card = day => Card (special, day);
				Assert.True (start.RunUntil (() => (special = UIManager.Instance.FindPopup<AttendanceSpecialPopup> ()) != null && special.IsActive && card (2) != null));
				Assert.True (card (2).Find ("ConfirmBtn").activeSelf);
				EventDelegate.Execute (card (2).Find<UIButton> ("ConfirmBtn").onClick);
				card (2).Find<AttendanceSpecialCardAnimation> ("Card").FinishAnimation (); // the flip's end, as the clip calls it
				Assert.True (start.RunUntil (() => card (2).Find ("HoldBtn").activeSelf && !card (2).Find ("Card/Back").activeSelf));
				Assert.Equal (3, (special.Find<DataHolder> ("CardList/Scroll/Data").Data as List<SpecialAttendancePlayer>).Count);
				EventDelegate.Execute (card (2).Find<UIButton> ("HoldBtn").onClick);
				ShopTests.Ok (UIManager.Instance.FindPopup<AttendanceHoldPopup> ());
				Assert.True (start.RunUntil (() => !special.Loading));
				Assert.True (start.RunUntil (() => card (2).Find ("Hold").activeSelf, 5f)); // the list shows the hold at once
				Assert.True (card (3).Find ("Card/Back").activeSelf);
				special.Close ();
				IntroPlayer.Taps.Add ("--tap LobbyView.OnClickSpecialAttendanceBtn");
				Assert.True (start.RunUntil (() => special.IsActive && card (2) != null && card (2).Find ("Hold").activeSelf));
				Assert.True (start.Exceptions.Count == 0, string.Join ("\n", start.Exceptions));
			}
		}

		[Fact]
		public void OnTheLastDayTodaysCardIsRecruitedNotHeld ()
		{
			using (var start = new ProgramStart ()) {
				var server = GameServerStandIn.GameServer.Current;
				server.State["attendance"]["special"]["rda"] = 0; // the seed's attendance has days left
				var calls = new List<string> ();
				var log = server.Log;
				server.Log = line => { calls.Add (line); log (line); };
				IntroPlayer.Taps.Add ("--tap LobbyView.OnClickSpecialAttendanceBtn");
				AttendanceSpecialPopup special = null;
				UnityEngine.GameObject today = null;
				Assert.True (start.RunUntil (() => (special = UIManager.Instance.FindPopup<AttendanceSpecialPopup> ()) != null && special.IsActive
					&& (today = Card (special, 2)) != null));
				EventDelegate.Execute (today.Find<UIButton> ("ConfirmBtn").onClick);
				today.Find<AttendanceSpecialCardAnimation> ("Card").FinishAnimation ();
				Assert.True (start.RunUntil (() => !special.Loading && today.Find ("ScoutBtn").activeSelf));
				Assert.False (today.Find ("HoldBtn").activeSelf);
				var drawn = special.Find<DataHolder> ("CardList/Scroll/Data").Data;
				EventDelegate.Execute (today.Find<UIButton> ("ScoutBtn").onClick);
				ShopTests.Ok (UIManager.Instance.FindPopup<AttendanceRecruitPopup> ());
				Assert.True (start.RunUntil (() => calls.Exists (c => c.Contains ("changeChance/day/2/playerOriginId/111 -> 200")) && !special.Loading));
				Assert.NotSame (drawn, special.Find<DataHolder> ("CardList/Scroll/Data").Data); // the list draws the server's reply
				Assert.True (start.Exceptions.Count == 0, string.Join ("\n", start.Exceptions));
			}
		}
	}
}
