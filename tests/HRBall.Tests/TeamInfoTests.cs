using HRBall.Popup;
using Valvador.UI;
using Xunit;

namespace HRBall.Tests
{
	/// <summary>Team info from the program's start (the menu's team info button): the own team, then another team.</summary>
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

				// Another team's info, as a ranking or friend row opens it.
				popup.Close();
				TeamInfoPopup.Open(2);
				Assert.True(start.RunUntil(() => Label("Content/TeamName/Value/Label") == "River Hawks"), string.Join("\n", start.Exceptions));
				Assert.Equal("Lv.7", Label("Content/TeamLevel/Value/Label"));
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
