/*
 * Footer layer for the team facilities view. SetButton switches between a friend's facilities,
 * with only the friend button, and the player's own, with the report and parts buttons. The
 * refresh button reloads the lobby of the current view, which must be a TeamFacilitiesView.
 */
using Valvador.Data;
using Valvador.UI;
using UnityEngine;
using HRBall.Common;
using HRBall.Popup;
using HRBall.View;
using TelreLor.View;

namespace HRBall.Layer
{
	public class FacilitiesFriendButtons : UILayer
	{
		//--Properties
		public override UILayerTypes LayerType
		{
			get { return UILayerTypes.Footer; }
		}
		
		protected override void OnShow()
		{
		}
		
		//--Methodss
		public void OnClickRefreshBtn()
		{
			Debug.Log(UIManager.Instance.CurrentView as TeamFacilitiesView);
			(UIManager.Instance.CurrentView as TeamFacilitiesView).RefreshLobby();
		}

		public void SetButton(bool isFriends)
		{
			// True shows only FriendBtn; false shows ReportBtn and PartsBtn and hides FriendBtn.
			if (isFriends)
			{
				Find("ReportBtn").SetActive(false);
				Find("PartsBtn").SetActive(false);
				Find("FriendBtn").SetActive(true);

			}
			else
			{
				Find("ReportBtn").SetActive(true);
				Find("PartsBtn").SetActive(true);
				Find("FriendBtn").SetActive(false);

			}

		}

		public void OnClickFriend()
		{
			UIManager.Instance.View<FriendView>().Show();
		}
	}
}
