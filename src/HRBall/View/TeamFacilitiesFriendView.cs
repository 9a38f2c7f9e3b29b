/*
 * Shows a friend's team facilities screen and lets the user act on it. A "GetTeamFacilityLobbyV2"
 * request fetches the friend's lobby data, which is then drawn as a background, a title with a
 * summed team level, a training center, a guest room icon and ten batter and ten pitcher slots.
 * The static ShowFriendView path stores the response in a static field and calls Show(long), which
 * reuses it. The instance path (Show(long) with nothing stored, or Refresh) fetches the data
 * itself and calls Show(data, id). Every Render method reads teamFacilityFriendLobbyData, so
 * Show(data, id) must run first. Once-a-second coroutines count down training and building times,
 * and taps start training, open results, request build help or send a guest-book stamp.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Valvador;
using Valvador.UI;
using Valvador.Http;
using Valvador.NGUI;
using Valvador.Data;
using Valvador.Resource;
using HRBall.DataModel;
using HRBall.Common;
using HRBall.Popup;

namespace HRBall.View
{
	/// <summary>
	/// A friend-facing variant of TeamFacilitiesView that overrides its render hooks and routes
	/// slot and training-center taps to friend-specific handlers.
	/// </summary>
	public class TeamFacilitiesFriendView : TeamFacilitiesView
	{
		/// <summary>
		/// Id of the friend whose facilities are shown. Both Show overloads set it, and Refresh,
		/// the stamp request, the training popups and the team info popup all read it.
		/// </summary>
		private long friendUserId = 0;
		/// <summary>
		/// Shared across instances. LoadFacilities sets it before calling Show(long), and while it
		/// is non-null, Show(long) renders from it instead of sending a new request.
		/// </summary>
		private static TeamFacilityFriendLobby facilityFriendData;
		/// <summary>
		/// Lobby data for the current render. Every Render method and click handler reads it, and
		/// local actions (stamp, training start, build completion) change it in place without
		/// reloading.
		/// </summary>
		private TeamFacilityFriendLobby teamFacilityFriendLobbyData;
		/// <summary>
		/// Each RenderFacilities pass appends the type of every occupied batter and pitcher slot.
		/// </summary>
		private List<TeamFacilityType> facilitiesTypeList = new List<TeamFacilityType> ();

		public TeamFacilitiesFriendView ()
		{
		}

		/// <summary>
		/// LoadFacilities is static and has no instance to run a coroutine on, so it is started on
		/// UIManager.Instance.
		/// </summary>
		public static void ShowFriendView (long friendUserId)
		{
			UIManager.Instance.StartCoroutine (LoadFacilities (friendUserId));
		}

		public void Show (long friendUserId)
		{
			this.friendUserId = friendUserId;
			//サウンド
			SoundManager.Instance.PlayBgm (BgmKey);
			// With data already stored by LoadFacilities, the screen renders at once. Otherwise
			// the layer is shown first so the loading state is visible while LoadFacilitiesLobby
			// fetches.
			if (facilityFriendData != null) {
				Show (facilityFriendData, friendUserId);
			} else {
				ShowLayer ();
				StartCoroutine (LoadFacilitiesLobby (friendUserId));
			}
		}

		public void Show (TeamFacilityFriendLobby teamFacilityFriendLobbyData, long friendUserId)
		{
			this.teamFacilityFriendLobbyData = teamFacilityFriendLobbyData;
			this.friendUserId = friendUserId;
			ShowLayer ();

			// This is a server-side flag. The popup is informational only, and rendering below
			// goes on either way.
			if (teamFacilityFriendLobbyData.invalideBuildAssistRequested) {
				//支援依頼済みエラー
				UIManager.Instance.Popup<MessagePopup> ().Open (string.Format (Localization.Get ("info_popup_teamFacility_help_error02")), false);
			}
			// The background, title, training center, guest room and facility slots are drawn in
			// this order from the data just stored.
			RenderBg ();
			RenderTitle ();
			RenderTrainingCenter ();
			RenderMainFacilities ();
			RenderFacilities ();
		}

		protected override void OnFirstShow ()
		{
			// OnClickStamp is started by name, and its own Loading check ignores taps while a
			// stamp request is pending.
			EventDelegate.Add (Find<UIButton> ("Scroll/GuestRoom").onClick, delegate {
				StartCoroutine ("OnClickStamp");
			});
			EventDelegate.Add (Find<UIButton> ("NoneScroll/TeamLevel/Btn").onClick, OnClickTeamInfo);
		}

		protected override void OnShow ()
		{
			// The scroll area is moved back to its origin on every show, so a reopened screen
			// starts at the top.
			Find<Transform> ("Scroll").localPosition = Vector3.zero;
			Find<UIScrollView> ("Scroll").ResetPosition ();
		}

		protected override void Refresh ()
		{
			// Only coroutines started by string name can be stopped by name, so this clears every
			// BuildCounting started in RenderFacility. The reload then re-renders and starts fresh
			// counters.
			StopCoroutine ("BuildCounting");
			StartCoroutine (LoadFacilitiesLobby (this.friendUserId));
		}

		/// <summary>
		/// Static loader. On success it stores the response in facilityFriendData and shows the
		/// view through UIManager. On an HTTP failure it opens an error popup whose close sends the
		/// user home. The finally clears Loading on whatever view is current, on success and on
		/// failure alike.
		/// </summary>
		static IEnumerator LoadFacilities (long friendUserId)
		{
			HttpRequest req = null;
			var teamFacilityLobbyStart = HttpApi.Call ("GetTeamFacilityLobbyV2", "friendUserId", friendUserId);
			try {
				using (req = teamFacilityLobbyStart) {
					yield return req.Send ();
					try {
						// A failed request is turned into HttpRequestException by the throw
						// expression, so one catch covers both bad status and parse errors.
						// Exceptions of any other type are rethrown.
						var teamFacilityLobbyComplete = req.IsSuccess ? req : throw new System.Net.Http.HttpRequestException (req.Url);
						facilityFriendData = teamFacilityLobbyComplete.ResponseJson<TeamFacilityFriendLobby> ();
						UIManager.Instance.View<TeamFacilitiesFriendView> ().Show (friendUserId);
					} catch (Exception e) {
						if (e is System.Net.Http.HttpRequestException) {
							HRBallUIManager.OpenHttpErrorMessage (req).OnClose = delegate(PopupState ok) {
							
									HRBallUIManager.Instance.GoToHome ();
								};
							yield break;
						}
						throw;
					}
				}
			} finally {
				//ローディングを消します
				UIManager.Instance.CurrentView.Loading = false;
			}
		}

		/// <summary>
		/// Instance loader used by Show(long) and Refresh. It renders directly through Show(data,
		/// id) and does not touch the static facilityFriendData.
		/// </summary>
		IEnumerator LoadFacilitiesLobby (long friendUserId)
		{
			//ローディングを出します

			this.Loading = true;
			HttpRequest req = null;
			try {
				var teamFacilityLobbyStart = HttpApi.Call ("GetTeamFacilityLobbyV2", "friendUserId", friendUserId);
				//ローディングを出してレスポンスきたら画面の再描画
				using (req = teamFacilityLobbyStart) {
					yield return req.Send ();
					try {
						// This uses the same failure handling as LoadFacilities: an HTTP error
						// shows a popup that returns home on close, and other exceptions are
						// rethrown.
						var teamFacilityLobbyComplete = req.IsSuccess ? req : throw new System.Net.Http.HttpRequestException (req.Url);
						Show (teamFacilityLobbyComplete.ResponseJson<TeamFacilityFriendLobby> (), friendUserId);
					} catch (Exception e) {
						if (e is System.Net.Http.HttpRequestException) {
							HRBallUIManager.OpenHttpErrorMessage (req).OnClose = delegate(PopupState ok) {
							
									HRBallUIManager.Instance.GoToHome ();
								};
							yield break;
						}
						throw;
					}
				}
			} finally {
				//ローディングを消します
				this.Loading = false;
			}
		}

		private void RenderBg ()
		{
			// One common background texture and two facilities textures fill the three scroll
			// backgrounds.
			Find<UITexture> ("Scroll/Bg").mainTexture = ResourceLoader.Instance.LoadFrom<Texture> ("background", "com_bg_002");
			Find<UITexture> ("Scroll/Bg1").mainTexture = ResourceLoader.Instance.LoadFrom<Texture> ("background", "TeamFacilities_bg");
			Find<UITexture> ("Scroll/Bg2").mainTexture = ResourceLoader.Instance.LoadFrom<Texture> ("background", "TeamFacilities_bg");
		}

		private void RenderTitle ()
		{
			// The team level is the sum of every batter and pitcher facility level plus the
			// training center level. For example, batter levels 3 and 2, a pitcher level 4 and
			// training center level 5 give 14.
			int level = 0;
			foreach (var facility in teamFacilityFriendLobbyData.batterTeamFacilities.Values) {
				level += facility.level;
			}
			foreach (var facility in teamFacilityFriendLobbyData.pitcherTeamFacilities.Values) {
				level += facility.level;
			}
			level += teamFacilityFriendLobbyData.trainingCenter.trainingCenterLevel;
			Find<UILabel> ("NoneScroll/TeamLevel/Label").text = string.Format (Localization.Get ("teamFacility_teamLevel_text01"), level);
			Find<UILabel> ("NoneScroll/Emblem/TeamName").Text (teamFacilityFriendLobbyData.friendTeamName);
			SpriteStyles.LargeTeamLogo (Find<UISprite> ("NoneScroll/Emblem/Logo"), teamFacilityFriendLobbyData.friendPreferedTeam);
			
			//イベントフレームと報酬履歴のフレーム
			Find ("NoneScroll/Title").SetActive (teamFacilityFriendLobbyData.title != null && teamFacilityFriendLobbyData.title.level != 0);
			// The frame stays hidden when title.level is 0, but its texture and labels are still
			// filled whenever title is non-null. The D2 format pads the level, so level 3 loads
			// "spacial_title_frame_03".
			if (teamFacilityFriendLobbyData.title != null) {
				//イベントフレーム
				Find<UITexture> ("NoneScroll/Title").mainTexture = ResourceLoader.Instance.LoadFrom<Texture> ("common", string.Format ("spacial_title_frame_{0:D2}", teamFacilityFriendLobbyData.title.level));
				Find<UILabel> ("NoneScroll/Title/Header").text = teamFacilityFriendLobbyData.title.header;
				Find<UILabel> ("NoneScroll/Title/Title").text = teamFacilityFriendLobbyData.title.title;
			}
		}

		protected override void RenderTrainingCenter ()
		{
			// Every training widget is first reset to a baseline (level shown, slot, sprite,
			// button and build markers hidden, label empty, slot data cleared). Only the widgets
			// for the current state are turned on afterwards.
			TrainingCenter trainingCenter = teamFacilityFriendLobbyData.trainingCenter;
			Find<UILabel> ("Scroll/Training/Enable/Level").text = string.Format (Localization.Get ("teamFacility_fixed_stadium"), trainingCenter.trainingCenterLevel);
			Find ("Scroll/Training/Training").SetActive (true);
			Find ("Scroll/Training/Enable").SetActive (true);
			Find ("Scroll/Training/Enable/Slot").SetActive (false);
			Find ("Scroll/Training/Enable/Sprite").SetActive (false);
			Find ("Scroll/Training/Enable/CompleteBtn").SetActive (false);
			Find ("Scroll/Training/build").SetActive (false);
			Find ("Scroll/Training/building").SetActive (false);
			Find<UILabel> ("Scroll/Training/Training").text = string.Empty;
			Find<DataHolder> ("Scroll/Training/Enable/Slot").Data = null;
			//訓練が入ってない
			if (teamFacilityFriendLobbyData.playerId == 0) {
				if (teamFacilityFriendLobbyData.trainingPossible) {
					Find ("Scroll/Training/Enable/CompleteBtn").SetActive (true);
					Find ("Scroll/Training/Training").SetActive (false);
					// The NGUI color tag tints the button text. The finished state below uses a
					// red tag instead.
					Find<UILabel> ("Scroll/Training/Enable/CompleteBtn/Text").text = string.Format ("[00FFFFFF]{0}", Localization.Get ("teamFacility_friend_common_training_text02"));//"訓練する"
				} else {
					Find ("Scroll/Training/Enable/Sprite").SetActive (true);
					Find ("Scroll/Training/Training").SetActive (false);
					Find<UILabel> ("Scroll/Training/Enable/Sprite/Label").text = Localization.Get ("teamFacility_friend_common_training_text06");
				}
				//訓練が入っている
			} else {
				if (teamFacilityFriendLobbyData.trainingRemainSecond <= 0) {
					Find ("Scroll/Training/Training").SetActive (false);
					Find ("Scroll/Training/Enable/CompleteBtn").SetActive (true);
					Find<EffectManager> ("Scroll/Training/Enable/Slot/Effect").Set (false);
					Find<UILabel> ("Scroll/Training/Enable/CompleteBtn/Text").text = string.Format ("[FF4040FF]{0}", Localization.Get ("teamFacility_friend_common_training_text03"));//訓練終了
				} else {
					Find ("Scroll/Training/Enable/Slot").SetActive (true);
					Find<EffectManager> ("Scroll/Training/Enable/Slot/Effect").Set (true);
					Find<DataHolder> ("Scroll/Training/Enable/Slot").Data = CommonData.FindPlayer (teamFacilityFriendLobbyData.playerId);
					// RefreshTimer runs before TrainingCounting starts reading the
					// TrainingRemainSecond property. That property is distinct from the
					// trainingRemainSecond field tested just above.
					teamFacilityFriendLobbyData.RefreshTimer ();
					StartCoroutine (TrainingCounting (Find<UILabel> ("Scroll/Training/Training")));
				}
			}
			// UIButtonMessage invokes this method by name when the training center is clicked.
			Find<UIButtonMessage> ("Scroll/Training").functionName = "OnClickFriendTrainingCenter";
		}

		/// <summary>
		/// The seconds are split into hours, minutes and seconds, and one of three localized
		/// formats is chosen. 3725 gives 1 h 2 m, so text12 gets (1, 2). 125 gives text11 with 2,
		/// and the seconds are not shown. 45 gives text10 with 45. Zero or a negative value leaves
		/// the label empty.
		/// </summary>
		void SetRemainSecond (UILabel label, long remainSecond)
		{
			string remainingTimeText = string.Empty;
			if (remainSecond > 0) {
				long hour = remainSecond / 3600;
				long min = (remainSecond % 3600) / 60;
				// The extra modulo by 3600 has no effect, since this equals remainSecond % 60.
				long sec = remainSecond % 3600 % 60;
				if (hour == 0 && min == 0) {
					remainingTimeText = string.Format (Localization.Get ("teamFacility_friend_common_training_text10"), sec);
				} else if (hour == 0 && min != 0) {
					remainingTimeText = string.Format (Localization.Get ("teamFacility_friend_common_training_text11"), min);
				} else {
					remainingTimeText = string.Format (Localization.Get ("teamFacility_friend_common_training_text12"), hour, min);
				}
			}
			label.text = remainingTimeText;
		}

		/// <summary>
		/// Each pass draws the time, waits one second and then starts a new instance of itself
		/// rather than looping. When time runs out, it zeroes the field and re-renders, which takes
		/// the finished-button branch.
		/// </summary>
		IEnumerator TrainingCounting (UILabel label)
		{
			SetRemainSecond (label, teamFacilityFriendLobbyData.TrainingRemainSecond);
			yield return new WaitForSeconds (1f);
			if (teamFacilityFriendLobbyData.TrainingRemainSecond > 0) {
				StartCoroutine (TrainingCounting (label));
			} else {
				teamFacilityFriendLobbyData.trainingRemainSecond = 0;
				RenderTrainingCenter ();
				StopCoroutine (TrainingCounting (label));//続かないとき止める
			}
		}

		protected override void RenderMainFacilities ()
		{
			// The guest room icon shows "on" once the user has stamped this friend's guest book,
			// and "off" otherwise.
			Find<UISprite> ("Scroll/GuestRoom/icon").spriteName = (!teamFacilityFriendLobbyData.friendStamped) ? "facilities_icon_guestroom_off" : "facilities_icon_guestroom_on";
		}

		protected override void RenderFacilities ()
		{
			Dictionary<TeamFacilitySlot, TeamFacility> batterTeamFacilities = teamFacilityFriendLobbyData.batterTeamFacilities;
			Dictionary<TeamFacilitySlot, TeamFacility> pitcherTeamFacilities = teamFacilityFriendLobbyData.pitcherTeamFacilities;
			Transform t = Find ("Scroll").transform;
			// Slots 1 to 10 are drawn for each side. The batter key is i+1000 and the pitcher key
			// is i+2000, so i=3 draws key 1003 into "Batter_3/Facility" and key 2003 into
			// "Pitcher_3/Facility". A missing key draws an empty slot.
			for (var i = 1; i < 10 + 1; i++) {
				if (batterTeamFacilities.ContainsKey ((TeamFacilitySlot)(i + 1000))) {
					TeamFacility facility = batterTeamFacilities [(TeamFacilitySlot)(i + 1000)];
					RenderFacility (t.Find ("Batter_" + i + "/Facility"), facility);
					facilitiesTypeList.Add (facility.type);
				} else {
					RenderFacility (t.Find ("Batter_" + i + "/Facility"), null);
				}
				
				if (pitcherTeamFacilities.ContainsKey ((TeamFacilitySlot)(i + 2000))) {
					TeamFacility facility = pitcherTeamFacilities [(TeamFacilitySlot)(i + 2000)];
					RenderFacility (t.Find ("Pitcher_" + i + "/Facility"), facility);
					facilitiesTypeList.Add (facility.type);
				} else {
					RenderFacility (t.Find ("Pitcher_" + i + "/Facility"), null);
				}
			}
		}

		/// <summary>
		/// ResetFacility runs first so that each status branch only turns on its own widgets. The
		/// side comes from the first letter of the parent's name: 'B' means batter, anything else
		/// means pitcher.
		/// </summary>
		void RenderFacility (Transform t, TeamFacility facility)
		{
			ResetFacility (t);
			t.Find ("CompleteBtn").gameObject.SetActive (false);
			t.Find ("build/Help").gameObject.SetActive (false);
			t.parent.GetComponent<UIButtonMessage> ().functionName = "OnClickFriendFacilities";
			bool hitter = (t.parent.name [0] == 'B') ? true : false;
			if (facility == null) {
				t.Find ("Empty").gameObject.SetActive (true);
				// An empty slot shows its number in red for pitchers or blue for batters. The
				// number is taken from the parent name, so "Pitcher_7" shows "7".
				t.Find ("Empty").GetComponent<UILabel> ().color = (!hitter) ? new Color32 (176, 68, 68, 255) : new Color32 (3, 113, 175, 255);
				t.Find ("Empty").GetComponent<UILabel> ().effectColor = new Color32 (0, 0, 0, 255);
				t.Find ("Empty").GetComponent<UILabel> ().text = (!hitter) ? t.parent.name.Replace ("Pitcher_", string.Empty) : t.parent.name.Replace ("Batter_", string.Empty);
				return;
			}
			// A buildable slot shows the work marker and its number in white with a blue outline.
			if (facility.buildingStatus == BuildingStatus.BUILDABLE) {
				t.Find ("work").gameObject.SetActive (true);
				t.Find ("Empty").gameObject.SetActive (true);

				t.Find ("Empty").GetComponent<UILabel> ().color = new Color32 (255, 255, 255, 255);
				t.Find ("Empty").GetComponent<UILabel> ().effectColor = new Color32 (0, 174, 255, 255);
				t.Find ("Empty").GetComponent<UILabel> ().text = (!hitter) ? t.parent.name.Replace ("Pitcher_", string.Empty) : t.parent.name.Replace ("Batter_", string.Empty);
			} else if (facility.buildingStatus == HRBall.DataModel.BuildingStatus.NORMAL) {
				// NORMAL, UPGRADABLE and BUILD_COMPLETE all draw the facility name (with level),
				// icon and side sprite. Only UPGRADABLE adds the Up marker.
				t.Find ("Enable").gameObject.SetActive (true);
				t.Find ("Enable/Sprite").gameObject.SetActive (true);
				t.Find ("Enable/Name").GetComponent<UILabel> ().text = string.Format (Localization.Get (TeamFacilityTypeUtils.GetFacilitiesName (facility.type)), facility.level);
				t.Find ("Enable/icon").GetComponent<UISprite> ().spriteName = TeamFacilityTypeUtils.GetSpriteName (facility.type);
				t.Find ("Enable/Sprite").GetComponent<UISprite> ().spriteName = (!hitter) ? "facilitie_pitcher_name" : "facilitie_hitter_name";
			} else if (facility.buildingStatus == HRBall.DataModel.BuildingStatus.UPGRADABLE) {
				t.Find ("Enable").gameObject.SetActive (true);
				t.Find ("Enable/Sprite").gameObject.SetActive (true);
				t.Find ("Enable/Name").GetComponent<UILabel> ().text = string.Format (Localization.Get (TeamFacilityTypeUtils.GetFacilitiesName (facility.type)), facility.level);
				t.Find ("Enable/icon").GetComponent<UISprite> ().spriteName = TeamFacilityTypeUtils.GetSpriteName (facility.type);
				t.Find ("Enable/Sprite").GetComponent<UISprite> ().spriteName = (!hitter) ? "facilitie_pitcher_name" : "facilitie_hitter_name";
				t.Find ("Enable/Up").gameObject.SetActive (true);
			} else if (facility.buildingStatus == HRBall.DataModel.BuildingStatus.BUILDING) {
				// A slot under construction shows its countdown on the help-request button text
				// and starts a BuildCounting coroutine for this slot.
				t.Find ("build").gameObject.SetActive (true);
				t.Find ("build/RequestHelpBtn").gameObject.SetActive (true);
				facility.RefreshTimer ();
				SetRemainSecond (t.Find ("build/RequestHelpBtn/Text").GetComponent<UILabel> (), facility.BuildRemainSecond);
				RemainCountParam param = new RemainCountParam ();
				param.t = t;
				param.label = t.Find ("build/RequestHelpBtn/Text").GetComponent<UILabel> ();
				param.facility = facility;
				
				//支援依頼中
				if (facility.assistRequested) {
					t.Find ("CompleteBtn").gameObject.SetActive (true);
					t.Find ("CompleteBtn/Text").GetComponent<UILabel> ().text = Localization.Get ("teamFacility_friend_common_help_text01");
				}
				// CompleteBtn was switched off at the top of this method, so it is active only
				// when help is requested. The Help counter is shown exactly when CompleteBtn is
				// not.
				t.Find ("build/Help").gameObject.SetActive (!t.Find ("CompleteBtn").gameObject.activeSelf);
				// The assist count is shown between tinted parentheses. For example, 2 assists of
				// a maximum of 5 reads "(2/5)".
				t.Find ("build/Help/Count").GetComponent<UILabel> ().text = string.Format ("[00B0FFFF]([-]{0}[00B0FFFF]/{1})", facility.buildAssistedCount, facility.maxbuildAssistedCount);
				// This is started by name, one per building slot, so that Refresh and
				// BuildCounting can stop all of them with a single StopCoroutine("BuildCounting").
				StartCoroutine ("BuildCounting", param);
			} else if (facility.buildingStatus == HRBall.DataModel.BuildingStatus.BUILD_COMPLETE) {
				t.Find ("Enable").gameObject.SetActive (true);
				t.Find ("Enable/Sprite").gameObject.SetActive (true);
				t.Find ("Enable/Name").GetComponent<UILabel> ().text = string.Format (Localization.Get (TeamFacilityTypeUtils.GetFacilitiesName (facility.type)), facility.level);
				t.Find ("Enable/icon").GetComponent<UISprite> ().spriteName = TeamFacilityTypeUtils.GetSpriteName (facility.type);
				t.Find ("Enable/Sprite").GetComponent<UISprite> ().spriteName = (!hitter) ? "facilitie_pitcher_name" : "facilitie_hitter_name";
			}
		}

		IEnumerator BuildCounting (RemainCountParam param)
		{
			//終わったときに止まって見えないように着火が別
			yield return new WaitForSeconds (1f);
			// RenderFacility has already drawn the first value, so this coroutine waits first and
			// then updates.
			SetRemainSecond (param.label, param.facility.BuildRemainSecond);
			if (param.facility.BuildRemainSecond > 0) {
				StartCoroutine ("BuildCounting", param);
			} else {
				// Completion is applied only locally: the slot is marked BUILD_COMPLETE and
				// redrawn without a server call.
				param.facility.buildingStatus = BuildingStatus.BUILD_COMPLETE;
				RenderFacility (param.t, param.facility);//再描画
				// Slots still building are counted on both sides. If none remain, every by-name
				// BuildCounting coroutine is stopped.
				int count = 0;
				foreach (TeamFacility f in teamFacilityFriendLobbyData.batterTeamFacilities.Values) {
					if (f.buildingStatus == BuildingStatus.BUILDING) {
						count++;
					}
				}
				foreach (TeamFacility f in teamFacilityFriendLobbyData.pitcherTeamFacilities.Values) {
					if (f.buildingStatus == BuildingStatus.BUILDING) {
						count++;
					}
				}
				if (count <= 0) {
					StopCoroutine ("BuildCounting");
				}
			}
		}

		/// <summary>
		/// Sends an assist request for the given slot. Success triggers Refresh, and an HTTP
		/// failure shows an error popup that refreshes on close. Other exceptions are logged and
		/// rethrown, and Loading is cleared in every case.
		/// </summary>
		IEnumerator HelpBuild (Transform t, TeamFacility facility, TeamFacilitySlot slot)
		{
			//支援依頼
			this.Loading = true;
			HttpRequest req = null;
			try {
				// The request carries the lobby's playerId together with the slot key (1001–1010
				// or 2001–2010).
				var teamRequestAssist = HttpApi.Call ("FriendTeamFacilityRequestAssist", "playerId", teamFacilityFriendLobbyData.playerId, "slot", slot);
				using (req = teamRequestAssist) {
					yield return req.Send ();
					try {
						if (!req.IsSuccess) throw new System.Net.Http.HttpRequestException (req.Url);
						Refresh ();
					} catch (Exception e) {
						if (e is System.Net.Http.HttpRequestException) {
								PopupState popupState = HRBallUIManager.OpenHttpErrorMessage (req);
								popupState.OnClose = delegate(PopupState p) {
									Refresh ();
								};

						} else {
							Debug.Log (e);
							throw;
						}
					}
				}
			} finally {
				//ローディングを消します
				this.Loading = false;
			}
		}

		/// <summary>
		/// Fetches one of the friend's players and opens a read-only big card. Unlike the other
		/// request coroutines, it shows an error only for HTTP failures, does not refresh, and does
		/// not rethrow other exceptions.
		/// </summary>
		IEnumerator GetPlayerDetailInfo (long userId, long playerId)
		{
			//ローディング
			this.Loading = true;
			HttpRequest req = null;
			try {
				
				var startReq = HttpApi.FriendPlayerDetail (userId, playerId);
				using (req = startReq) {
					yield return req.Send ();
					try {
						PlayerDetailData playerDetailData = req.IsSuccess ? req.ResponseJson<PlayerDetailData> () : throw new System.Net.Http.HttpRequestException (req.Url);
						Popup<HRBall.Popup.PlayerBigCardPopup> ().OpenReadOnly (playerDetailData.player);
					} catch (Exception e) {
						//失敗しても再描画しないでくださいー
						if (e is System.Net.Http.HttpRequestException) {
							HRBallUIManager.OpenHttpErrorMessage (req);
						}
					}
				}
			} finally {
				//ローディングを消します
				this.Loading = false;
			}
		}

		/// <summary>
		/// This returns early while the stamp request is pending (Loading), which prevents repeated
		/// stamps on quick taps.
		/// </summary>
		IEnumerator OnClickStamp ()
		{
			if (this.Loading) {
				yield break;
			}
			this.Loading = true;
			HttpRequest req = null;
			try {
				// A GET is built directly with the stored token. The path is "player/{own
				// playerId}/get_all_friend_guest_books/{friendUserId}".
				var stampReq = new HttpRequest (PlayerPrefsExt.token.Value, "player/" + PlayerPrefsExt.playerId.Value + "/get_all_friend_guest_books/" + friendUserId, HttpRequest.RequestType.GET);
				using (req = stampReq) {
					yield return req.Send ();
					try {
						// The list is read from the "guestBooks" entry of the response.
						List<GuestBook> result = req.IsSuccess ? req.DictPrm<List<GuestBook>> ("guestBooks") : throw new System.Net.Http.HttpRequestException (req.Url);
						// The stamp is marked locally only after the guest room closes with a stamp sent.
						this.Popup<TFGuestRoomPopup> ().Open (TFGuestRoomPopup.TFGuestRoomPopupType.FriendStamp, result, friendUserId).OnOK = delegate(PopupState p) {
							StampComplete ();
						};
					} catch (Exception e) {
						if (e is System.Net.Http.HttpRequestException) {
							// On an HTTP error, closing the popup reloads the whole lobby.
							HRBallUIManager.OpenHttpErrorMessage (req).OnClose = delegate(PopupState p) {
								Refresh ();
							};
						} else {
							Debug.Log (e);
							throw;
						}
					}
				}
			} finally {
				//ローディングを消します
				this.Loading = false;
			}
		}

		void StampComplete ()
		{
			// This changes only local state; redrawing the guest room icon is enough to show the
			// stamp.
			teamFacilityFriendLobbyData.friendStamped = true;
			RenderMainFacilities ();
		}

		/// <summary>
		/// The upgrade cost properties keyed by training center level are the property data's. After the
		/// player is chosen, the training time is converted from minutes to seconds: 30 minutes becomes 1800.
		/// </summary>
		IEnumerator GetTrainingCenterProperty ()
		{
			// Loading covers only opening the popup. The finally clears it right away, before the
			// user picks a player.
			this.Loading = true;
			try {
				Dictionary<int, TrainingCenterUpgradeCostProperty> dictionary = CommonData.propertyData.trainingCenterUpgradeCost;
				//プレイヤー選択
				PopupState<long> popupState = this.Popup<TFTrainingSelectPopup> ().Open (TFTrainingSelectPopupType.Training, false, this.friendUserId);
				popupState.OnOK = delegate(PopupState p) {
					// The cost table is indexed on OK with the training center level current at
					// that moment. The dictionary indexer throws KeyNotFoundException if that
					// level is absent.
					RefreshTrainingCenterStart (popupState.ResultParam, dictionary [teamFacilityFriendLobbyData.trainingCenter.trainingCenterLevel].trainingTimeMin * 60);
				};
			} finally {
				//消します
				this.Loading = false;
			}
			// The yield makes this method an iterator, so it can be started by name from
			// OnClickFriendTrainingCenter.
			yield break;
		}

		void RefreshTrainingCenterStart (long trainingPlayerId, long remainSecond)
		{
			// The start of training is applied locally only. With a player set, a positive
			// remaining time and trainingPossible false, the re-render takes the countdown branch.
			teamFacilityFriendLobbyData.playerId = trainingPlayerId;
			teamFacilityFriendLobbyData.trainingRemainSecond = remainSecond;
			teamFacilityFriendLobbyData.trainingPossible = false;
			RenderTrainingCenter ();//再描画
		}

		public void OnClickFriendTrainingCenter (GameObject sender)
		{
			// Routing follows the same four states as RenderTrainingCenter. When no player is
			// assigned and training is not possible, the tap does nothing.
			if (teamFacilityFriendLobbyData.playerId == 0) {
				if (teamFacilityFriendLobbyData.trainingPossible) {
					StartCoroutine ("GetTrainingCenterProperty");
				}
			} else {
				if (teamFacilityFriendLobbyData.trainingRemainSecond <= 0) {
					TFTrainingResultPopup.Open (teamFacilityFriendLobbyData.playerId, friendUserId);
				} else {
					// The remaining training time is copied into trainingCenter.buildRemainSecond
					// before the training center object is handed to the popup. OK on that popup
					// reloads the lobby.
					teamFacilityFriendLobbyData.trainingCenter.buildRemainSecond = teamFacilityFriendLobbyData.trainingRemainSecond;
					PopupState popupState = UIManager.Instance.Popup<TFTrainingPopup> ().Open (teamFacilityFriendLobbyData.playerId, friendUserId, teamFacilityFriendLobbyData.trainingCenter);
					popupState.OnOK = delegate(PopupState p) {
						StartCoroutine (LoadFacilitiesLobby (friendUserId));
					};
				}
			}
		}

		public void OnClickFriendFacilities (GameObject sender)
		{
			// The slot key is rebuilt from the sender's name. "Pitcher_4" gives 4+2000 = 2004, and
			// "Batter_4" gives 1004. The parse reads the text after the first underscore.
			bool hitter = (sender.name [0] == 'B') ? true : false;
			TeamFacilitySlot slot = (!hitter) ? (TeamFacilitySlot)(int.Parse (sender.name.Split ('_') [1]) + 2000) : (TeamFacilitySlot)(int.Parse (sender.name.Split ('_') [1]) + 1000);
			TeamFacility facility = (!hitter) ? (teamFacilityFriendLobbyData.pitcherTeamFacilities.ContainsKey (slot) ? teamFacilityFriendLobbyData.pitcherTeamFacilities [slot] : null) :
				(teamFacilityFriendLobbyData.batterTeamFacilities.ContainsKey (slot) ? teamFacilityFriendLobbyData.batterTeamFacilities [slot] : null);
			if (facility == null) {
				return;
			}
			// Only a slot under construction with help requested responds to a tap. Every other
			// state, and an empty slot, is ignored.
			if (facility.buildingStatus == BuildingStatus.BUILDING && facility.assistRequested) {
				StartCoroutine (HelpBuild (sender.transform, facility, slot));
			}
		}

		void OnClickTeamInfo ()
		{
			TeamInfoPopup.Open (friendUserId, null);
		}

		void OnLongPressCard (DataEventSource source)
		{
			DataHolder img = source as DataHolder;
			TeamFacilityFriendLobby facilityObject = img.Data as TeamFacilityFriendLobby;
			// The long-pressed DataHolder must hold the lobby object, and its friendMainPlayerId
			// selects the player card to fetch.
			StartCoroutine (GetPlayerDetailInfo (friendUserId, facilityObject.friendMainPlayerId));
		}

		/// <summary>
		/// StartCoroutine(string, object) takes a single argument, so the slot transform, its
		/// countdown label and its facility are bundled together for BuildCounting.
		/// </summary>
		class RemainCountParam
		{
			public Transform t;
			public UILabel label;
			public TeamFacility facility;
		}
	}
}
