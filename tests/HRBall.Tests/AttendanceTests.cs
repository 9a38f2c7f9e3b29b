using System.Collections.Generic;
using HRBall.DataModel;
using HRBall.Popup;
using Valvador.Data;
using Valvador.UI;
using Xunit;

namespace HRBall.Tests
{
	/// <summary>
	/// Attendance from the lobby through the game-server stand-in: the daily popup shows the month's days and today's
	/// reward.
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
				Assert.Empty (start.Exceptions);
			}
		}
	}
}
