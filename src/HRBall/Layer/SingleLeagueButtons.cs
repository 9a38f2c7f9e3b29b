/*
 * Footer layer for single league mode; its handlers open the lineup, inventory, schedule, record
 * and reward screens, and a coroutine fetches standings from the server before it opens the
 * standing popup.
 */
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
		/// Fetches standings, then opens the standing popup for the stat type. isMain is
		/// true only for the six stat types listed.
		/// </summary>
		IEnumerator GetSingleStandings(PlayerStatType playerStatType)
		{
			using (HttpRequest data = HttpApi.Call("GetSingleStandings"))
			{
				Loading = true;
				yield return StartCoroutine(data.Send());

				if (data.IsError)
				{
					HRBall.Common.HRBallUIManager.HandleHttpError(data);
					Loading = false;
					yield break;
				}
				StandingData standingData = data.DictPrm<StandingData>("standingData");
				bool isMain = false;
				// Example: HR sets isMain to true, while any type not listed in these cases leaves
				// it false.
				switch (playerStatType)
				{
					case PlayerStatType.RBI:
					case PlayerStatType.BA:
					case PlayerStatType.HR:
					case PlayerStatType.R:
					case PlayerStatType.SB:
					case PlayerStatType.H:
						isMain = true;
						break;
				}
				// Waits on the popup's own coroutine, so Loading stays true until the popup's
				// coroutine finishes.
				yield return StartCoroutine(SingleStandingPopup.Open(playerStatType, standingData, isMain));
			}
			Loading = false;
			yield return null;
		}	}
}
