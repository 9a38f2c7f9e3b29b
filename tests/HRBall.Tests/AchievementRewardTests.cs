using System.Collections.Generic;
using HRBall.DataModel;
using HRBall.Host;
using HRBall.Popup;
using HRBall.View;
using Valvador.Data;
using Valvador.NGUI;
using Valvador.UI;
using Xunit;

namespace HRBall.Tests
{
	/// <summary>
	/// Missions and achievements from the lobby through the game-server stand-in: the mission popup lists the daily
	/// missions and a finished one's reward, daily and weekly, is received and shown taken; the achievements list by category and an
	/// achieved one's reward is claimed and shown with its time (AchievementView shown directly: no code opens it).
	/// </summary>
	[Collection ("PlayerLoop")]
	public class AchievementRewardTests
	{
		[Fact]
		public void AFinishedMissionsAndAnAchievementsRewardAreReceivedAndShownTaken ()
		{
			using (var start = new ProgramStart ("--tap LobbyView.OnClickMissionBtn")) {
				MissionPopup missions = null;
				System.Func<List<DailyMissionState>> daily = () => missions.Find<DataHolder> ("Daily/List/Scroll/Data").Data as List<DailyMissionState>;
				Assert.True (start.RunUntil (() => (missions = UIManager.Instance.FindPopup<MissionPopup> ()) != null && missions.IsActive));
				Assert.Equal (2, daily ().Count);
				var row = missions.Find<DataScrollPanel> ("Daily/List/Scroll/Data").GetChild (0);
				row.GetComponent<DataEventSource> ().OnEvent[0].FireOnForwardEvent (row.GetComponent<DataHolder> (), row);
				Assert.True (start.RunUntil (() => daily ()[0].hasReceivedReward && CommonData.user.gold == 1100));
				Assert.True (missions.Find<UIButton> ("Weekly/Total/Achieved/Btn").isEnabled);
				missions.OnClickWeeklyRewardBtn (missions.Find ("Weekly/Total/Achieved"));
				Assert.True (start.RunUntil (() => !missions.Find<UIButton> ("Weekly/Total/Achieved/Btn").isEnabled && CommonData.user.diamond == 210));
				missions.Close ();

				// No code opens AchievementView, not even in the first commit (the menu's achievement button opens the SDK's
				// customer center), so the test shows it directly: this part is not a run from the start.
				UIManager.Instance.View<AchievementView> ().Show ();
				AchievementView view = null;
				System.Func<List<UserAchievement>> achievements = () => view.Find<DataHolder> ("AchievementList/Scroll/Data").Data as List<UserAchievement>;
				Assert.True (start.RunUntil (() => (view = UIManager.Instance.CurrentView as AchievementView) != null && achievements () != null));
				Assert.Equal (2, (view.Find<DataHolder> ("TabList/Scroll/Data").Data as List<UserAchievementCategory>).Count);
				Assert.Equal (2, achievements ().Count);
				EventDelegate.Execute (view.Find<DataScrollPanel> ("AchievementList/Scroll/Data").GetChild (0).GetComponent<UIButton> ().onClick);
				ShopTests.Ok (UIManager.Instance.FindPopup<AchievementRewardPopup> ());
				Assert.True (start.RunUntil (() => achievements ()[0].rewardDtm != null && CommonData.user.gold == 1400));
				Assert.True (start.Exceptions.Count == 0, string.Join ("\n", start.Exceptions));
			}
		}
	}
}
