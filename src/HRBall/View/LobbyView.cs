using Valvador.UI;
using HRBall.DataModel;
using HRBall.Popup;

namespace HRBall.View
{
	/// <summary>
	/// The lobby (home) view: shows the lobby status the server sends (badges, open events) and
	/// opens the popups its buttons name. The menu, the link targets and the lobby buttons call it.
	/// </summary>
	public class LobbyView : UIView
	{
		/// <summary>
		/// The last lobby status from the server.
		/// </summary>
		Lobby lobby;

		/// <summary>
		/// True while the lobby was opened by a push notification, so a link it carries is followed.
		/// </summary>
		public bool IsMovePushAction { get; set; }

		/// <summary>
		/// True when a friend request waits (the friend button's badge).
		/// </summary>
		public bool friendNotify { get { return lobby != null && lobby.friendNotify; } }

		/// <summary>
		/// The lobby's first show brings the home data (user, team, players) from the server.
		/// </summary>
		protected override void OnFirstShow()
		{
			StartCoroutine(HRBall.Common.HRBallUIManager.SyncAll(this, null));
		}

		/// <summary>
		/// Shows the lobby and fetches its status.
		/// </summary>
		public void Show()
		{
			ShowLayer();
			UIManager.Instance.WaitForResponse<Lobby>(HttpApi.GetMenuButtonPopupData(), delegate(Lobby res)
			{
				lobby = res;
				SetEmblemBadge();
			});
		}

		/// <summary>
		/// Shows the new-title badge on the emblem while the lobby status has one.
		/// </summary>
		public void SetEmblemBadge()
		{
			Find("EmblemBtn/Badge").SetActive(lobby != null && lobby.newTitle);
		}

		public void OnClickGiftBtn()
		{
			PresentPopup.Open();
		}

		public void OnClickMissionBtn()
		{
			MissionPopup.Open();
		}

		public void OnClickMyTeamInfoPopup()
		{
			TeamInfoPopup.Open();
		}

		public void OnClickSpecialAttendanceBtn()
		{
			ApiCallPass.GetSpecialAttendance(res => UIManager.Instance.Popup<AttendanceSpecialPopup>().Open(res));
		}

		public void OnClickSpecialBuyBtn1()
		{
			UIManager.Instance.Popup<GoodsShopPackagePopup>().Open(PackageProductType.PLATINUM_PACKAGE);
		}

		public void OnClickSpecialBuyBtn2()
		{
			UIManager.Instance.Popup<GoodsShopPackagePopup>().Open(PackageProductType.DIAMOND_PACKAGE);
		}
	}
}
