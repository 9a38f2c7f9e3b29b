using HRBall.DataModel;
using HRBall.Popup;
using UnityEngine;
using Valvador.LitJson;
using Valvador.Data;
using Valvador.NGUI;
using Valvador.UI;
using Xunit;
using static HRBall.Tests.TeamNameChangeTests;

namespace HRBall.Tests
{
	/// <summary>
	/// The daily attendance popup shows the reward of the day the server's reply marks as today.
	/// </summary>
	[Collection ("PlayerLoop")]
	public class AttendanceTests
	{
		[Fact]
		public void TheReplysTodayPicksTheRewardShown ()
		{
			PlayerLoop.Reset ();
			new GameObject ("UI Root").AddComponent<UIManager> ();
			var popup = UIManager.Instance.Popup<AttendancePopup> ();
			Add<UIPanel> (popup, "List/Scroll/Data");
			Add<UIScrollView> (popup, "List/Scroll/Data");
			Add<DataHolder> (popup, "List/Scroll/Data");
			Add<DataScrollPanel> (popup, "List/Scroll/Data");
			Add<UILabel> (popup, "Title");
			Add<UILabel> (popup, "Now");
			var reward = Add<UILabel> (popup, "Reward");
			var reply = JsonMapper.ToObject<DailyAttendanceRewards> (
				"{\"tdr\":2,\"mon\":5,\"rws\":[" +
				"{\"day\":1,\"ity\":\"ASSET\",\"amt\":100,\"irs\":{\"nmj\":\"Ball\"}}," +
				"{\"day\":2,\"ity\":\"ITEM\",\"amt\":3,\"irs\":{\"nmj\":\"Ticket\"}}," +
				"{\"day\":3,\"ity\":\"ASSET\",\"amt\":500,\"irs\":{\"nmj\":\"Diamond\"}}]}");

			popup.Open (reply);

			Assert.Equal ("Ticket x3", reward.text);
		}
	}
}
