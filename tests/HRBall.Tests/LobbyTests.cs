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
	/// The lobby, menu, banners and links, from the program's start: the lobby shows its header and footers, the menu
	/// button opens the menu with the server's banners, a banner's link opens its screen, a link target opens another.
	/// </summary>
	[Collection("PlayerLoop")]
	public class LobbyTests
	{
		[Fact]
		public void TheLobbyMenuBannersAndLinksOpenTheirScreens()
		{
			using (var start = new ProgramStart("--tap CommonButtons.OnClickMenuBtn")) {
				Assert.True(start.RunUntil(() => UIManager.Instance.FindPopup<MenuButtonPopup>() != null && UIManager.Instance.FindPopup<MenuButtonPopup>().IsActive));
				Assert.IsType<LobbyView>(UIManager.Instance.CurrentView);
				Assert.Equal(new[] { "LobbyButtons", "CommonButtons" }, UIManager.Instance.CurrentFooters.ConvertAll(f => f.name));
				Assert.True(Object.FindObjectOfType<CommonHeader>().IsActive);
				// The server's two banners, doubled to four so that the list can wrap.
				Assert.Equal(4, UIManager.Instance.FindPopup<MenuButtonPopup>().transform.Find("BannerList/Scroll/Wrap").childCount);

				IntroPlayer.Taps.Add("--tap MenuButtonPopup.OnClickBanner:0001");
				Assert.True(start.RunUntil(() => UIManager.Instance.CurrentView is GachaView));
				Assert.Contains("GachaButtons", UIManager.Instance.CurrentFooters.ConvertAll(f => f.name));

				IntroPlayer.Taps.Add("--tap HRBallUIManager.MoveLinkTarget:OPINION_BOX");
				Assert.True(start.RunUntil(() => UIManager.Instance.CurrentView is OpinionBoxView));
				Assert.Empty(start.Exceptions);
			}
		}
	}
}
