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
	/// special attendance opens today's card and holds it.
	/// </summary>
	[Collection ("PlayerLoop")]
	public class AttendanceTests
	{
		[Fact]
		public void TheDailyAttendanceShowsTheDaysAndTodaysReward ()
		{
			using (var start = new ProgramStart ("--tap HRBallUIManager.MoveLinkTarget:DAILY_ATTENDANCE")) {
				AttendancePopup daily = null;
				Assert.True (start.RunUntil (() => (daily = UIManager.Instance.FindPopup<AttendancePopup> ()) != null && daily.IsActive));
				Assert.Equal (3, (daily.Find<DataHolder> ("List/Scroll/Data").Data as List<DailyAttendanceReward>).Count);
				Assert.Equal ("Ticket x3", daily.Find<UILabel> ("Reward").text);
				daily.Close ();

				// The special attendance: today's card is opened (the next player), then held.
				IntroPlayer.Taps.Add ("--tap LobbyView.OnClickSpecialAttendanceBtn");
				AttendanceSpecialPopup special = null;
				System.Func<int, UnityEngine.GameObject> card = day => { // scrolled to, as the player would
					special.Find<DataScrollPanel> ("CardList/Scroll/Data").EnsureItemVisible (day - 1);
					return special.Find<DataScrollPanel> ("CardList/Scroll/Data").GetChild (day - 1);
				};
				Assert.True (start.RunUntil (() => (special = UIManager.Instance.FindPopup<AttendanceSpecialPopup> ()) != null && special.IsActive && card (2) != null));
				Assert.True (card (2).Find ("ConfirmBtn").activeSelf);
				EventDelegate.Execute (card (2).Find<UIButton> ("ConfirmBtn").onClick);
				card (2).Find<AttendanceSpecialCardAnimation> ("Card").FinishAnimation (); // the flip's end, as the clip calls it
				Assert.True (start.RunUntil (() => card (2).Find ("HoldBtn").activeSelf && !card (2).Find ("Card/Back").activeSelf));
				EventDelegate.Execute (card (2).Find<UIButton> ("HoldBtn").onClick);
				ShopTests.Ok (UIManager.Instance.FindPopup<AttendanceHoldPopup> ());
				Assert.True (start.RunUntil (() => !special.Loading));
				special.Close ();
				IntroPlayer.Taps.Add ("--tap LobbyView.OnClickSpecialAttendanceBtn");
				Assert.True (start.RunUntil (() => special.IsActive && card (2) != null && card (2).Find ("Hold").activeSelf));
				Assert.True (start.Exceptions.Count == 0, string.Join ("\n", start.Exceptions));
			}
		}
	}
}
