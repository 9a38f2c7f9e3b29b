/*
 * Runs the player's own team-facility lobby screen. It fills the title bar, the training center,
 * the veteran slots and ten batter and ten pitcher facility slots from a TeamFacilityLobby object,
 * then turns the scroll areas back on once any report popup closes or a tutorial step is set up.
 * Show(data) stores the lobby and calls the render methods in a fixed order, with InitInfos last.
 * Build timers are coroutines that restart themselves by name every second, rewrite a label and,
 * at zero, mark the building BUILD_COMPLETE locally and re-render it. Click handlers, reached by
 * function name through UIButtonMessage, parse the slot from the clicked object's name and open
 * the popup that matches the slot's building status.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Valvador;
using Valvador.Http;
using Valvador.NGUI;
using Valvador.UI;
using Valvador.Resource;
using HRBall.Common;
using HRBall.DataModel;
using HRBall.Popup;
using HRBall.View;

namespace HRBall.View
{
	public partial class TeamFacilitiesMyView: TeamFacilitiesView
	{
		/// <summary>
		/// Lobby state this view renders. Show(data) sets it and every render and click handler
		/// reads it. Several handlers change its statuses, timers and veteran ids in place without
		/// reloading from the server.
		/// </summary>
		private TeamFacilityLobby teamFacilityLobbyData;
		/// <summary>
		/// Static, so it is shared by every instance. Show() renders straight from it when it is
		/// set. RenderTitle reads maxLevel from this field and not from teamFacilityLobbyData.
		/// </summary>
		private static TeamFacilityLobby facilityData = null;
		/// <summary>
		/// RenderFacilities appends to this on every call, one entry per occupied batter or pitcher
		/// slot.
		/// </summary>
		private List<TeamFacilityType> facilitiesTypeList = new List<TeamFacilityType>();

		public TeamFacilitiesMyView() : base()
		{
		}

		#region public methods

		public static void ShowMyView()
		{
			// Uses UIManager's coroutine runner because a static method has no MonoBehaviour of
			// its own to start LoadFacilities on.
			UIManager.Instance.StartCoroutine(LoadFacilities(-1));
		}

		public void Show()
		{
			SoundManager.Instance.PlayBgm(BgmKey);
			// A cached lobby is rendered at once. Otherwise the layer is shown empty and
			// LoadFacilitiesLobby(-1) is started to fetch the data.
			if (facilityData != null)
			{
				Show(facilityData);
			}
			else
			{
				ShowLayer();
				UIManager.Instance.StartCoroutine(LoadFacilitiesLobby(-1));
			}
		}

		public void Show(TeamFacilityLobby teamFacilityLobbyData)
		{
			SoundManager.Instance.PlayBgm(BgmKey);
			this.teamFacilityLobbyData = teamFacilityLobbyData;

			// The layer is shown before rendering. InitInfos runs last because it is where Scroll
			// and NoneScroll are switched back on, so the panels appear only after every part is
			// filled.
			ShowLayer();

			RenderBg();
			RenderTitle();
			RenderTrainingCenter();
			RenderMainFacilities();
			RenderFacilities();
			InitInfos();
		}

		#endregion

		#region protected methods

		private void OnSyncTeam()
		{
			// Redraws the title only when no BUILD_TEAM_FACILITY tutorial is pending, so a team
			// sync leaves the title alone during that tutorial.
			if (CommonData.user.tutorialTriggers == null || !CommonData.user.tutorialTriggers.Contains(TutorialTrigger.BUILD_TEAM_FACILITY))
			{
				RenderTitle();
			}
		}

		protected override void OnFirstShow()
		{
			// Started by string name, so the guest-room coroutine can also be stopped by that
			// name.
			EventDelegate.Add(Find<UIButton>("Scroll/GuestRoom").onClick, () => StartCoroutine("OnClickGuestRoom"));
		}

		protected override void OnShow()
		{
			// Both panels stay hidden until InitInfos enables them again.
			Find("Scroll").SetActive(false);
			Find("NoneScroll").SetActive(false);
		}

		protected override void Refresh()
		{
			// Refresh always reloads the whole lobby with -1 instead of patching the local data.
			StartCoroutine(LoadFacilitiesLobby(-1));
		}

		#endregion

		/// <summary>
		/// Takes one of four paths. With no tutorial pending, it shows the report popup when
		/// reports exist and reveals the panels when that popup closes, or reveals them at once if
		/// there are no reports. With the BUILD_TEAM_FACILITY trigger, it reveals the panels at
		/// once and either queues the build tutorial or drops the trigger.
		/// </summary>
		private void InitInfos()
		{
			if (CommonData.user.tutorialTriggers == null)
			{
				if (teamFacilityLobbyData != null && teamFacilityLobbyData.reports.Count > 0)
				{
					// The panels are revealed from OnClose, so they stay hidden while the player
					// reads the reports.
					var p = UIManager.Instance.Popup<TFReportPopup>().Open(teamFacilityLobbyData.reports);
					p.OnClose = (s) =>
					{
						Find("Scroll").SetActive(true);
						Find("NoneScroll").SetActive(true);
					};
				}
				else
				{
					Find("Scroll").SetActive(true);
					Find("NoneScroll").SetActive(true);
				}
			}
			else
			{
				// The tutorial branch reads the lobby without a null check. It also indexes the
				// BATTER1 key directly, so that key must exist or the dictionary indexer throws
				// KeyNotFoundException.
				if (CommonData.user.tutorialTriggers.Contains(TutorialTrigger.BUILD_TEAM_FACILITY))
				{

					Find("Scroll").SetActive(true);
					Find("NoneScroll").SetActive(true);
					// The tutorial starts only while batter slot 1 can still be built. If the slot
					// is in any other state, the step is treated as already done.
					if (teamFacilityLobbyData.batterTeamFacilities[TeamFacilitySlot.BATTER1].buildingStatus == BuildingStatus.BUILDABLE)
					{
						var tutorial = UIManager.Instance.Popup<TutorialPopup>();
						// Opens the tutorial popup only when it is not already running, so these
						// lines are appended to a tutorial that is already on screen.
						if (!TutorialPopup.IsActive)
						{
							tutorial.Open();
						}
						tutorial.AddMent("navi_03", "tutorial_trigger_teamFacility01", false);
						tutorial.AddMent("navi_03", "tutorial_trigger_teamFacility01_1", false);
						tutorial.AddMent("navi_03", "tutorial_trigger_teamFacility02", false);
						tutorial.AddMent("navi_02", "tutorial_trigger_teamFacility02_1", false);

						// Points the tutorial at Batter_1. A click there goes through
						// OnClickFacilities to the build popup, whose OK runs SetTurorial.
						tutorial.AddTouch(Find<BoxCollider>("Scroll/Batter_1"));
					}
					else
					{
						// Removes the trigger locally, so later checks in this class behave as if
						// the tutorial were finished.
						CommonData.user.tutorialTriggers.Remove(TutorialTrigger.BUILD_TEAM_FACILITY);
					}
				}
				else
				{
					if (teamFacilityLobbyData != null && teamFacilityLobbyData.reports.Count > 0)
					{
						var p = UIManager.Instance.Popup<TFReportPopup>().Open(teamFacilityLobbyData.reports);
						p.OnClose = (s) =>
						{
							Find("Scroll").SetActive(true);
							Find("NoneScroll").SetActive(true);
						};
					}
					else
					{
						Find("Scroll").SetActive(true);
						Find("NoneScroll").SetActive(true);
					}
				}
			}
		}

		/// <summary>
		/// Runs from the build popup's OK during the tutorial. It writes a level-1 CONTACT facility
		/// into BATTER1 as BUILDING with 5 seconds left and no assists, then re-renders the slots.
		/// RenderFacility then starts BuildCounting, which flips the status to BUILD_COMPLETE once
		/// BuildRemainSecond reaches zero. BuildTurorial polls for that change.
		/// </summary>
		private void SetTurorial()
		{
			if (CommonData.user.tutorialTriggers != null)
			{
				if (CommonData.user.tutorialTriggers.Contains(TutorialTrigger.BUILD_TEAM_FACILITY))
				{
					var tutorial = UIManager.Instance.Popup<TutorialPopup>();
					if (!TutorialPopup.IsActive)
					{
						tutorial.Open();
					}

					teamFacilityLobbyData.batterTeamFacilities[TeamFacilitySlot.BATTER1].type = TeamFacilityType.CONTACT;
					teamFacilityLobbyData.batterTeamFacilities[TeamFacilitySlot.BATTER1].level = 1;
					teamFacilityLobbyData.batterTeamFacilities[TeamFacilitySlot.BATTER1].buildingStatus = BuildingStatus.BUILDING;
					teamFacilityLobbyData.batterTeamFacilities[TeamFacilitySlot.BATTER1].remainSecond = 5;
					teamFacilityLobbyData.batterTeamFacilities[TeamFacilitySlot.BATTER1].buildAssistedCount = 0;
					teamFacilityLobbyData.batterTeamFacilities[TeamFacilitySlot.BATTER1].assistRequested = false;
					RenderFacilities();
					StartCoroutine("BuildTurorial");
				}
			}
		}

		/// <summary>
		/// Shows the "Tutorial" object while BATTER1 is still BUILDING, checking once per frame.
		/// When the status changes, it hides that object and queues the completion dialogue. It
		/// waits for the popup to close, then starts PostFinishBuildTutorial.
		/// </summary>
		IEnumerator BuildTurorial()
		{
			Find("Tutorial").SetActive(true);
			TutorialPopup tutorial = UIManager.Instance.Popup<TutorialPopup>();

			while (teamFacilityLobbyData.batterTeamFacilities[TeamFacilitySlot.BATTER1].buildingStatus == BuildingStatus.BUILDING)
			{
				yield return null;
			}
			Find("Tutorial").SetActive(false);

			tutorial.AddTouch(Find<BoxCollider>("Scroll/Batter_1"));
			tutorial.AddMent("navi_08", "tutorial_trigger_teamFacility03", false);
			tutorial.AddMent("navi_03", "tutorial_trigger_teamFacility03_1", false);
			tutorial.AddMent("navi_03", "tutorial_trigger_teamFacility03_2", false);
			tutorial.AddMent("navi_03", "tutorial_trigger_teamFacility04", false);
			tutorial.AddMent("navi_03", "tutorial_trigger_teamFacility04_1", false);
			tutorial.AddMent("navi_03", "tutorial_trigger_teamFacility04_2", false);
			tutorial.AddMent("navi_02", "tutorial_trigger_teamFacility04_3", false);
			tutorial.AddEnd();

			// Waiting here makes PostFinishBuildTutorial run only after the player has gone
			// through every queued line.
			while (TutorialPopup.IsActive)
			{
				yield return null;
			}

			StartCoroutine("PostFinishBuildTutorial");
		}

		#region Rendering

		/// <summary>
		/// Holds the slot transform, its countdown label and its facility, because StartCoroutine
		/// by string name passes only one argument.
		/// </summary>
		class RemainCountParam
		{
			public Transform t;
			public UILabel label;
			public TeamFacility facility;
		}

		void RenderBg()
		{
			// 배경
			Find<UITexture>("Scroll/Bg").mainTexture = ResourceLoader.Instance.LoadFrom<Texture>("background", "com_bg_002");
			Find<UITexture>("Scroll/Bg1").mainTexture = ResourceLoader.Instance.LoadFrom<Texture>("background", "TeamFacilities_bg");
			Find<UITexture>("Scroll/Bg2").mainTexture = ResourceLoader.Instance.LoadFrom<Texture>("background", "TeamFacilities_bg");

			// Switches off the click highlight on the training center and on all 20 slots. The
			// loop covers 1 through 10, matching Batter_1..Batter_10 and Pitcher_1..Pitcher_10.
			Find("Scroll/Training/Enable/Effect").SetActive(false);
			for (int i = 1; i < 11; i++)
			{
				Find("Scroll/Batter_{0}/Facility/Enable/Effect", i).SetActive(false);
				Find("Scroll/Pitcher_{0}/Facility/Enable/Effect", i).SetActive(false);
			}
		}

		void RenderTitle()
		{
			// At max level, only fame and the "maximum" text are shown. Otherwise fame is shown
			// against the next requirement. For example, fame 12345 with condition 20000 gives
			// "(12,345/20,000)", where [00B0FFFF] starts an NGUI colour and [-] ends it.
			if (facilityData.maxLevel == true)
			{
				Find<UILabel>("NoneScroll/MyTitle/Fame").text = string.Format("{0:#,##0}", CommonData.team.fame);
				Find<UILabel>("NoneScroll/MyTitle/Next").text = Localization.Get("teamFacility_teamHonor_maximum");
			}
			else
			{
				Find<UILabel>("NoneScroll/MyTitle/Fame").text = string.Format("({0:#,##0}[00B0FFFF]/{1:#,##0}[-])", CommonData.team.fame, teamFacilityLobbyData.teamFameCondition);
				Find<UILabel>("NoneScroll/MyTitle/Next").text = string.Format(teamFacilityLobbyData.extendCondition + " ([FF4040FF]{0:#,##0}[-][00B0FFFF]/{1:#,##0}[-])", teamFacilityLobbyData.currentCount, teamFacilityLobbyData.conditionCount);
			}

			Find<UILabel>("NoneScroll/MyTitle/Grade").text = string.Format("{0:#,##0}", teamFacilityLobbyData.currentLevel);
			Find<UILabel>("NoneScroll/TeamLevel/Label").text = string.Format(Localization.Get("teamFacility_teamLevel_text01"), CommonData.team.level);
			NGUIUtils.Text(Find<UILabel>("NoneScroll/Emblem/TeamName"), CommonData.team.name);
			SpriteStyles.LargeTeamLogo(Find<UISprite>("NoneScroll/Emblem/Logo"), CommonData.team.preferedTeam.Value);
			// The title frame is visible only for a nonzero team level. Its texture and texts are
			// filled only when a title object exists. For example, title level 3 loads
			// spacial_title_frame_03.
			Find("NoneScroll/Title").SetActive(CommonData.team.level == 0 ? false : true);
			if (CommonData.team.title != null)
			{
				Find<UITexture>("NoneScroll/Title").mainTexture = ResourceLoader.Instance.LoadFrom<Texture>("common", string.Format("spacial_title_frame_{0:D2}", CommonData.team.title.level));
				Find<UILabel>("NoneScroll/Title/Header").text = CommonData.team.title.header;
				Find<UILabel>("NoneScroll/Title/Title").text = CommonData.team.title.title;
			}
		}

		/// <summary>
		/// Chooses one of three layouts from the training center's status. BUILDING hides the
		/// trainee count and the Enable part, shows the build parts and starts a one-second
		/// countdown. BUILD_COMPLETE shows Enable with its complete button. Any other status shows
		/// Enable with the trainee count.
		/// </summary>
		protected override void RenderTrainingCenter()
		{
			TrainingCenter trainingCenter = teamFacilityLobbyData.trainingCenter;

			Find<UILabel>("Scroll/Training/Enable/Level").text = string.Format(Localization.Get("teamFacility_fixed_stadium"), trainingCenter.trainingCenterLevel);
			Find("Scroll/Training/Training").SetActive(true);

			Find("Scroll/Training/Enable/CompleteBtn").SetActive(false);

			Find<UILabel>("Scroll/Training/Training").text = string.Format("{0}[00B0FFFF]/{1}", trainingCenter.trainingPlayerCount, trainingCenter.maxTrainingPlayer);

			if (trainingCenter.buildingStatus == BuildingStatus.BUILDING)
			{
				Find("Scroll/Training/Training").SetActive(false);
				Find("Scroll/Training/Enable").SetActive(false);
				Find("Scroll/Training/build").SetActive(true);
				Find("Scroll/Training/building").SetActive(true);
				// The timer is reset before the first label is written from buildRemainSecond.
				// Each later tick reads the BuildRemainSecond property instead.
				trainingCenter.ResetTimer();
				SetRemainSecond(Find<UILabel>("Scroll/Training/building/Text"), trainingCenter.buildRemainSecond);
				StartCoroutine("TrainingBuildCounting", trainingCenter);
			}
			else if (trainingCenter.buildingStatus == BuildingStatus.BUILD_COMPLETE)
			{
				Find("Scroll/Training/Training").SetActive(false);
				Find("Scroll/Training/Enable").SetActive(true);

				Find("Scroll/Training/Enable/CompleteBtn").SetActive(true);
				Find("Scroll/Training/build").SetActive(false);
				Find("Scroll/Training/building").SetActive(false);
			}
			else
			{
				Find("Scroll/Training/Enable").SetActive(true);
				Find("Scroll/Training/build").SetActive(false);
				Find("Scroll/Training/building").SetActive(false);
			}

			// Routes clicks on the training center, by name, to OnClickTrainingCenter.
			Find<UIButtonMessage>("Scroll/Training").functionName = "OnClickTrainingCenter";
		}

		protected override void RenderMainFacilities()
		{
			// A veteran count is shown only when that side has at least one slot. The text reads
			// "(ids/slots)", so 2 ids in 5 slots gives "(2/5)".
			Find("Scroll/Batter/Count").SetActive(teamFacilityLobbyData.veteranBatterSlot > 0);
			Find("Scroll/Pitcher/Count").SetActive(teamFacilityLobbyData.veteranPitcherSlot > 0);
			Find("Scroll/GuestRoom/Stamp").SetActive(false);

			Find<UILabel>("Scroll/Batter/Count/Count").text = string.Format("[00B0FFFF]([-]{0}[00B0FFFF]/{1})", teamFacilityLobbyData.veteranBatterIds.Length, teamFacilityLobbyData.veteranBatterSlot);
			Find<UILabel>("Scroll/Pitcher/Count/Count").text = string.Format("[00B0FFFF]([-]{0}[00B0FFFF]/{1})", teamFacilityLobbyData.veteranPitcherIds.Length, teamFacilityLobbyData.veteranPitcherSlot);
		}

		/// <summary>
		/// Splits the seconds into hours, minutes and seconds and picks one localized format. For
		/// example, 45 gives the seconds text with 45, and 3599 gives the minutes text with 59,
		/// dropping the seconds. 3725 gives the hour-minute text with 1 and 2. Zero or negative
		/// values leave the label empty.
		/// </summary>
		private void SetRemainSecond(UILabel label, long remainSecond)
		{
			string result = string.Empty;
			if (remainSecond > 0)
			{
				long remainHour = remainSecond / 3600;
				long remainMinute = ((remainSecond % 3600) / 60);
				long remainSec = (remainSecond % 3600) % 60;
				if (remainHour == 0 && remainMinute == 0)
				{
					result = string.Format(Localization.Get("teamFacility_friend_common_training_text07"), remainSec);
				}
				else if (remainHour == 0 && remainMinute != 0)
				{
					result = string.Format(Localization.Get("teamFacility_friend_common_training_text08"), remainMinute);
				}
				else
				{
					result = string.Format(Localization.Get("teamFacility_friend_common_training_text09"), remainHour, remainMinute);
				}
			}
			label.text = result;
		}

		/// <summary>
		/// Each run waits one second, rewrites the label and starts a fresh copy of itself by name
		/// while time remains. At zero it marks the center BUILD_COMPLETE locally and re-renders,
		/// which shows the complete button.
		/// </summary>
		IEnumerator TrainingBuildCounting(TrainingCenter trainingCenter)
		{
			yield return new WaitForSeconds(1);

			SetRemainSecond(Find<UILabel>("Scroll/Training/building/Text"), trainingCenter.BuildRemainSecond);

			if (trainingCenter.BuildRemainSecond > 0)
			{
				StartCoroutine("TrainingBuildCounting", trainingCenter);
			}
			else
			{
				trainingCenter.buildingStatus = BuildingStatus.BUILD_COMPLETE;
				RenderTrainingCenter();
				yield return null;
			}
		}

		/// <summary>
		/// Slot keys are the slot number plus 1000 for batters and plus 2000 for pitchers, so
		/// Batter_3 maps to 1003 and Pitcher_3 to 2003. A missing key renders the slot as empty.
		/// </summary>
		protected override void RenderFacilities()
		{
			Dictionary<TeamFacilitySlot, TeamFacility> batterTeamFacilities = teamFacilityLobbyData.batterTeamFacilities;
			Dictionary<TeamFacilitySlot, TeamFacility> pitcherTeamFacilities = teamFacilityLobbyData.pitcherTeamFacilities;

			Transform scroll = Find("Scroll").transform;

			// Stops every BuildCounting coroutine started by name on this behaviour first. The
			// re-render below then starts one for each slot that is still BUILDING.
			StopCoroutine("BuildCounting");

			for (int i = 1; i < 11; ++i)
			{
				if (batterTeamFacilities.ContainsKey((TeamFacilitySlot)(i + 1000)))
				{
					TeamFacility batterTeamFacility = batterTeamFacilities[(TeamFacilitySlot)(i + 1000)];
					RenderFacility(scroll.Find("Batter_" + i + "/Facility"), batterTeamFacility);
					facilitiesTypeList.Add(batterTeamFacility.type);
				}
				else
				{
					RenderFacility(scroll.Find("Batter_" + i + "/Facility"), null);
				}

				if (pitcherTeamFacilities.ContainsKey((TeamFacilitySlot)(i + 2000)))
				{
					TeamFacility pitcherTeamFacility = pitcherTeamFacilities[(TeamFacilitySlot)(i + 2000)];
					RenderFacility(scroll.Find("Pitcher_" + i + "/Facility"), pitcherTeamFacility);
					facilitiesTypeList.Add(pitcherTeamFacility.type);
				}
				else
				{
					RenderFacility(scroll.Find("Pitcher_" + i + "/Facility"), null);
				}
			}
		}

		private void RenderFacility(Transform t, TeamFacility facility)
		{
			// Clears the slot's parts first; each status branch then turns on only the parts it
			// needs.
			ResetFacility(t);

			t.Find("Enable/CompleteBtn").gameObject.SetActive(false);

			// The click goes to the parent object (Batter_n or Pitcher_n). Its name is what
			// OnClickFacilities and this method parse to find the side and the slot.
			t.parent.GetComponent<UIButtonMessage>().functionName = "OnClickFacilities";

			bool isBatter = ((t.parent.name[0] == 'B') ? true : false);

			// A slot with no facility shows just its number, in blue for batters and red for
			// pitchers. A click on it opens the cannot-build popup.
			if (facility == null)
			{
				t.Find("Empty").gameObject.SetActive(true);
				t.Find("Empty").GetComponent<UILabel>().color = isBatter ? new Color32(0x03, 0x71, 0xAF, 0xFF) : new Color32(0xB0, 0x44, 0x44, 0xFF);
				t.Find("Empty").GetComponent<UILabel>().effectColor = new Color32(0x00, 0x00, 0x00, 0xFF);
				// Strips the prefix to get the slot number, so "Pitcher_7" shows "7".
				t.Find("Empty").GetComponent<UILabel>().text = isBatter ? t.parent.name.Replace("Batter_", string.Empty) : t.parent.name.Replace("Pitcher_", string.Empty);
				return;
			}

			// A buildable slot also shows its number, but in white with a blue outline, together
			// with the "work" marker.
			if (facility.buildingStatus == BuildingStatus.BUILDABLE)
			{
				t.Find("work").gameObject.SetActive(true);
				t.Find("Empty").gameObject.SetActive(true);
				t.Find("Empty").GetComponent<UILabel>().color = new Color32(0xFF, 0xFF, 0xFF, 0xFF);
				t.Find("Empty").GetComponent<UILabel>().effectColor = new Color32(0x00, 0xAE, 0xFF, 0xFF);
				t.Find("Empty").GetComponent<UILabel>().text = isBatter ? t.parent.name.Replace("Batter_", string.Empty) : t.parent.name.Replace("Pitcher_", string.Empty);
			}
			else if (facility.buildingStatus == BuildingStatus.NORMAL)
			{
				t.Find("Enable").gameObject.SetActive(true);
				t.Find("Enable/Sprite").gameObject.SetActive(true);

				t.Find("Enable/Name").GetComponent<UILabel>().text = string.Format(Localization.Get(TeamFacilityTypeUtils.GetFacilitiesName(facility.type)), facility.level);
				t.Find("Enable/icon").GetComponent<UISprite>().spriteName = TeamFacilityTypeUtils.GetSpriteName(facility.type);
				t.Find("Enable/Sprite").GetComponent<UISprite>().spriteName = isBatter ? "facilitie_hitter_name" : "facilitie_pitcher_name";
			}
			else if (facility.buildingStatus == BuildingStatus.UPGRADABLE)
			{
				t.Find("Enable").gameObject.SetActive(true);
				t.Find("Enable/Sprite").gameObject.SetActive(true);

				t.Find("Enable/Name").GetComponent<UILabel>().text = string.Format(Localization.Get(TeamFacilityTypeUtils.GetFacilitiesName(facility.type)), facility.level);
				t.Find("Enable/icon").GetComponent<UISprite>().spriteName = TeamFacilityTypeUtils.GetSpriteName(facility.type);
				t.Find("Enable/Sprite").GetComponent<UISprite>().spriteName = isBatter ? "facilitie_hitter_name" : "facilitie_pitcher_name";
				t.Find("Enable/Up").gameObject.SetActive(true);
			}
			else if (facility.buildingStatus == BuildingStatus.BUILDING)
			{
				t.Find("build").gameObject.SetActive(true);
				t.Find("build/RequestHelpBtn").gameObject.SetActive(true);
				t.Find("build/Help").gameObject.SetActive(facility.buildAssistedCount > 0);
				t.Find("build/Help/Count").GetComponent<UILabel>().text = string.Format("[00B0FFFF]([-]{0}[00B0FFFF]/{1})", facility.buildAssistedCount, facility.maxbuildAssistedCount);
				// The timer is refreshed before the first label and before the countdown coroutine
				// reads BuildRemainSecond.
				facility.RefreshTimer();
				SetRemainSecond(t.Find("build/RequestHelpBtn/Text").GetComponent<UILabel>(), facility.BuildRemainSecond);
				RemainCountParam param = new RemainCountParam() { t = t, label = t.Find("build/RequestHelpBtn/Text").GetComponent<UILabel>(), facility = facility };
				StartCoroutine("BuildCounting", param);

				// Gives each slot its own push type: batter slot n maps to n and pitcher slot n
				// maps to n + 10, so Pitcher_4 maps to 14.
				int pushType = isBatter ? System.Convert.ToInt32(t.parent.name.Replace("Batter_", string.Empty)) : System.Convert.ToInt32(t.parent.name.Replace("Pitcher_", string.Empty)) + 10;
				SingletonMonoBehaviour<ToyManager>.Instance.DispatchLocalPush((ToyManager.PushType)pushType, Localization.Get("settings_push_text02_1"), facility.remainSecond, "TEAM_FACILITY");
			}
			else if (facility.buildingStatus == BuildingStatus.BUILD_COMPLETE)
			{
				t.Find("Enable").gameObject.SetActive(true);
				t.Find("Enable/Sprite").gameObject.SetActive(true);

				t.Find("Enable/Name").GetComponent<UILabel>().text = string.Format(Localization.Get(TeamFacilityTypeUtils.GetFacilitiesName(facility.type)), facility.level);
				t.Find("Enable/icon").GetComponent<UISprite>().spriteName = TeamFacilityTypeUtils.GetSpriteName(facility.type);
				t.Find("Enable/Sprite").GetComponent<UISprite>().spriteName = isBatter ? "facilitie_hitter_name" : "facilitie_pitcher_name";

				// BUILD_COMPLETE uses the normal layout plus a button the player presses to finish
				// construction.
				t.Find("Enable/CompleteBtn").gameObject.SetActive(true);
				t.Find("Enable/CompleteBtn/Text").GetComponent<UILabel>().text = Localization.Get("teamFacility_constructionComplete");
			}
		}

		/// <summary>
		/// One chain of these runs for each building slot. Each run waits a second, updates that
		/// slot's label and restarts itself while time remains. At zero it marks the facility
		/// BUILD_COMPLETE and re-renders the slot. If no slot on either side is still BUILDING, it
		/// stops every BuildCounting coroutine by name.
		/// </summary>
		IEnumerator BuildCounting(RemainCountParam param)
		{
			yield return new WaitForSeconds(1);

			SetRemainSecond(param.label, param.facility.BuildRemainSecond);

			if (param.facility.BuildRemainSecond > 0)
			{
				StartCoroutine("BuildCounting", param);
			}
			else
			{
				param.facility.buildingStatus = BuildingStatus.BUILD_COMPLETE;
				RenderFacility(param.t, param.facility);

				// Counts the slots still building, so that other slots' countdowns keep running
				// while any remain.
				int count = 0;

				foreach (TeamFacility facility in teamFacilityLobbyData.batterTeamFacilities.Values)
				{
					if (facility.buildingStatus == BuildingStatus.BUILDING)
					{
						count++;
					}
				}

				foreach (TeamFacility facility in teamFacilityLobbyData.pitcherTeamFacilities.Values)
				{
					if (facility.buildingStatus == BuildingStatus.BUILDING)
					{
						count++;
					}
				}

				if (count <= 0)
				{
					StopCoroutine("BuildCounting");
				}
			}
		}

		#endregion

		#region click

		/// <summary>
		/// Updates the training center locally after an upgrade starts. It sets the status to
		/// BUILDING and converts minutes to seconds, so 30 minutes becomes 1800. The re-render then
		/// starts the countdown.
		/// </summary>
		void RefreshTrainingCenter(TrainingCenterUpgradeCostProperty property)
		{
			teamFacilityLobbyData.trainingCenter.buildingStatus = BuildingStatus.BUILDING;
			teamFacilityLobbyData.trainingCenter.buildRemainSecond = property.buildTimeMin * 60;
			RenderTrainingCenter();
		}

		#endregion

		#region Event Handler

		public void OnClickTrainingCenter(GameObject sender)
		{
			// BUILDING opens the status popup, and BUILD_COMPLETE starts the completion coroutine.
			// Any other status fetches the upgrade cost first.
			if (teamFacilityLobbyData.trainingCenter.buildingStatus == BuildingStatus.BUILDING)
			{
				UIManager.Instance.Popup<TFTrainingCenterPopup>().Open(teamFacilityLobbyData.trainingCenter);
			}
			else if (teamFacilityLobbyData.trainingCenter.buildingStatus == BuildingStatus.BUILD_COMPLETE)
			{
				StartCoroutine("TrainingCenterBuildComplete");
			}
			else
			{
				StartCoroutine("GetTrainingCenterCostProperty");
			}
		}

		public void OnClickVeteranFacilities(GameObject sender)
		{
			// The side comes from the first letter of the sender's name: 'B' means batter and
			// anything else means pitcher.
			bool isBatter = ((sender.name[0] == 'B') ? true : false);

			if (isBatter == true)
			{
				var p = UIManager.Instance.Popup<TFVeteranPopup>().Open(TFVeteranPopupType.Batter, teamFacilityLobbyData.veteranBatterIds, teamFacilityLobbyData.veteranBatterSlot);
				// The closure keeps p, so ResultParam is read only when the popup closes. The
				// result then replaces that side's veteran id list.
				p.OnClose = (s) =>
				{
					RefreshVeteranFacilities(p.ResultParam, isBatter);
				};
			}
			else
			{
				var p = UIManager.Instance.Popup<TFVeteranPopup>().Open(TFVeteranPopupType.Pitcher, teamFacilityLobbyData.veteranPitcherIds, teamFacilityLobbyData.veteranPitcherSlot);
				p.OnClose = (s) =>
				{
					RefreshVeteranFacilities(p.ResultParam, isBatter);
				};
			}
		}

		private void RefreshVeteranFacilities(long[] veteranList, bool isBatter)
		{
			// A null result becomes an empty array, so the label shows a count of 0, for example
			// "(0/5)".
			if (veteranList == null)
			{
				veteranList = new long[] { };
			}
			if (isBatter == true)
			{
				teamFacilityLobbyData.veteranBatterIds = veteranList;
				Find<UILabel>("Scroll/Batter/Count/Count").text = string.Format("[00B0FFFF]([-]{0}[00B0FFFF]/{1})", teamFacilityLobbyData.veteranBatterIds.Length, teamFacilityLobbyData.veteranBatterSlot);
			}
			else
			{
				teamFacilityLobbyData.veteranPitcherIds = veteranList;
				Find<UILabel>("Scroll/Pitcher/Count/Count").text = string.Format("[00B0FFFF]([-]{0}[00B0FFFF]/{1})", teamFacilityLobbyData.veteranPitcherIds.Length, teamFacilityLobbyData.veteranPitcherSlot);
			}
		}


		public void OnClickFacilities(GameObject sender)
		{
			bool isBatter = ((sender.name[0] == 'B') ? true : false);
			// The number after '_' plus the side offset gives the key, so "Batter_3" becomes 1003.
			// A name without an '_' and a number makes the split or the parse throw.
			TeamFacilitySlot slot = isBatter ? (TeamFacilitySlot)(int.Parse(sender.name.Split('_')[1]) + 1000) : (TeamFacilitySlot)(int.Parse(sender.name.Split('_')[1]) + 2000);
			TeamFacility facility = isBatter ? (teamFacilityLobbyData.batterTeamFacilities.ContainsKey(slot) ? teamFacilityLobbyData.batterTeamFacilities[slot] : null) : (teamFacilityLobbyData.pitcherTeamFacilities.ContainsKey(slot) ? teamFacilityLobbyData.pitcherTeamFacilities[slot] : null);

			if (facility == null)
			{
				UIManager.Instance.Popup<TFImpossibleConstructPopup>().Open(slot, isBatter);
				return;
			}

			if (facility.buildingStatus == BuildingStatus.BUILDABLE)
			{
				// During the tutorial, the popup's OK runs SetTurorial, which fakes the build
				// locally.
				if (CommonData.user.tutorialTriggers != null && CommonData.user.tutorialTriggers.Contains(TutorialTrigger.BUILD_TEAM_FACILITY))
				{
					PopupState p = UIManager.Instance.Popup<TFPossibleConstructPopup>().Open(slot, facility);
					p.OnOK = (s) =>
					{
						SetTurorial();
					};
				}
				else
				{
					UIManager.Instance.Popup<TFPossibleConstructPopup>().Open(slot, facility);
				}
			}
			else if (facility.buildingStatus == BuildingStatus.NORMAL)
			{
				TFUpgradeInfoPopup.Open(slot, facility);
			}
			else if (facility.buildingStatus == BuildingStatus.UPGRADABLE)
			{
				TFUpgradeInfoPopup.Open(slot, facility);
			}
			else if (facility.buildingStatus == BuildingStatus.BUILDING)
			{
				// A slot still under construction loads its assisting-friend list.
				StartCoroutine(GetAssistedFriendList(slot, facility, isBatter));
			}
			else if (facility.buildingStatus == BuildingStatus.BUILD_COMPLETE)
			{
				// Turns on the highlight that RenderBg switched off.
				UIUtils.Find(sender, "Facility/Enable/Effect").SetActive(true);

				if (CommonData.user.tutorialTriggers != null)
				{
					// In the tutorial the build is completed locally with no server call. Batter_1
					// is re-rendered by path because SetTurorial only ever builds on BATTER1.
					if (CommonData.user.tutorialTriggers.Contains(TutorialTrigger.BUILD_TEAM_FACILITY))
					{
						facility.buildingStatus = BuildingStatus.NORMAL;
						RenderFacility(Find<Transform>("Scroll/Batter_1/Facility"), facility);
					}
					else
					{
						// Passes the slot and the sender's Facility child, so the completion step
						// can update that slot.
						StartCoroutine(BuildCompleteFacility(slot, sender.transform.Find("Facility")));
					}
				}
				else
				{
					StartCoroutine(BuildCompleteFacility(slot, sender.transform.Find("Facility")));
				}
			}
		}

		/// <summary>
		/// Returns the same object this view renders, not a copy, so a caller's changes show up in
		/// later renders and click handling.
		/// </summary>
		public TeamFacilityLobby GetTeamFacilityLobby()
		{
			return teamFacilityLobbyData;
		}

		public void OnClickGuideBtn()
		{
			UIManager.Instance.Popup<GuidePopup>().Open(@"TeamFacilities");
		}

		#endregion
	}
}
