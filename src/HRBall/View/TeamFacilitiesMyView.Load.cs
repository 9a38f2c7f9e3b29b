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
				yield return HttpApi.Send<TeamFacilityLobby>(HttpApi.Call("GetTeamFacilitiesLobby", "userId", userId), lobby =>
				{
					facilityData = lobby;
					UIManager.Instance.View<TeamFacilitiesMyView>().Show();
				}, HRBallUIManager.HandleHttpError);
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
				yield return HttpApi.Send<TeamFacilityLobby>(HttpApi.Call("GetTeamFacilitiesLobby", "userId", userId), lobby => Show(lobby), HRBallUIManager.HandleHttpError);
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
				yield return HttpApi.Send<HttpRequest>(HttpApi.Call("GetFacilityAssist", "slot", (int)slot), request =>
					UIManager.Instance.Popup<TFHelpCallPopup>().Open(slot, facility, request.DictPrm<List<BuildAssistProgress>>("facilityAssistProgress"), isBatter), HRBallUIManager.HandleHttpError);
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
				yield return HttpApi.Send<TeamFacility>(HttpApi.Call("PostTeamFacilitiesBuildComplete", "slot", slot), facility => RenderFacility(facilityObject, facility), HRBallUIManager.HandleHttpError);
			}
			finally
			{
				Loading = false;
			}
		}

		/// <summary>
		/// The built training centre: its upgrade at the property data's cost for its level (trainingCenterUpgradeCost),
		/// none past the top level; once the popup closes, the lobby is fetched again.
		/// </summary>
		IEnumerator GetTrainingCenterCostProperty()
		{
			TrainingCenter trainingCenter = teamFacilityLobbyData.trainingCenter;
			TrainingCenterUpgradeCostProperty property = CommonData.propertyData.trainingCenterUpgradeCost[trainingCenter.trainingCenterLevel];
			UIManager.Instance.Popup<TFTrainingCampPopup>().Open(trainingCenter, property, teamFacilityLobbyData.maxLevel).OnClose = p => StartCoroutine(LoadFacilitiesLobby(-1));
			yield break;
		}

		/// <summary>
		/// A finished training centre upgrade: tells the server and draws the centre as the server now has it.
		/// </summary>
		IEnumerator TrainingCenterBuildComplete()
		{
			Loading = true;
			try
			{
				yield return HttpApi.Send<TrainingCenter>(HttpApi.Call("PostTeamFacilitiesTrainingCenterBuildComplete"), trainingCenter =>
				{
					teamFacilityLobbyData.trainingCenter = trainingCenter;
					RenderTrainingCenter();
				}, HRBallUIManager.HandleHttpError);
			}
			finally
			{
				Loading = false;
			}
		}
	}
}
