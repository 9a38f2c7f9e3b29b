/*
 * Shows a single-league ranking popup for one player stat, starting from a ranking result, season
 * id and difficulty handed to Open. Back and Next step the difficulty among EASY, NORMAL and HARD,
 * the tab buttons switch between the all-user and friend rankings, and the past button opens a
 * season picker. Each of these starts a coroutine that calls the HTTP API and, on an OK response,
 * replaces the shared ranking fields and redraws through DrawInfo and the scroll list. The
 * difficulty, season and stat fields carry the current query from one request to the next, and the
 * active tab is read from whether the "All" and "Friends" objects are active.
 */
using System;
using UnityEngine;
using System.Collections;
using HRBall.DataModel;
using Valvador;
using Valvador.UI;
using Valvador.Data;
using System.Collections.Generic;
using Valvador.Http;
using HttpStatusCode = Valvador.Http.HttpStatusCode;
using Valvador.NGUI;
using System.Net;


namespace HRBall.Popup
{
	/// <summary>
	/// 팀정보 > 랭킹 팝업
	/// </summary>
	public class TeamInfoRankingPopup : NGUIPopup
	{
		/// <summary>
		/// Rows bound to the scroll list for the current query; DrawInfo reads its Count, so it
		/// must not be null by the time the popup is drawn.
		/// </summary>
		private List<SingleLeagueRankedPlayer> singleLeagueUserRankingRankedPlayers;
		/// <summary>
		/// Entry shown in the "My" area; when null, that area is hidden and the "Empty" objects are
		/// shown instead.
		/// </summary>
		private SingleLeagueRankedPlayer singleLeagueUserRankingTopPlayer;
		/// <summary>
		/// Difficulty of the data on screen, used as the starting point for Back and Next; it is
		/// only changed once a fetch succeeds.
		/// </summary>
		private SingleLeagueDifficultyEnum nowSingleLeagueDifficultyEnum;
		/// <summary>
		/// Season being viewed: Open builds a current season holding only an id, and the
		/// past-record popup's result replaces it.
		/// </summary>
		private SingleLeagueSeason singleLeagueSeason;
		private PlayerStatType playerStatType;

		/// <summary>
		/// Tab keys given to LayerUtils; OnShow always selects All.
		/// </summary>
		public enum Tabs 
		{
			All, Friends
		}
		
		public TeamInfoRankingPopup() : base() 
		{
		}

		/// <summary>
		/// Stores the initial ranking data and query before ShowPopup so that OnShow can draw them;
		/// singleLeagueRankingUser is dereferenced, so it must not be null.
		/// </summary>
		public PopupState Open (SingleLeagueRankingUser singleLeagueRankingUser, long seasonId, SingleLeagueDifficultyEnum singleLeagueDifficultyEnum, PlayerStatType playerStatType)
		{
			singleLeagueUserRankingRankedPlayers = singleLeagueRankingUser.singleLeagueUserRankingRankedPlayers;
			singleLeagueUserRankingTopPlayer = singleLeagueRankingUser.singleLeagueUserRankingTopPlayer;

			nowSingleLeagueDifficultyEnum = singleLeagueDifficultyEnum;
			// Start and end dates stay unset here, which is harmless because the "Past" label is
			// only filled for seasons that are not current.
			singleLeagueSeason = new SingleLeagueSeason();
			singleLeagueSeason.isCurrent = true;
			singleLeagueSeason.seasonId = seasonId;
			this.playerStatType = playerStatType;
			ShowPopup();

			return this.state;
		}
		
		/// <summary>
		/// drawing once after loaded.
		/// </summary>
		protected override void OnFirstShow ()
		{
			EventDelegate.Add(Find<UIButton>("TabButtons/All").onClick, () => {
				SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("COMMON_BTN_03");
			});
			EventDelegate.Add(Find<UIButton>("TabButtons/Friends").onClick, () => {
				SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("COMMON_BTN_03");
			});
			
			// Back and Next each get two handlers, one that navigates and one that plays the
			// radio-button sound; the tab buttons likewise get a sound handler and a fetch
			// handler.
			EventDelegate.Add(Find<UIButton>("Frame/Back").onClick, OnClickBackBtn);	
			EventDelegate.Add(Find<UIButton>("Frame/Next").onClick, OnClickNextBtn);
			
			EventDelegate.Add(Find<UIButton>("Frame/Back").onClick, () => {
				SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("COMMON_RADIO_BTN");
			});	
			EventDelegate.Add(Find<UIButton>("Frame/Next").onClick, () => {
				SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("COMMON_RADIO_BTN");
			});

			EventDelegate.Add(Find<UIButton>("PastBtn").onClick, OnClickPastBtn);
			EventDelegate.Add(Find<UIButton>("TabButtons/All").onClick, OnClickAllBtn);
			EventDelegate.Add(Find<UIButton>("TabButtons/Friends").onClick, OnClickFriendsBtn);
			
			// DrawList fills each row the DataScrollPanel creates from the DataHolder data set in
			// OnShow and after each fetch.
			Find<DataScrollPanel>("List/Scroll/Data").RenderItem = DrawList;
			LayerUtils.SetupTabs<Tabs>(this, null);
		}

		/// <summary>
		/// drawing every time when opened.
		/// </summary>
		protected override void OnShow ()
		{
			// Each opening resets to the All tab and redraws from the stored fields without
			// fetching again.
			LayerUtils.SelectTab<Tabs>(this, Tabs.All);
			DrawInfo();
			Find<DataHolder>("List/Scroll/Data").Data = singleLeagueUserRankingRankedPlayers;
			Find<UIScrollView>("List/Scroll").ResetPosition();
		}

		private void OnClickBackBtn()
		{
		    // At EASY, Back does nothing, since the assignment keeps the same value; from NORMAL
		    // it fetches EASY and from HARD it fetches NORMAL.
		    if(nowSingleLeagueDifficultyEnum == SingleLeagueDifficultyEnum.EASY)
			{
				nowSingleLeagueDifficultyEnum = SingleLeagueDifficultyEnum.EASY;
				return;
			}
			else if(nowSingleLeagueDifficultyEnum == SingleLeagueDifficultyEnum.NORMAL)
			{
				// The user endpoint is used only when "All" is active and "Friends" is not; any
				// other combination goes to the friend endpoint.
				if(Find("All").activeSelf && !Find("Friends").activeSelf)
					StartCoroutine(GetSingleLeagueRankingUserStatType(singleLeagueSeason.seasonId, SingleLeagueDifficultyEnum.EASY, playerStatType));
				else
					StartCoroutine(GetSingleLeagueRankingFriendStatType(singleLeagueSeason.seasonId, SingleLeagueDifficultyEnum.EASY, playerStatType));
			}
			else
			{
				if(Find("All").activeSelf && !Find("Friends").activeSelf)
					StartCoroutine(GetSingleLeagueRankingUserStatType(singleLeagueSeason.seasonId, SingleLeagueDifficultyEnum.NORMAL, playerStatType));
				else
					StartCoroutine(GetSingleLeagueRankingFriendStatType(singleLeagueSeason.seasonId, SingleLeagueDifficultyEnum.NORMAL, playerStatType));
			}
		}
		
		/// <summary>
		/// Mirrors Back: EASY fetches NORMAL, NORMAL fetches HARD, and HARD stays where it is.
		/// </summary>
		private void OnClickNextBtn()
		{
			if(nowSingleLeagueDifficultyEnum == SingleLeagueDifficultyEnum.EASY)
			{
				if(Find("All").activeSelf && !Find("Friends").activeSelf)
					StartCoroutine(GetSingleLeagueRankingUserStatType(singleLeagueSeason.seasonId, SingleLeagueDifficultyEnum.NORMAL, playerStatType));
				else
					StartCoroutine(GetSingleLeagueRankingFriendStatType(singleLeagueSeason.seasonId, SingleLeagueDifficultyEnum.NORMAL, playerStatType));
			}
			else if(nowSingleLeagueDifficultyEnum == SingleLeagueDifficultyEnum.NORMAL)
			{
				if(Find("All").activeSelf && !Find("Friends").activeSelf)
					StartCoroutine(GetSingleLeagueRankingUserStatType(singleLeagueSeason.seasonId, SingleLeagueDifficultyEnum.HARD, playerStatType));
				else
					StartCoroutine(GetSingleLeagueRankingFriendStatType(singleLeagueSeason.seasonId, SingleLeagueDifficultyEnum.HARD, playerStatType));
			}
			else
			{
				nowSingleLeagueDifficultyEnum = SingleLeagueDifficultyEnum.HARD;
				return;
			}
		}

		private void OnClickPastBtn()
		{
			// Started by name, so this string must match the coroutine's method name.
			StartCoroutine("GetSingleLeagueRankingSeason");
		}
		
		private void OnClickAllBtn()
		{
			// Refetches the current season and difficulty for all users when the All tab is
			// pressed.
			StartCoroutine(GetSingleLeagueRankingUserStatType(singleLeagueSeason.seasonId, nowSingleLeagueDifficultyEnum, playerStatType));
		}
		
		private void OnClickFriendsBtn()
		{
			StartCoroutine(GetSingleLeagueRankingFriendStatType(singleLeagueSeason.seasonId, nowSingleLeagueDifficultyEnum, playerStatType));
		}

		/// <summary>
		/// Fetches the all-user ranking. Loading is set for the whole request and cleared in the
		/// finally block. Only a response with no error and status OK replaces the data; any other
		/// outcome leaves the previous rows and difficulty on screen.
		/// </summary>
		private IEnumerator GetSingleLeagueRankingUserStatType(long seasonId, SingleLeagueDifficultyEnum singleLeagueDifficultyEnum,  PlayerStatType playerStatType)
		{
			Loading = true;
			
			try
			{
				using (var cmd = HttpApi.Call("GetSingleLeagueRankingUserStatType", "seasonId", seasonId, "difficulty", singleLeagueDifficultyEnum, "playerStatType", playerStatType))
				{
					yield return cmd.Send();
					
					if (cmd.Error == null)
					{
						switch (cmd.Status)
						{
						case HttpStatusCode.OK:
							SingleLeagueRankingUser singleLeagueRankingUser = cmd.ResponseJson<SingleLeagueRankingUser>();
							
							singleLeagueUserRankingRankedPlayers = singleLeagueRankingUser.singleLeagueUserRankingRankedPlayers;
							singleLeagueUserRankingTopPlayer =  singleLeagueRankingUser.singleLeagueUserRankingTopPlayer;
							// The difficulty is committed only here, after success, so a failed
							// Next keeps Back and Next stepping from the level still shown.
							nowSingleLeagueDifficultyEnum = singleLeagueDifficultyEnum;
							
							DrawInfo();
							Find<DataHolder>("List/Scroll/Data").Data = singleLeagueUserRankingRankedPlayers;
							// Scrolls back to the top so the new list does not open at the old
							// scroll offset.
							Find<UIScrollView>("List/Scroll").ResetPosition();
							break;
						}
					}
				}
			}
			finally
			{
				Loading = false;
			}
		}
		
		/// <summary>
		/// Same flow as the all-user fetch, but against the friend ranking endpoint.
		/// </summary>
		private IEnumerator GetSingleLeagueRankingFriendStatType(long seasonId, SingleLeagueDifficultyEnum singleLeagueDifficultyEnum, PlayerStatType playerStatType)
		{
			Loading = true;
			
			try
			{
				using (var cmd = HttpApi.Call("GetSingleLeagueRankingFriendStatType", "seasonId", seasonId, "difficulty", singleLeagueDifficultyEnum, "playerStatType", playerStatType))
				{
					yield return cmd.Send();
					
					if (cmd.Error == null)
					{
						switch (cmd.Status)
						{
						case HttpStatusCode.OK:
							SingleLeagueRankingUser singleLeagueRankingUser = cmd.ResponseJson<SingleLeagueRankingUser>();
							
							singleLeagueUserRankingRankedPlayers = singleLeagueRankingUser.singleLeagueUserRankingRankedPlayers;
							singleLeagueUserRankingTopPlayer = singleLeagueRankingUser.singleLeagueUserRankingTopPlayer;

							nowSingleLeagueDifficultyEnum = singleLeagueDifficultyEnum;
							DrawInfo();
							Find<DataHolder>("List/Scroll/Data").Data = singleLeagueUserRankingRankedPlayers;
							Find<UIScrollView>("List/Scroll").ResetPosition();
							break;
						}
					}
				}
			}
			finally
			{
				Loading = false;
			}
		}	
		
		/// <summary>
		/// Fetches the season list and opens the past-record popup with it and the current season
		/// id. When that popup closes, its result becomes the season, and the ranking is refetched
		/// with the current tab and difficulty.
		/// </summary>
		private IEnumerator GetSingleLeagueRankingSeason()
		{
			Loading = true;

			try
			{
				using (var cmd = HttpApi.Call("GetSingleLeagueRankingSeason"))
				{
					yield return cmd.Send();
					// On error the coroutine ends with no popup, and the finally block still
					// clears Loading.
					if (cmd.IsError) { yield break; }
					PopupState<SingleLeagueSeason> seasonState = UIManager.Instance.Popup<TeamInfoPastRecordPopup>().Open(cmd.ResponseJson<List<SingleLeagueSeason>>(), singleLeagueSeason.seasonId);
					seasonState.OnClose = p => {
						singleLeagueSeason = seasonState.ResultParam;
						
						if(Find("All").activeSelf && !Find("Friends").activeSelf)
							StartCoroutine(GetSingleLeagueRankingUserStatType(singleLeagueSeason.seasonId, nowSingleLeagueDifficultyEnum, playerStatType));
						else
							StartCoroutine(GetSingleLeagueRankingFriendStatType(singleLeagueSeason.seasonId, nowSingleLeagueDifficultyEnum, playerStatType));
					};
					// Waiting here keeps Loading set until the past-record popup completes.
					yield return seasonState.WaitForCompletion();
				}
			}
			finally
			{
				Loading = false;
			}
		}

		/// <summary>
		/// Title format depends on difficulty, with the localized stat name inserted as argument
		/// zero.
		/// </summary>
		private void DrawInfo()
		{
			if(nowSingleLeagueDifficultyEnum == SingleLeagueDifficultyEnum.EASY)
				Find<UILabel>("Frame/Title/Label").text = String.Format(Localization.Get("singleLeague_leagueRecord_easy"), Localization.Get(PlayerStatTypeUtils.GetLocalization(playerStatType)));
			else if(nowSingleLeagueDifficultyEnum == SingleLeagueDifficultyEnum.NORMAL)
				Find<UILabel>("Frame/Title/Label").text = String.Format(Localization.Get("singleLeague_leagueRecord_normal"), Localization.Get(PlayerStatTypeUtils.GetLocalization(playerStatType)));
			else
				Find<UILabel>("Frame/Title/Label").text = String.Format(Localization.Get("singleLeague_leagueRecord_hard"), Localization.Get(PlayerStatTypeUtils.GetLocalization(playerStatType)));

			if(singleLeagueUserRankingTopPlayer != null)
			{
				// Prefers the user's own player card by playerId and falls back to the player
				// origin when it is not found.
				if(CommonData.FindPlayer(singleLeagueUserRankingTopPlayer.playerId) != null)
					Find<DataHolder>("My/Slot").Data = CommonData.FindPlayer(singleLeagueUserRankingTopPlayer.playerId);
				else
					Find<DataHolder>("My/Slot").Data = CommonData.FindPlayerOrigin(singleLeagueUserRankingTopPlayer.playerOriginId);
				
				// BA, WR and OBP use three decimals with no integer placeholder, e.g. 0.3456
				// becomes ".346"; ERA uses two decimals, e.g. 3.456 becomes "3.46"; any other stat
				// is truncated to an integer, e.g. 12.9 becomes "12".
				if((PlayerStatType.BA == singleLeagueUserRankingTopPlayer.field) ||
				   (PlayerStatType.WR == singleLeagueUserRankingTopPlayer.field) ||
				   (PlayerStatType.OBP == singleLeagueUserRankingTopPlayer.field))
					Find<UILabel>("My/Record/Value").text = string.Format("{0:.##0}", singleLeagueUserRankingTopPlayer.value);
				else if(PlayerStatType.ERA == singleLeagueUserRankingTopPlayer.field)
					Find<UILabel>("My/Record/Value").text = string.Format("{0:F2}", singleLeagueUserRankingTopPlayer.value);
				else
					Find<UILabel>("My/Record/Value").text = string.Format("{0}", (int)singleLeagueUserRankingTopPlayer.value);
				
				// Rank with group separators, e.g. 1234 becomes "1,234" under a culture that uses
				// commas.
				Find<UILabel>("My/Rank/Label").text = string.Format("{0:#,##0}", singleLeagueUserRankingTopPlayer.rank);
				// The sprite name is built for any rank, but the next line shows the trophy only
				// for ranks 1 to 3.
				Find<UISprite>("My/Rank/Sprite").spriteName = string.Format("Trophy_{0}", singleLeagueUserRankingTopPlayer.rank);
				Find("My/Rank/Sprite").SetActive(singleLeagueUserRankingTopPlayer.rank <= 3);
				Find<UILabel>("My/TP/Value").text = string.Format("{0:#,##0}", singleLeagueUserRankingTopPlayer.teamPower);
			}
			
			// Six arguments: the start date's year, month and day, then the end date's.
			if(!singleLeagueSeason.isCurrent)
				Find<UILabel>("Past/Label").text = string.Format(Localization.Get("singleLeague_previousRecord_button02"),
				                                         singleLeagueSeason.startDtm.Year, singleLeagueSeason.startDtm.Month, singleLeagueSeason.startDtm.Day,
				                                         singleLeagueSeason.endDtm.Year, singleLeagueSeason.endDtm.Month, singleLeagueSeason.endDtm.Day);
			Find<UILabel>("Now/Label").text = string.Format("{0}\n{1}", Localization.Get("singleLeague_leagueRecord_text05"), Localization.Get("singleLeague_leagueRecord_text07"));
			
			// Exactly one of "Now" and "Past" is shown, depending on whether the season is
			// current.
			Find("Now").SetActive(singleLeagueSeason.isCurrent);
			Find("Past").SetActive(!singleLeagueSeason.isCurrent);
			Find("My").SetActive(singleLeagueUserRankingTopPlayer != null);
			Find("All/Empty").SetActive(singleLeagueUserRankingTopPlayer == null);
			Find("Friends/Empty").SetActive(singleLeagueUserRankingTopPlayer == null);
			// The same empty-list flag drives both tabs' "None" objects, because one list holds
			// whichever tab was fetched last.
			Find("All/None").SetActive(singleLeagueUserRankingRankedPlayers.Count <= 0);
			Find("Friends/None").SetActive(singleLeagueUserRankingRankedPlayers.Count <= 0);
		}
		
		/// <summary>
		/// Renders one ranking row; value is cast with as, and its fields are read right away, so
		/// each item must be a SingleLeagueRankedPlayer.
		/// </summary>
		private void DrawList(GameObject go, object value)
		{
			SingleLeagueRankedPlayer singleLeagueRankedPlayer = value as SingleLeagueRankedPlayer;
			// Grade sprite appears only for ranks 1 to 3, e.g. rank 2 shows "grade_2" and rank 4
			// shows only the label.
			go.Find("Grade/Sprite").SetActive(singleLeagueRankedPlayer.rank <= 3);
			go.Find<UISprite>("Grade/Sprite").spriteName = String.Format("grade_{0}", singleLeagueRankedPlayer.rank);
			go.Find<UILabel>("Grade/Label").text = string.Format("{0:#,##0}", singleLeagueRankedPlayer.rank);
			// The user's own card is used when playerId resolves, otherwise the player origin
			// supplies the card and display name.
			Player player = CommonData.FindPlayer(singleLeagueRankedPlayer.playerId);
			if(player != null)
			{
				TextureStyles.SmallPlayerCard(go.Find<UITexture>("Texture"), player);
				go.Find<UILabel>("PlayerName").text = player.DisplayName;
			}
			else
			{
				TextureStyles.SmallPlayerCard(go.Find<UITexture>("Texture"), CommonData.FindPlayerOrigin(singleLeagueRankedPlayer.playerOriginId));
				go.Find<UILabel>("PlayerName").text = CommonData.FindPlayerOrigin(singleLeagueRankedPlayer.playerOriginId).DisplayName;
			}
			go.Find<UILabel>("TeamName").text = singleLeagueRankedPlayer.teamName;
			go.Find<UILabel>("TP").text = string.Format("{0:#,##0}", singleLeagueRankedPlayer.teamPower);
			// Marks the row that belongs to the signed-in user by comparing user ids.
			go.Find("My").SetActive(singleLeagueRankedPlayer.userId == CommonData.user.id);

			// Value formatting follows the same rules as the "My" record in DrawInfo.
			if((PlayerStatType.BA == singleLeagueRankedPlayer.field) ||
				(PlayerStatType.WR == singleLeagueRankedPlayer.field) ||
				(PlayerStatType.OBP == singleLeagueRankedPlayer.field))
				go.Find<UILabel>("Value").text = string.Format("{0:.##0}", singleLeagueRankedPlayer.value);
			else if(PlayerStatType.ERA == singleLeagueRankedPlayer.field)
				go.Find<UILabel>("Value").text = string.Format("{0:F2}", singleLeagueRankedPlayer.value);
			else
				go.Find<UILabel>("Value").text = string.Format("{0}", (int)singleLeagueRankedPlayer.value);
		}
	}
}
