using GameServerStandIn;
using HRBall.Components;
using HRBall.Host;
using HRBall.Popup;
using HRBall.View;
using UnityEngine;
using Valvador.UI;
using Xunit;

namespace HRBall.Tests
{
	/// <summary>
	/// The own team's facilities from the program's start: a facility removed (its refund shown) and one built in an
	/// empty slot change the slots the lobby shows next; veterans registered, changed and removed change its count.
	/// </summary>
	[Collection("PlayerLoop")]
	public class TeamFacilitiesTests
	{
		/// <summary>
		/// Waits until SocialTests.Shown&lt;T&gt; reports the popup, failing the test if the wait
		/// runs out, and only then looks it up by type.
		/// </summary>
		static T Popup<T>(ProgramStart start) where T : UIPopup
		{
			Assert.True(start.RunUntil(() => SocialTests.Shown<T>()));
			return UIManager.Instance.FindPopup<T>();
		}

		/// <summary>
		/// Runs the button's onClick delegates at once instead of queuing a tap, so the step does
		/// not wait for a frame to consume it.
		/// </summary>
		static void Click(UILayer layer, string path) { EventDelegate.Execute(layer.Find<UIButton>(path).onClick); }

		[Fact]
		public void RemoveBuildAndVeteransChangeTheSlotsShown()
		{
			using (var start = new ProgramStart("--tap HRBallUIManager.MoveLinkTarget:TEAM_FACILITY", "--tap TeamFacilitiesMyView.OnClickFacilities:Batter_1")) {
				var info = Popup<TFUpgradeInfoPopup>(start);
				Assert.Equal("[00FF00FF]4[-][00B0FFFF]/3[-]", info.Find<UILabel>("Item/PartsA/Label").text);
				Click(info, "RemoveBtn");
				var remove = Popup<TFRemovePopup>(start);
				Assert.EndsWith(" 400", remove.Find<UILabel>("Frame/Gold/Gold").text);
				Assert.Equal("2", remove.Find<UILabel>("Item/PartsA/Label").text);
				Click(remove, "RemoveBtn"); // the screen loads its slots again
				// Looked up once and reused below; the later waits read slots through this same
				// object after each reload.
				var view = Object.FindObjectOfType<TeamFacilitiesMyView>();
				Assert.True(start.RunUntil(() => SocialTests.Shown<TeamFacilitiesMyView>() && view.Find("Scroll/Batter_1/Facility/work").activeSelf));

				// A contact facility built in the empty slot 3: under construction.
				IntroPlayer.Taps.Add("--tap TeamFacilitiesMyView.OnClickFacilities:Batter_3");
				Click(Popup<TFPossibleConstructPopup>(start), "ConstrcutBtn");
				var construct = Popup<TFConstructManagerPopup>(start);
				// Scans every row of the parts list and presses SelectBtn only on rows holding
				// CONTACT parts; rows with other data are skipped.
				foreach (var holder in construct.Find("Info/Scroll/Data").GetComponentsInChildren<Valvador.Data.DataHolder>()) {
					if (holder.Data is FacilityPartsInfo && ((FacilityPartsInfo)holder.Data).type == DataModel.TeamFacilityType.CONTACT) EventDelegate.Execute(UIUtils.Find<UIButton>(holder.gameObject, "SelectBtn").onClick);
				}
				Assert.Equal("01:00", construct.Find<UILabel>("BottomInfo/Select/Sprite/ConstructTime").text);
				Click(construct, "ConstructBtn");
				Assert.True(start.RunUntil(() => !construct.IsActive && SocialTests.Shown<TeamFacilitiesMyView>() && view.Find("Scroll/Batter_3/Facility/build").activeSelf));

				// Veterans: 23 registered in the free slot, then 22 in place of 1.
				IntroPlayer.Taps.Add("--tap TeamFacilitiesMyView.OnClickVeteranFacilities:Batter");
				var veteran = Popup<TFVeteranPopup>(start);
				// Slot 1 is free, so its equip button registers a veteran; slot 0 already holds
				// player 1 and is changed to 22 below.
				Click(veteran, "VeteranList/VeteranItem_1/UnlockState/EquipBtn");
				var select = Popup<TFTrainingSelectPopup>(start);
				select.Find<PlayerCardList>("inventoryList").SelectPlayer(23);
				Click(select, "Frame/DecisionBtn");
				Assert.True(start.RunUntil(() => !select.IsActive && SocialTests.Shown<TFVeteranPopup>()));
				Click(veteran, "VeteranList/VeteranItem_0/RegistState/ChangeBtn");
				// The select popup found again is still clicked through the earlier select
				// variable on the next line.
				Popup<TFTrainingSelectPopup>(start).Find<PlayerCardList>("inventoryList").SelectPlayer(22);
				Click(select, "Frame/DecisionBtn");
				Assert.True(start.RunUntil(() => !select.IsActive && SocialTests.Shown<TFVeteranPopup>()));
				// Cancelling closes the veteran popup so the view shows its updated count.
				SocialTests.Result(veteran, PopupResults.Cancel);
				Assert.Equal("[22,23]", GameServer.Current.State["facilities"]["vbi"].ToJsonString());
				Assert.Equal("[00B0FFFF]([-]2[00B0FFFF]/2)", view.Find<UILabel>("Scroll/Batter/Count/Count").text);

				// 22 removed; then a refused register shows the server's message and adds no veteran.
				IntroPlayer.Taps.Add("--tap TeamFacilitiesMyView.OnClickVeteranFacilities:Batter");
				Assert.True(start.RunUntil(() => SocialTests.Shown<TFVeteranPopup>()));
				Click(veteran, "VeteranList/VeteranItem_1/RegistState/RemoveBtn");
				Assert.True(start.RunUntil(() => !veteran.Find("VeteranList/VeteranItem_1/RegistState").activeSelf));
				GameServer.Current.State["refusals"]["POST /api/team-facilities-veteran-register"] = System.Text.Json.Nodes.JsonNode.Parse("{\"cod\":300,\"msg\":\"veteran_closed\",\"eac\":\"NONE\"}");
				Click(veteran, "VeteranList/VeteranItem_1/UnlockState/EquipBtn");
				Popup<TFTrainingSelectPopup>(start).Find<PlayerCardList>("inventoryList").SelectPlayer(22);
				Click(select, "Frame/DecisionBtn");
				Assert.True(start.RunUntil(() => SocialTests.Shown<MessagePopup>()));
				Assert.Contains(UIManager.Instance.FindPopup<MessagePopup>().GetComponentsInChildren<UILabel>(true), l => l.text == "veteran_closed");
				SocialTests.Result(select, PopupResults.Cancel);
				SocialTests.Result(veteran, PopupResults.Cancel);
				Assert.Equal("[23]", GameServer.Current.State["facilities"]["vbi"].ToJsonString());
				Assert.Equal("[00B0FFFF]([-]1[00B0FFFF]/2)", view.Find<UILabel>("Scroll/Batter/Count/Count").text);
				Assert.Empty(start.Exceptions);
			}
		}

		[Fact]
		public void TheTrainingCentresUpgradeRunsAndCompletes()
		{
			using (var start = new ProgramStart("--tap HRBallUIManager.MoveLinkTarget:TEAM_FACILITY", "--tap TeamFacilitiesMyView.OnClickTrainingCenter:Training")) {
				var camp = Popup<TFTrainingCampPopup>(start);
				Assert.Equal("300", camp.Find<UILabel>("Infos/TrainingCampInfo/Cost/Cost").text);
				Assert.Equal("Lv.1", camp.Find<UILabel>("Infos/TrainingCampInfo/Level/Level").text);
				Click(camp, "UpgradeBtn");
				var view = Object.FindObjectOfType<TeamFacilitiesMyView>();
				Assert.True(start.RunUntil(() => !camp.IsActive && SocialTests.Shown<TeamFacilitiesMyView>() && view.Find("Scroll/Training/building").activeSelf));
				// The upgrade finished: told to the server, the centre stands at its next level.
				GameServer.Current.State["facilities"]["tct"]["bst"] = "BUILD_COMPLETE";
				IntroPlayer.Taps.Add("--tap HRBallUIManager.MoveLinkTarget:TEAM_FACILITY");
				Assert.True(start.RunUntil(() => SocialTests.Shown<TeamFacilitiesMyView>() && view.Find("Scroll/Training/Enable/CompleteBtn").activeSelf));
				// Tapping the centre while the complete button shows reports the completion, after
				// which the button hides.
				IntroPlayer.Taps.Add("--tap TeamFacilitiesMyView.OnClickTrainingCenter:Training");
				Assert.True(start.RunUntil(() => SocialTests.Shown<TeamFacilitiesMyView>() && !view.Find("Scroll/Training/Enable/CompleteBtn").activeSelf));
				Assert.Equal(2, GameServer.Current.State["facilities"]["tct"]["tcl"].GetValue<int>());
				Assert.Empty(start.Exceptions);
			}
		}
	}
}
