using HRBall.Host;
using HRBall.Popup;
using Valvador.UI;
using Xunit;

namespace HRBall.Tests
{
	/// <summary>Team info from the program's start (the menu's team info button): the own team and its lineup, then another team.</summary>
	[Collection("PlayerLoop")]
	public class TeamInfoTests
	{
		[Fact]
		public void TeamInfoShowsTheOwnTeamAndAnotherTeam()
		{
			using (var start = new ProgramStart("--tap CommonButtons.OnClickMenuBtn", "--tap MenuButtonPopup.OnClickTeamInfoBtn")) {
				Assert.True(start.RunUntil(() => UIManager.Instance.FindPopup<TeamInfoPopup>() != null), string.Join("\n", start.Exceptions));
				var popup = UIManager.Instance.FindPopup<TeamInfoPopup>();
				Assert.Equal("Host Stars", popup.Find<UILabel>("Content/TeamName/Value/Label").text);
				Assert.Equal("1,250", popup.Find<UILabel>("Content/TP/Value").text);
				Assert.Equal(1L, ((HRBall.DataModel.Player)popup.Find<Valvador.Data.DataHolder>("Content/MainPlayer").Data).id);

				// The own lineup (the order button), which the user holds from the sign-in on.
				IntroPlayer.Taps.Add("--tap TeamInfoPopup/Order");
				Assert.True(start.RunUntil(() => UIManager.Instance.FindPopup<LineupPopup>()?.IsActive == true), string.Join("\n", start.Exceptions));
				var lineup = UIManager.Instance.FindPopup<LineupPopup>();
				Assert.Equal(Localization.Get("lineup_info_mainTitle"), lineup.Find<UILabel>("Title/Label").text);
				Assert.Equal("7,185", lineup.Find<UILabel>("Info/TP/Total/Value").text);
				lineup.Close();
				Assert.True(start.RunUntil(() => !lineup.IsActive));

				// The main player changed: the popup shows the one chosen.
				IntroPlayer.Taps.Add("--tap TeamInfoPopup/Content/ChangeMainPlayer");
				Assert.True(start.RunUntil(() => UIManager.Instance.FindPopup<ChangeMainPlayerPopup>() != null), string.Join("\n", start.Exceptions));
				UIManager.Instance.FindPopup<ChangeMainPlayerPopup>().Find<HRBall.Components.PlayerCardList>("inventoryList").SelectPlayer(2);
				IntroPlayer.Taps.Add("--tap ChangeMainPlayerPopup.OnClickOK");
				Assert.True(start.RunUntil(() => ((HRBall.DataModel.Player)popup.Find<Valvador.Data.DataHolder>("Content/MainPlayer").Data).id == 2), string.Join("\n", start.Exceptions));

				// Another team's info, as a ranking or friend row opens it.
				// (once the closed popup's hide has run: a popup shown again while another one hides is hidden after it)
				popup.Close();
				Assert.True(start.RunUntil(() => !popup.IsActive && UIManager.Instance.FindPopup<ChangeMainPlayerPopup>()?.IsActive != true));
				TeamInfoPopup.Open(2);
				Assert.True(start.RunUntil(() => Label("Content/TeamName/Value/Label") == "River Hawks"), string.Join("\n", start.Exceptions));
				Assert.Equal("Lv.7", Label("Content/TeamLevel/Value/Label"));

				// Its lineup (the order button): the team's name and its players.
				IntroPlayer.Taps.Add("--tap TeamInfoPopup/Order");
				Assert.True(start.RunUntil(() => UIManager.Instance.FindPopup<LineupPopup>() != null && UIManager.Instance.FindPopup<LineupPopup>().IsActive), string.Join("\n", start.Exceptions));
				Assert.True(UIManager.Instance.FindPopup<LineupPopup>().Find<UILabel>("Title/Label").text == "River Hawks", string.Join("\n", start.Exceptions));
				Assert.Empty(start.Exceptions);
			}
		}

		static string Label(string path)
		{
			var popup = UIManager.Instance.FindPopup<TeamInfoPopup>();
			return popup != null ? popup.Find<UILabel>(path).text : null;
		}
	}
}
