using System.Collections;
using Valvador;
using Valvador.UI;
using Valvador.Http;
using HRBall.DataModel;
using HRBall.Popup;
using HRBall.View;

namespace HRBall.Layer
{
	public class SingleLeagueButtons : UILayer
	{
		public override UILayerTypes LayerType
		{
			get { return UILayerTypes.Footer; }
		}

		public void OnClickLineup()
		{
			LineupView.ShowLineup();
		}

		public void OnClickInventory()
		{
			UIManager.Instance.View<InventoryView>().Show();
		}

		/// <summary>
		/// Requires a SingleLeagueView as the current view, or the cast yields null.
		/// </summary>
		public void OnClickSchedule()
		{
			(UIManager.Instance.CurrentView as SingleLeagueView).ShowSchedulePopup();
		}

		public void OnClickRecord()
		{
			TeamInfoRecordPopup.Open();
		}

		public void OnClickReward()
		{
			UIManager.Instance.Popup<SingleLeaguePreviewRewardPopup>().Open();
		}


		/// <summary>
		/// Fetches standings, stores them in UserInfo, then opens the standing popup. isMain is
		/// true only for the six stat types listed.
		/// </summary>
		IEnumerator GetSingleStandings(PlayerStatType playerStatType)
		{
			using (HttpRequest data = HttpRequest.Create("singleTourny/getSingleStandings"))
			{
				Loading = true;
				yield return StartCoroutine(data.ExecuteAndGetResponse<SingleLeagueResponse.GetSingleStandingsResponse>());

				// On a failed result, show the server message, clear loading and stop before
				// anything is stored.
				if (data.Response.CheckResult() == false)
				{
					data.Response.DisplayMessage();
					Loading = false;
					yield break;
				}
				SingleLeagueResponse.GetSingleStandingsResponse get_single_standings_response = data.Response as SingleLeagueResponse.GetSingleStandingsResponse;
				UserInfo.Instance.StandingData = get_single_standings_response.standingData;
				bool isMain = false;
				switch (playerStatType)
				{
					case PlayerStatType.ammount:
					case PlayerStatType.average:
					case PlayerStatType.homerun:
					case PlayerStatType.runs:
					case PlayerStatType.stolen:
					case PlayerStatType.wholeHits:
						isMain = true;
						break;
				}
				// Waits for the popup while the request is still open and loading is still set.
				yield return StartCoroutine(SingleStandingPopup.Open(playerStatType, UserInfo.Instance.StandingData, isMain));
			}
			Loading = false;
			yield return null;
		}	}
}
