using HRBall.Host;
using HRBall.Popup;
using HRBall.View;
using Valvador.UI;
using Xunit;

namespace HRBall.Tests
{
	/// <summary>
	/// Settings and account from the program's start: the menu's settings, a push option saved through the server and the BGM switch
	/// shown again on the next open, the user info, logout back to the sign-in screen and a second sign-in with the same
	/// id straight to the lobby.
	/// </summary>
	[Collection("PlayerLoop")]
	public class OptionSettingTests
	{
		static bool Shown<T>() where T : UIPopup
		{
			var popup = UIManager.Instance.FindPopup<T>();
			return popup != null && popup.IsActive && !popup.Loading;
		}

		static T Tap<T>(ProgramStart start, string button) where T : UIPopup
		{
			Assert.True(start.RunUntil(() => Shown<SettingPopup>()));
			var setting = UIManager.Instance.FindPopup<SettingPopup>();
			EventDelegate.Execute(setting.Find<UIButton>("Buttons/" + button).onClick);
			Assert.True(start.RunUntil(() => Shown<T>()));
			return UIManager.Instance.FindPopup<T>();
		}

		[Fact]
		public void PushSettingStandsAndLogoutSignsInAgainToTheLobby()
		{
			using (var start = new ProgramStart("--tap CommonButtons.OnClickMenuBtn", "--tap MenuButtonPopup.OnClickSettingBtn")) {
				var option = Tap<OptionSettingPopup>(start, "SettingBtn");
				Assert.True(option.Find("Push/Friend/On").activeSelf);
				IntroPlayer.Taps.Add("--tap OptionSettingPopup.OnClickPushOption:Friend");
				IntroPlayer.Taps.Add("--tap OptionSettingPopup.OnClickBGMState:BGMCheck");
				Assert.True(start.RunUntil(() => !option.Find("Push/Friend/On").activeSelf && !option.Loading));
				option.Close();
				UIManager.Instance.FindPopup<SettingPopup>().Close();
				IntroPlayer.Taps.Add("--tap MenuButtonPopup.OnClickSettingBtn");
				option = Tap<OptionSettingPopup>(start, "SettingBtn");
				Assert.False(option.Find("Push/Friend/On").activeSelf);
				Assert.False(option.Find("Sound/BGMCheck/On").activeSelf);
				option.OnClickBGMState(null);
				option.Close();

				var info = Tap<UserInfoPopup>(start, "UserInfoBtn");
				Assert.Equal("1", info.Find<UILabel>("Frame/UserNum").text);
				IntroPlayer.Taps.Add("--tap UserInfoPopup.OnClickLogout");
				Assert.True(start.RunUntil(() => Shown<LogoutPopup>()));
				// The prefab's OK button reports OK.
				SocialTests.Result(UIManager.Instance.FindPopup<LogoutPopup>(), PopupResults.OK);
				// The sign-in screen's scene, its dev sign-in again and the lobby (a new UI manager) without the tutorial.
				var before = UIManager.Instance;
				Assert.True(start.RunUntil(() => UIManager.Instance != before && UIManager.Instance.CurrentView is LobbyView && UIManager.Instance.CurrentView.IsActive));
				Assert.Equal("Lobby", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
				Assert.Empty(start.Exceptions);
			}
		}

		[Fact]
		public void AServersLogoutReplySignsOutAndInAgainToTheLobby()
		{
			using (var start = new ProgramStart()) {
				Assert.True(start.RunUntil(() => IntroPlayer.LobbyReached));
				// The server ends the session: once its message is closed, HRBallUIManager.ToyLogout refreshes the SDK's
				// token, signs out and boots again.
				GameServerStandIn.GameServer.Current.State["refusals"]["GET /api/team-facilities-lobby"] = new System.Text.Json.Nodes.JsonObject { ["cod"] = 10022, ["msg"] = "Session expired", ["eac"] = "LOGOUT" };
				var before = UIManager.Instance;
				IntroPlayer.Taps.Add("--tap HRBallUIManager.MoveLinkTarget:TEAM_FACILITY");
				Assert.True(start.RunUntil(() => Shown<MessagePopup>()));
				SocialTests.Result(UIManager.Instance.FindPopup<MessagePopup>(), PopupResults.OK);
				Assert.True(start.RunUntil(() => UIManager.Instance != before && UIManager.Instance.CurrentView is LobbyView && UIManager.Instance.CurrentView.IsActive));
				Assert.Empty(start.Exceptions);
			}
		}
	}
}
