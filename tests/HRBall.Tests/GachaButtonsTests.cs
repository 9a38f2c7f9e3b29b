using HRBall.Layer;
using UnityEngine;
using Xunit;

namespace HRBall.Tests
{
	/// <summary>
	/// The gacha footer's ticket badges: a count over 99 reads "99+", none hides the badge.
	/// </summary>
	[Collection ("PlayerLoop")]
	public class GachaButtonsTests
	{
		static UILabel Badge (Component layer, string button)
		{
			var badge = new GameObject ("CountNotice");
			badge.transform.parent = new GameObject (button).transform;
			badge.transform.parent.parent = layer.transform;
			var label = new GameObject ("Label");
			label.transform.parent = badge.transform;
			return label.AddComponent<UILabel> ();
		}

		[Fact]
		public void CountsOverNinetyNineReadNinetyNinePlusAndZeroHidesTheBadge ()
		{
			PlayerLoop.Reset ();
			var buttons = new GameObject ("GachaButtons").AddComponent<GachaButtons> ();
			var ticket = Badge (buttons, "TicketGachaBtn");
			var exchange = Badge (buttons, "TicketGachaExchangeBtn");

			buttons.ShowNotice (120, 0);

			Assert.Equal ("99+", ticket.text);
			Assert.True (ticket.transform.parent.gameObject.activeSelf);
			Assert.False (exchange.transform.parent.gameObject.activeSelf);
		}
	}
}
