/*
 * Runs the clan screen. Show stores the player's clan, or null when they have none, and
 * SetClanView then switches on that field to show the Lobby, Home or Message child layer. Each
 * server action runs as a coroutine that sets Loading, sends one request, stores the response in a
 * shared field (myClan, clanLobby or clanMessageList), redraws, and clears Loading in a finally
 * block. OnFirstShow wires the scroll callbacks, buttons and input validators. OnShow resets the
 * lobby paging, sort and search and the message state. Home and lobby loads also refresh the
 * footer component named ClanButtons.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Valvador;
using Valvador.NGUI;
using Valvador.Data;
using Valvador.Http;
using Valvador.UI;
using HRBall.Popup;
using HRBall.DataModel;
using HRBall.Layer;

namespace HRBall.View
{
	/// <summary>
	/// A UIView whose child objects are addressed by path strings through Find; SetMenu assumes its
	/// direct children are the layers plus a BG object.
	/// </summary>
	public class ClanView : UIView
	{
		private List<TeamOrigin> teams;
		/// <summary>
		/// Null means the player belongs to no clan, so SetClanView shows the lobby; otherwise it
		/// holds the latest home summary from the server.
		/// </summary>
		private Clan myClan;
		
		/// <summary>
		/// Zero-based lobby page sent to the server; OnDragMemberList increments it, and a new
		/// sort, search or search cancel resets it to 0.
		/// </summary>
		private int page;
		/// <summary>
		/// Current lobby sort, search filter and last lobby response, recreated by
		/// ClanViewLobbyInit each time OnShow runs.
		/// </summary>
		private ClanSort clanSort;
		private ClanLobby clanLobby;
		private ClanSearch clanSearch;
		
		/// <summary>
		/// Board messages kept sorted newest first (descending id) after every fetch, post and
		/// delete.
		/// </summary>
		private List<ClanMessage> clanMessageList;
		/// <summary>
		/// Extra vertical padding that SizeMessage adds to each message's measured height;
		/// ClanViewMessageInit sets it to 6.
		/// </summary>
		private float messageSpaceY;
		
		public Clan GetClanData {
			get {
				return myClan;
			}
		}
				
		/// <summary>
		/// myClan must be assigned before SetClanView, because that method picks the lobby or home
		/// layer from it.
		/// </summary>
		public void Show(Clan clan)
		{
			SingletonMonoBehaviour<SoundManager>.Instance.PlayBgm(BgmKey);
			
			myClan = clan;
			ShowLayer();
			SetClanView();
		}
		
		/// <summary>
		/// 最初の表示時の初期化
		/// </summary>
		protected override void OnFirstShow ()
		{
			//スクロールで追加作成時に行う初期化
			Find<DataWrapScrollPanel>("Message/List/Scroll/Data").CalcItemSize = SizeMessage;
			// The message list is a wrap panel, so each item's size comes from SizeMessage before
			// DrawMessage fills it; OnCreateMessage runs once per created item to hook its delete
			// button.
			Find<DataWrapScrollPanel>("Message/List/Scroll/Data").OnCreateItem = OnCreateMessage;
			Find<DataWrapScrollPanel>("Message/List/Scroll/Data").RenderItem = DrawMessage;
			// The normal lobby list and the search result list share the same create and render
			// callbacks, since both show ClanSummary rows.
			Find<DataScrollPanel>("Lobby/List/Scroll/Data").OnCreateItem = OnCreateClanList;
			Find<DataScrollPanel>("Lobby/SearchList/Scroll/Data").OnCreateItem = OnCreateClanList;
			Find<DataScrollPanel>("Lobby/List/Scroll/Data").RenderItem = DrawClanList;
			Find<DataScrollPanel>("Lobby/SearchList/Scroll/Data").RenderItem = DrawClanList;
			// Both lobby scroll views page through OnDragMemberList when a drag ends; it works out
			// for itself which list is active.
			Find<UIScrollView>("Lobby/List/Scroll").onDragFinished = OnDragMemberList;
			Find<UIScrollView>("Lobby/SearchList/Scroll").onDragFinished = OnDragMemberList;

			EventDelegate.Add(Find<UIButton>("Lobby/Frame/SortBtn").onClick, OnClickSortBtn);
			EventDelegate.Add(Find<UIButton>("Lobby/Frame/SearchBtn").onClick, OnClickSearchBtn);
			EventDelegate.Add(Find<UIButton>("Lobby/SearchList/Frame/CancelBtn").onClick, OnClickSearchCancelBtn);
			EventDelegate.Add(Find<UIButton>("Home/Message/ChatBtn").onClick, OnClickMessageBtn);
			EventDelegate.Add(Find<UIButton>("Home/Info/BreakUpBtn").onClick, OnClickBreakUpBtn);
			EventDelegate.Add(Find<UIButton>("Home/Introduce/EditBtn").onClick, OnClickIntroduceEditBtn);
			EventDelegate.Add(Find<UIButton>("Home/Notice/EditBtn").onClick, OnClickNoticeEditBtn);
			EventDelegate.Add(Find<UIButton>("Home/Attendance/AttendanceBtn").onClick, OnClickAttendanceBtn);
			EventDelegate.Add(Find<UIButton>("Home/Attendance/AttendanceInfoBtn").onClick, OnClickAttendanceInfoBtn);
			
			EventDelegate.Add(Find<UIButton>("Message/BackBtn").onClick, OnClickMessageBackBtn);
			EventDelegate.Add(Find<UIButton>("Message/ConfirmBtn").onClick, OnClickMessageConfirmBtn);
			EventDelegate.Add(Find<UIButton>("Message/RefreshBtn").onClick, OnClickMessageRefreshBtn);
			
			// All three text inputs, the introduction, the notice and the board message, pass each
			// typed character through the same validator.
			Find<UIInput>("Home/Introduce/TextBox").onValidate = UnicodeUtils.ValidateInput;
			Find<UIInput>("Home/Notice/TextBox").onValidate = UnicodeUtils.ValidateInput;
			Find<UIInput>("Message/TextBox").onValidate = UnicodeUtils.ValidateInput;
		}
		
		protected override void OnShow ()
		{
			// Runs on every show, so sort order, search filter and page go back to their defaults
			// and the cached message list is emptied.
			ClanViewLobbyInit();
			ClanViewMessageInit();
		}
		
		private void SetClanView()
		{
			// No clan sends the player to the lobby search; a clan loads its home summary. Both
			// coroutines are started on UIManager.Instance, not on this view.
			if(myClan == null)
			{
				SetMenu("Lobby");
				UIManager.Instance.StartCoroutine(GetClanLobby());
			}
			else
			{
				SetMenu("Home");
				UIManager.Instance.StartCoroutine(GetClanHome());
			}
		}
		
		/// <summary>
		/// 表示非表示を切り替え
		/// </summary>
		/// <param name="MenuName">表示するLayerの名前</param>
		private void SetMenu(string MenuName)
		{
			// Walks only direct children. BG is never touched, and exactly the child whose name
			// equals MenuName is activated; if no child matches, every non-BG layer is hidden.
			foreach(Transform t in transform)
			{
				if(t.name != "BG")
				{
					bool active = t.name == MenuName ? true : false;
					t.gameObject.SetActive(active);
				}
			}
		}
		
		/// <summary>
		/// 解散ボタン押下
		/// </summary>
		private void OnClickBreakUpBtn()
		{
			// A master with disbandDate 0 (no disband pending) must confirm in a popup before
			// disbanding. With a pending date, the same button cancels the disband at once with no
			// popup. Members and sub-masters get a leave confirmation instead.
			if(myClan.clanPosition == ClanPosition.MASTER)
			{
				if(myClan.disbandDate == 0)
				{
					PopupState popup = UIManager.Instance.Popup<ClanBreakupPopup>().Open();
					popup.OnOK = (PopupState p) => {
						StartCoroutine("PostClanDisband");
					};
				}else{
					StartCoroutine("PostClanDisbandCancel");
				}
			}
			else
			{
				PopupState popup = UIManager.Instance.Popup<ClanLeavePopup>().Open();
				popup.OnOK = (PopupState p) => {
					StartCoroutine("PostClanLeave");
				};
			}
		}
		
		/// <summary>
		/// クラン情報編集
		/// </summary>
		private void OnClickIntroduceEditBtn ()
		{
			// Sends whatever the text box holds now; PostClanIntroduce then reloads the whole view
			// from the server.
			StartCoroutine(PostClanIntroduce(Find<UIInput>("Home/Introduce/TextBox").value));
		}
		
		private void OnClickNoticeEditBtn()	
		{
			StartCoroutine(PostClanNotice(Find<UIInput>("Home/Notice/TextBox").value));
		}
		
		private void OnClickAttendanceBtn()
		{
			StartCoroutine("PostClanAttendance");
		}
		
		private void OnClickAttendanceInfoBtn()
		{
			StartCoroutine("GetClanAttendances");
		}
		
		/// <summary>
		/// Homeレイヤー描画
		/// </summary>
		private void DrawHome()
		{
			DateTime createDate;
			DateTime postDate;
			DateTime disbandDate;
			
			// 時間データを日本時間へ変換
			DateTime start = new DateTime(1970, 1, 1);
			// The server sends times as milliseconds since 1970-01-01, and 9 hours are added
			// afterwards. For example, createdDtm 0 becomes 1970-01-01 09:00. Missing times fall
			// back to new DateTime(), but their labels are then left empty or hidden.
			createDate = start.AddMilliseconds(myClan.createdDtm).AddHours(9);
			postDate = myClan.newestMessage != null ? start.AddMilliseconds(myClan.newestMessage.createdDtm).AddHours(9) : new DateTime();
			disbandDate = myClan.disbandDate != 0 ? start.AddMilliseconds(myClan.disbandDate).AddHours(9) : new DateTime();
			
			// Every newest-message label is blanked when the clan has no newest message, so the
			// placeholder dates are never displayed.
			Find<UILabel>("Home/Message/Time").text = myClan.newestMessage == null ? string.Empty : string.Format("[{0:yyyy-MM-dd HH:mm}]", postDate);
			Find<UILabel>("Home/Message/Name").text = myClan.newestMessage == null ? string.Empty : myClan.newestMessage.registeredUserName;
			// The same colour rule as DrawMessage: the player's own posts get a yellow name and
			// blue text, everyone else's get a white name and grey text.
			Find<UILabel>("Home/Message/Name").color = myClan.newestMessage == null || myClan.newestMessage.registeredUserId != CommonData.user.id ? new Color32(255, 255, 255, 255) : new Color32(255, 255, 0, 255);
			Find<UILabel>("Home/Message/Message").text = myClan.newestMessage == null ? string.Empty : myClan.newestMessage.message;
			Find<UILabel>("Home/Message/Message").color = myClan.newestMessage == null || myClan.newestMessage.registeredUserId != CommonData.user.id ? new Color32(180,180, 180, 255) : new Color32(0, 176, 255, 255);

			SpriteStyles.LargeTeamLogo(Find<UISprite>("Home/Logo/Logo"), myClan.preferedTeam);
			Find<UILabel>("Home/Info/ClanName").text = myClan.name;
			Find<UILabel>("Home/Info/MasterName").text = myClan.master.name;
			Find<UILabel>("Home/Info/Date").text = string.Format("{0:yy/MM/dd}", createDate);
			// The member count is always shown against a fixed 30.
			Find<UILabel>("Home/Info/Count").text = myClan.memberCount.ToString() + "/30";
			
			// The member caption is set first, so only the master branch below overrides it.
			Find<UILabel>("Home/Info/BreakUpBtn/Label").text = Localization.Get("clan_clanMember_button01");
			
			if(myClan.clanPosition == ClanPosition.MASTER || myClan.clanPosition == ClanPosition.SUB_MASTER)
			{
				//編集可能
				if(myClan.clanPosition == ClanPosition.MASTER)
				{
					// While a disband is pending the master's button shows the cancel caption,
					// matching the branch OnClickBreakUpBtn takes.
					Find<UILabel>("Home/Info/BreakUpBtn/Label").text = myClan.disbandDate != 0 ? Localization.Get("clan_clanMaster_button04") : Localization.Get("clan_clanMaster_button01");
				}
				//botanは押せる
				Find<BoxCollider>("Home/Introduce/TextBox").enabled = true;
				// Masters and sub-masters get clickable text boxes and visible edit buttons. The
				// boxes show the saved text, or a master-side prompt when it is empty.
				Find<BoxCollider>("Home/Notice/TextBox").enabled = true;
				
				Find("Home/Introduce/EditBtn").SetActive(true);
				Find("Home/Notice/EditBtn").SetActive(true);
				
				Find<UIInput>("Home/Introduce/TextBox").defaultText = myClan.introduce != string.Empty ? myClan.introduce : Localization.Get("clan_clanMaster_text01");	//クラン募集宣言
				Find<UIInput>("Home/Notice/TextBox").defaultText = myClan.notice != string.Empty ? myClan.notice : Localization.Get("clan_clanMaster_text02");				//クラン連絡帳
			}
			else
			{
				//編集不可
				
				//botanは押せない
				Find<BoxCollider>("Home/Introduce/TextBox").enabled = false;
				// Plain members cannot click into the boxes and have no edit buttons; empty texts
				// show member-side placeholder captions.
				Find<BoxCollider>("Home/Notice/TextBox").enabled = false;
				
				Find("Home/Introduce/EditBtn").SetActive(false);
				Find("Home/Notice/EditBtn").SetActive(false);

				Find<UIInput>("Home/Introduce/TextBox").defaultText = myClan.introduce != string.Empty ? myClan.introduce : Localization.Get("clan_clanMember_text01");	//クラン募集宣言
				Find<UIInput>("Home/Notice/TextBox").defaultText = myClan.notice != string.Empty ? myClan.notice : Localization.Get("clan_clanMember_text02");					//クラン連絡帳
			}
			
			// The localized template takes year, month and day as three arguments; the opening
			// bracket is attached to the year and the closing bracket to the day.
			Find<UILabel>("Home/Info/BreakupDate").text = myClan.disbandDate == 0 ? string.Empty : string.Format(Localization.Get("clan_breakPopup_text03"), string.Format("[{0:yy}", disbandDate), string.Format("{0:MM}", disbandDate), string.Format("{0:dd}]", disbandDate));	//解散日
			Find("Home/Info/BreakupDate").SetActive(!(myClan.disbandDate == 0));
			
			
			Find<UILabel>("Home/Attendance/Today").text = Localization.Get("clan_allMember_text03") + "(" + myClan.dailyAttendance.ToString() + "/30)";
			Find<UILabel>("Home/Attendance/Stack").text = Localization.Get("clan_allMember_text04") +"(" + myClan.weeklyAttendance.ToString() + ")";
			// The gauge fills in proportion to 200 weekly attendances; for example, 50 attendances
			// gives 0.25.
			Find<UISlider>("Home/Attendance/GaugeFrame/Gauege").value = myClan.weeklyAttendance / 200.0f;
			
			// Once the player has checked in today the button is disabled and greyed, with the
			// already-attended caption.
			Find<UIButton>("Home/Attendance/AttendanceBtn").isEnabled = !myClan.attendanced;	//出席可能か判定
			Find<UILabel>("Home/Attendance/AttendanceBtn/Label").color = myClan.attendanced ? new Color32(180,180,180,255) : new Color32(192, 240, 255, 255);
			
			Find<UILabel>("Home/Attendance/AttendanceBtn/Label").text = !myClan.attendanced ? Localization.Get("clan_allMember_button02") : Localization.Get("clan_allMember_button04");
			
			// Each child of Value is named by its attendance threshold as a number, and int.Parse
			// reads that name. For example, child "100" with weeklyAttendance 120 shows the on
			// icon, and with 80 the off icon.
			foreach (Transform t in Find<Transform>("Home/Attendance/Value"))
			{
				Find<UILabel>("Home/Attendance/Value/{0}/Label", t.name).text = System.String.Format(Localization.Get("clan_present_text08"), t.name);
				Find<UISprite>("Home/Attendance/Value/{0}/Icon", t.name).spriteName = myClan.weeklyAttendance < int.Parse(t.name) ? "icon_clanpresent_off" : "icon_clanpresent_on";
			}
		}
		
		public void RefreshClanHome()
		{
			// Started by method name, so it can also be stopped by that name; other views can call
			// it to reload the home data.
			StartCoroutine("GetClanHome");
		}
		
		/// <summary>
		/// 自分の所属クラン情報取得
		/// </summary>
		private IEnumerator GetClanHome()
		{
			// This pattern repeats in every request coroutine below: Loading goes on before the
			// request, and finally turns it off once the enumerator finishes or throws.
			Loading = true;
			try
			{
				using(var req = HttpManager.Instance.Request<ClanHomeSummaryRequest>())
				{
					yield return req.Send();
					// The server summary replaces the cached clan before drawing, so DrawHome
					// always reads fresh data. The footer lookup then needs a footer object named
					// ClanButtons.
					myClan = req.Response.clanHomeSummary;
					DrawHome();
				}
				
				(UIManager.Instance.CurrentFooters.Find(p => p.name == "ClanButtons") as ClanButtons).SetButtons();
			}
			finally
			{
				Loading = false;
			}
		}
		
		/// <summary>
		/// クラン募集宣言更新
		/// </summary>
		/// <param name="introduce"></param>
		private IEnumerator PostClanIntroduce(string introduce)
		{
			Loading = true;
			try
			{
				using(var req = HttpManager.Instance.Request<ClanIntroduceRequest>(r => r.Set(introduce)))
				{
					yield return req.Send();
					// Nothing is updated locally; SetClanView refetches the home summary, so the
					// saved text comes back from the server.
					SetClanView();
				}
			}
			finally
			{
				Loading = false;
			}
		}
		
		/// <summary>
		/// ギルド連絡更新
		/// </summary>
		/// <param name="notice"></param>
		private IEnumerator PostClanNotice(string notice)
		{
			Loading = true;
			try
			{
				using(var req = HttpManager.Instance.Request<ClanNoticeRequest>(r => r.Set(notice)))
				{
					yield return req.Send();
					SetClanView();
				}
			}
			finally
			{
				Loading = false;
			}
		}
		
		/// <summary>
		/// クラン解散
		/// </summary>
		private IEnumerator PostClanDisband()
		{
			Loading = true;
			try
			{
				using(var req = HttpManager.Instance.Request<ClanDisbandRequest>())
				{
					yield return req.Send();
					// myClan stays set, so the reload lands on the home layer, which now shows the
					// pending disband date.
					SetClanView();
				}
			}
			finally
			{
				Loading = false;
			}
		}
		
		/// <summary>
		/// クラン解散キャンセル
		/// </summary>
		private IEnumerator PostClanDisbandCancel()
		{
			Loading = true;
			try
			{
				using(var req = HttpManager.Instance.Request<ClanDisbandCancelRequest>())
				{
					yield return req.Send();
					SetClanView();
				}
			}
			finally
			{
				Loading = false;
			}
		}
		
		/// <summary>
		/// クラン脱退
		/// </summary>
		private IEnumerator PostClanLeave()
		{
			Loading = true;
			try
			{
				using(var req = HttpManager.Instance.Request<ClanLeaveRequest>())
				{
					yield return req.Send();
					// Clearing the clan before SetClanView is what moves the player from home to
					// the lobby.
					myClan = null;
					SetClanView();
				}
			}
			finally
			{
				Loading = false;
			}
		}
		
		/// <summary>
		/// クラン出欠
		/// </summary>
		private IEnumerator PostClanAttendance()
		{
			Loading = true;
			try
			{
				using(var req = HttpManager.Instance.Request<ClanAttendanceRequest>())
				{
					yield return req.Send();
					// The home reload waits until the gift popup is confirmed, and only then
					// refreshes the attendance counts.
					var popup = UIManager.Instance.Popup<ClanAttendanceGiftPopup>().Open();
					popup.OnOK = p => SetClanView();
				}
			}
			finally
			{
				Loading = false;
			}
		}
		
		/// <summary>
		/// クラン出欠情報取得
		/// </summary>
		private IEnumerator GetClanAttendances()
		{
			Loading = true;
			try
			{
				using(var req = HttpManager.Instance.Request<ClanAttendanceInfoRequest>())
				{
					yield return req.Send();
					// The popup receives the weekly bonus list together with the cached clan;
					// closing it with OK reloads the view.
					var popup = UIManager.Instance.Popup<ClanAttendancePopup>().Open(req.Response.clanWeeklyBonuses, myClan);
					popup.OnOK = p => SetClanView();
				}
			}
			finally
			{
				Loading = false;
			}
		}
		
		/// <summary>
		/// クラン募集レイヤー
		/// </summary>
		private void ClanViewLobbyInit()
		{
			// Starts on the normal list with the search list hidden. Sort defaults to member
			// count, descending, the same as GetClanLobby's parameter defaults.
			Find("Lobby/List").SetActive(true);
			Find("Lobby/SearchList").SetActive(false);
			
			page = 0;
			
			clanSort = new ClanSort();
			clanLobby = new ClanLobby();
			clanSearch = new ClanSearch();
			
			clanSort.sortOrder = ClanSortOrder.DESC;
			clanSort.sortOption = ClanSortOption.MEMBER_COUNT;
		}
		
		void SetLobbyButtons()
		{
			// The status button is enabled only while a join request is held in clanLobby.
			bool status = clanLobby.reqeustToJoinClanSummary != null ? true : false;
			(UIManager.Instance.CurrentFooters.Find(p => p.name == "ClanButtons") as ClanButtons).SetButtons();
			(UIManager.Instance.CurrentFooters.Find(p => p.name == "ClanButtons") as ClanButtons).SetStatusButton(status);
		}
		
		/// <summary>
		/// 描画
		/// </summary>
		/// <param name="clanLobby"></param>
		void DrawLobby(ClanLobby clanLobby)
		{
			// Results go to whichever list is active when the response arrives, so a search
			// started just before the list switch still fills the search list.
			if(Find("Lobby/List").activeSelf)
			{
				Find<DataHolder>("Lobby/List/Scroll/Data").Data = clanLobby.clanSummaries;
			}else{
				Find<DataHolder>("Lobby/SearchList/Scroll/Data").Data = clanLobby.clanSummaries;
			}
			Find<UILabel>("Lobby/Frame/Count").text = clanLobby.totalClanCount.ToString();
		}
		
		private void DrawClanList(GameObject go, object value)
		{
			ClanSummary data = value as ClanSummary;
			
			SpriteStyles.LargeTeamLogo(go.Find<UISprite>("Logo"), data.preferedTeam);
			go.Find<UILabel>("Name").text = data.name;
			// The bracketed hex is an NGUI colour tag that tints the "/30" part of the label.
			go.Find<UILabel>("Count").text = data.memberCount.ToString() + "[00C5FEFF]/30";
		}
		
		private void OnCreateClanList(GameObject go){
			// The handler captures the row object and reads its DataHolder at click time, so it
			// picks up whatever summary the row currently shows.
			EventDelegate.Add(go.Find<UIButton>("DetailBtn").onClick, delegate() {
				OnClickDetailBtn(go);
			});
		}
		
		private void OnDragMemberList()
		{
			// More pages are requested only while the server's total is larger than the loaded
			// count. For example, with a total of 45 and 20 loaded, the next page is requested
			// once the panel's vertical constrain offset for the content bounds drops below zero.
			if(clanLobby.totalClanCount > clanLobby.clanSummaries.Count)
			{
				UIScrollView scrollView = Find("Lobby/List").activeSelf ? Find<UIScrollView>("Lobby/List/Scroll") : Find<UIScrollView>("Lobby/SearchList/Scroll");
				if( scrollView.panel.CalculateConstrainOffset( scrollView.bounds.min, scrollView.bounds.max ).y < 0 )
				{
					page++;
					// The next page uses the current search and sort, so paging keeps the same
					// filter.
					StartCoroutine(GetClanLobby(page, clanSearch.searchTeamName, clanSearch.selectTeam, clanSort.sortOption, clanSort.sortOrder));
				}
			}
		}
		
		/// <summary>
		/// 参加ボタン
		/// </summary>
		/// <param name="reqeustToJoinClanSummary"></param>
		private void OnClickJoinBtn(ClanSummary reqeustToJoinClanSummary)
		{
			// The popup's result replaces the pending request, and a null result clears it. If the
			// server joined automatically the player goes straight to the home layer; otherwise
			// only the footer buttons update.
			clanLobby.reqeustToJoinClanSummary = reqeustToJoinClanSummary;
			
			if(reqeustToJoinClanSummary != null && clanLobby.reqeustToJoinClanSummary.autoJoinExecuted)
			{
				SetMenu("Home");
				RefreshClanHome();
			}else{
				SetLobbyButtons();
			}
		}
		
		/// <summary>
		/// ソートボタン
		/// </summary>
		private void OnClickSortBtn()
		{
			PopupState<ClanSort> popup = UIManager.Instance.Popup<ClanLobbySortPopup>().Open(clanSort);
			popup.OnOK = (PopupState p) => {
				// A new sort restarts from page 0 but keeps the current search filter.
				clanSort = popup.ResultParam;
				page = 0;
				StartCoroutine(GetClanLobby(0, clanSearch.searchTeamName, clanSearch.selectTeam, clanSort.sortOption, clanSort.sortOrder));
			};
		}
		
		/// <summary>
		/// 検索ボタン
		/// </summary>
		private void OnClickSearchBtn()
		{
			PopupState<ClanSearch> popup = UIManager.Instance.Popup<ClanSearchPopup>().Open(clanSearch);
			popup.OnOK = (PopupState p) => {
				// The request starts before the lists are toggled, but DrawLobby only checks which
				// list is active once the response arrives, so the results land in the search
				// list.
				clanSearch = popup.ResultParam;
				page = 0;
				
				StartCoroutine(GetClanLobby(0, clanSearch.searchTeamName, clanSearch.selectTeam, clanSort.sortOption, clanSort.sortOrder));
				
				Find("Lobby/List").SetActive(false);
				Find("Lobby/SearchList").SetActive(true);
			};
		}
		
		/// <summary>
		/// 検索キャンセルボタン
		/// </summary>
		private void OnClickSearchCancelBtn()
		{
			Find("Lobby/List").SetActive(true);
			Find("Lobby/SearchList").SetActive(false);
			
			// Only the search filter is cleared; the chosen sort carries over into the reload of
			// the normal list.
			clanSearch.searchTeamName = null;
			clanSearch.selectTeam = null;
			page = 0;
			
			StartCoroutine(GetClanLobby(0, clanSearch.searchTeamName, clanSearch.selectTeam, clanSort.sortOption, clanSort.sortOrder));
		}
		
		/// <summary>
		/// 詳細ボタン
		/// </summary>
		/// <param name="go"></param>
		private void OnClickDetailBtn(GameObject go)
		{
			ClanSummary data = go.GetComponent<DataHolder>().Data as ClanSummary;
			// The popup gets the clicked clan and any pending request. Yes and No both pass the
			// popup's result to OnClickJoinBtn, which decides the outcome.
			PopupState<ClanSummary> popup = UIManager.Instance.Popup<ClanInfoPopup>().Open(data, clanLobby.reqeustToJoinClanSummary);
			popup.OnYes = (PopupState p) => {
				OnClickJoinBtn(popup.ResultParam);
			};
			popup.OnNo = (PopupState p) => {
				OnClickJoinBtn(popup.ResultParam);
			};
		}
		
		/// <summary>
		/// ステータスボタン
		/// </summary>
		public void OnClickStatusClanBtn()
		{
			// Reopens the info popup for the clan the player has already asked to join, with the
			// same handling as a row's detail button.
			PopupState<ClanSummary> popup = UIManager.Instance.Popup<ClanInfoPopup>().Open(clanLobby.reqeustToJoinClanSummary, clanLobby.reqeustToJoinClanSummary);
			popup.OnYes = (PopupState p) => {
				OnClickJoinBtn(popup.ResultParam);
			};
			popup.OnNo = (PopupState p) => {
				OnClickJoinBtn(popup.ResultParam);
			};
		}
		
		/// <summary>
		/// クラン創設
		/// </summary>
		public void OnClickCreateClanBtn()
		{
			// Creating a clan needs team level 10 or higher; lower levels only get the error
			// popup.
			if(CommonData.team.level >= 10)
			{
				PopupState<Clan> popup = UIManager.Instance.Popup<ClanCreatePopup>().Open();
				popup.OnOK = (PopupState p) => {
					// The new clan from the popup is stored before SetClanView, so the view
					// switches to home and loads the summary.
					myClan = popup.ResultParam;
					SetClanView();
				};
			}else{
				UIManager.Instance.Popup<ClanCreateErrorPopup>().Open();
			}
		}
		
		/// <summary>
		/// クラン募集取得
		/// </summary>
		/// <param name="pageIndex"></param>
		/// <param name="clanName"></param>
		/// <param name="preferedTeam"></param>
		/// <param name="sortOption"></param>
		/// <param name="sortOrder"></param>
		private IEnumerator GetClanLobby(int pageIndex = 0, string clanName = null, List<TeamOrigin> preferedTeam = null, ClanSortOption sortOption = ClanSortOption.MEMBER_COUNT, ClanSortOrder sortOrder = ClanSortOrder.DESC)
		{
			Loading = true;
			try
			{
				// Each call replaces clanLobby with the response of just that request, then
				// updates the footer buttons and the active list.
				using(var req = HttpManager.Instance.Request<ClanLobbyRequest>(r => r.Set(pageIndex, clanName, preferedTeam, sortOption, sortOrder)))
				{
					yield return req.Send();
					clanLobby = req.Response;
					
					SetLobbyButtons();
					DrawLobby(clanLobby);
				}
			}
			finally
			{
				Loading = false;
			}
		}
		
		
		private void ClanViewMessageInit()
		{
			// A fresh empty list, so posts or deletes before the first fetch work on this list and
			// not on stale data.
			clanMessageList = new List<ClanMessage>();
			messageSpaceY = 6.0f;
		}
		
		/// <summary>
		/// メッセージ作成時の処理
		/// </summary>
		/// <param name="go"></param>
		private void OnCreateMessage(GameObject go)
		{
			EventDelegate.Add(go.Find<UIButton>("DeleteBtn").onClick, delegate() {
				OnClickDeleteBtn(go);
			});
		}
		
		/// <summary>
		/// 連絡帳押下
		/// </summary>
		private void OnClickMessageBtn()
		{
			// The input is cleared before the board loads; GetClanMessage switches to the Message
			// layer once the messages arrive.
			Find<UIInput>("Message/TextBox").value = string.Empty;
			 
			StartCoroutine("GetClanMessage");
		}
		
		/// <summary>
		/// 連絡帳確定押下
		/// </summary>
		private void OnClickMessageConfirmBtn()
		{
			// An empty input sends nothing.
			if(Find<UIInput>("Message/TextBox").value.Length > 0)
			{
				StartCoroutine(PostClanMessage(Find<UIInput>("Message/TextBox").value));
			}
		}
		
		/// <summary>
		/// 連絡帳更新押下
		/// </summary>
		private void OnClickMessageRefreshBtn()
		{
			StartCoroutine("GetClanMessage");
		}
		
		/// <summary>
		/// 削除ボタン
		/// </summary>
		/// <param name="go"></param>
		private void OnClickDeleteBtn(GameObject go)
		{
			ClanMessage data = go.GetComponent<DataHolder>().Data as ClanMessage;
			
			// The message is identified by the id of the row's bound ClanMessage.
			StartCoroutine(DeleteClanMessage(data.id));
		}
		
		/// <summary>
		/// 連絡帳戻るボタン押下
		/// </summary>
		private void OnClickMessageBackBtn()
		{
			SetMenu("Home");
			RefreshClanHome();
		}
		
		/// <summary>
		/// サイズ計算
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		private Vector2 SizeMessage(object value)
		{
			// The hidden prefab labels are used as a measuring template: they are filled with the
			// message, then read back. Width is the text label's width. Height is messageSpaceY
			// plus the text and date heights, so text 40 and date 20 give 66.
			ClanMessage message = value as ClanMessage;
			
			DateTime createDate;
			Vector2 vector2;
			
			// 時間データを日本時間へ変換
			DateTime start = new DateTime(1970, 1, 1);
			createDate = start.AddMilliseconds(message.createdDtm).AddHours(9);
			
			Find<UILabel>("Message/Prefabs/MessageBox/Date").text = string.Format("[{0:MM/dd HH:mm}]", createDate);
			Find<UILabel>("Message/Prefabs/MessageBox/Name").text = message.registeredUserName;
			Find<UILabel>("Message/Prefabs/MessageBox/Text").text = message.message;
			
			vector2 = new Vector2();
			vector2.x = Find<UILabel>("Message/Prefabs/MessageBox/Text").localSize.x;
			vector2.y = messageSpaceY + Find<UILabel>("Message/Prefabs/MessageBox/Text").localSize.y + Find<UILabel>("Message/Prefabs/MessageBox/Date").localSize.y;
			
			return vector2;
		}
		
		/// <summary>
		/// 連絡帳描画
		/// </summary>
		/// <param name="go"></param>
		/// <param name="value"></param>
		private void DrawMessage(GameObject go, object value)
		{
			ClanMessage message = value as ClanMessage;
			
			DateTime createDate;
			
			// 時間データを日本時間へ変換
			DateTime start = new DateTime(1970, 1, 1);
			createDate = start.AddMilliseconds(message.createdDtm).AddHours(9);
			
			go.Find<UILabel>("Date").text = string.Format("[{0:MM/dd HH:mm}]", createDate);
			go.Find<UILabel>("Name").text = message.registeredUserName;
			go.Find<UILabel>("Text").text = message.message;
			
			// A row is deletable when the player wrote it or is master or sub-master; everyone
			// else's rows hide the delete button.
			bool deletable = CommonData.user.id != message.registeredUserId && myClan.clanPosition != ClanPosition.MASTER && myClan.clanPosition != ClanPosition.SUB_MASTER ? false : true;
			Color32 nameColor = CommonData.user.id != message.registeredUserId ? new Color32(255, 255, 255, 255) : new Color32(255, 255, 0, 255);
			Color32 textColor = CommonData.user.id != message.registeredUserId ? new Color32(180,180, 180, 255) : new Color32(0, 176, 255, 255);
			
			go.Find("DeleteBtn").SetActive(deletable);
			go.Find<UILabel>("Name").color = nameColor;
			go.Find<UILabel>("Text").color = textColor;
		}
		
		/// <summary>
		/// メッセージ情報取得
		/// </summary>
		private IEnumerator GetClanMessage()
		{
			Loading = true;
			try
			{
				using(var req = HttpManager.Instance.Request<ClanMessagesRequest>())
				{
					yield return req.Send();
					clanMessageList = req.Response.messages;
					// Sorting by id descending puts the newest first; ids 3, 7, 5 become 7, 5, 3.
					// Layer switch and data binding come after the sort.
					clanMessageList.Sort((x,y)=>y.id.CompareTo(x.id));
					SetMenu("Message");
					Find<DataHolder>("Message/List/Scroll/Data").Data = clanMessageList;
				}
			}
			finally
			{
				Loading = false;
			}
		}
		
		/// <summary>
		/// メッセージ確定押下
		/// </summary>
		/// <param name="message"></param>
		private IEnumerator PostClanMessage(string message)
		{
			Loading = true;
			try
			{
				using(var req = HttpManager.Instance.Request<ClanMessagePostRequest>(r => r.Set(message)))
				{
					yield return req.Send();
					// The posted message is added and the list re-sorted, then rebound, and the
					// panel scrolls to the new message's index after sorting.
					clanMessageList.Add(req.Response);
					clanMessageList.Sort((x, y) => y.id.CompareTo(x.id));
					Find<DataHolder>("Message/List/Scroll/Data").Data = clanMessageList;
					Find<DataWrapScrollPanel>("Message/List/Scroll/Data").EnsureItemVisible(clanMessageList.IndexOf(req.Response));
				}
			}
			finally
			{
				Loading = false;
			}
		}
		
		/// <summary>
		/// メッセージ削除
		/// </summary>
		/// <param name="messageId"></param>
		private IEnumerator DeleteClanMessage(long messageId)
		{
			Loading = true;
			try
			{
				using(var req = HttpManager.Instance.Request<ClanMessageRequest>(r => r.Set(messageId)))
				{
					yield return req.Send();
					// Removes the local copy matching the deleted id, then re-sorts. If no message
					// matches, Find returns null and Remove changes nothing.
					clanMessageList.Remove(clanMessageList.Find(l => l.id.Equals(messageId)));
					clanMessageList.Sort((x, y) => y.id.CompareTo(x.id));
				}
			}
			finally
			{
				Loading = false;
			}
		}
	}
}
