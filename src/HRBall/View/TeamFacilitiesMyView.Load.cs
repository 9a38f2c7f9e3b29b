using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Valvador.Http;
using Valvador.UI;
using HRBall.Common;
using HRBall.DataModel;
using HRBall.Popup;

namespace HRBall.View
{
	/// <summary>
	/// The server calls of the own team's facilities screen.
	/// </summary>
	public partial class TeamFacilitiesMyView
	{
		/// <summary>
		/// Fetches the facility lobby before the view is shown, keeps it in facilityData, then shows the view
		/// (Show renders from it). A failed call goes to the game's error handling.
		/// </summary>
		static IEnumerator LoadFacilities(long userId)
		{
			try
			{
				using (HttpRequest request = HttpApi.Call("GetTeamFacilitiesLobby", "userId", userId))
				{
					yield return request.Send();
					if (!request.IsSuccess)
					{
						HRBallUIManager.HandleHttpError(request);
						yield break;
					}
					facilityData = request.ResponseJson<TeamFacilityLobby>();
					UIManager.Instance.View<TeamFacilitiesMyView>().Show();
				}
			}
			finally
			{
				UIManager.Instance.CurrentView.Loading = false;
			}
		}

		/// <summary>
		/// Fetches the facility lobby again and renders the whole screen from it.
		/// </summary>
		IEnumerator LoadFacilitiesLobby(long userId)
		{
			Loading = true;
			try
			{
				using (HttpRequest request = HttpApi.Call("GetTeamFacilitiesLobby", "userId", userId))
				{
					yield return request.Send();
					if (!request.IsSuccess)
					{
						HRBallUIManager.HandleHttpError(request);
						yield break;
					}
					Show(request.ResponseJson<TeamFacilityLobby>());
				}
			}
			finally
			{
				Loading = false;
			}
		}

		/// <summary>
		/// A facility under construction: fetches the friends asked to help build it and opens the help call popup.
		/// </summary>
		IEnumerator GetAssistedFriendList(TeamFacilitySlot slot, TeamFacility facility, bool isBatter)
		{
			Loading = true;
			try
			{
				using (HttpRequest request = HttpApi.Call("GetFacilityAssist", "slot", (int)slot))
				{
					yield return request.Send();
					if (!request.IsSuccess)
					{
						HRBallUIManager.HandleHttpError(request);
						yield break;
					}
					UIManager.Instance.Popup<TFHelpCallPopup>().Open(slot, facility, request.DictPrm<List<BuildAssistProgress>>("facilityAssistProgress"), isBatter);
				}
			}
			finally
			{
				Loading = false;
			}
		}

		/// <summary>
		/// A finished construction: tells the server and draws the facility as the server now has it.
		/// </summary>
		IEnumerator BuildCompleteFacility(TeamFacilitySlot slot, Transform facilityObject)
		{
			Loading = true;
			try
			{
				using (HttpRequest request = HttpApi.Call("PostTeamFacilitiesBuildComplete", "slot", slot))
				{
					yield return request.Send();
					if (!request.IsSuccess)
					{
						HRBallUIManager.HandleHttpError(request);
						yield break;
					}
					RenderFacility(facilityObject, request.ResponseJson<TeamFacility>());
				}
			}
			finally
			{
				Loading = false;
			}
		}
	}
}
