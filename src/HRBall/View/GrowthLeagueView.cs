using Valvador.UI;
using HRBall.DataModel;

namespace HRBall.View
{
	/// <summary>
	/// Growth league screen: fetches the schedule from the server and shows it on its schedule page.
	/// </summary>
	public class GrowthLeagueView : UIView
	{
		/// <summary>
		/// The page the schedule is drawn on (set on the prefab).
		/// </summary>
		public GrowthLeagueSchedulePage schedulePage;

		public void Show()
		{
			SoundManager.Instance.PlayBgm(BgmKey);
			ShowLayer();
			RefreshSchedule();
		}

		/// <summary>
		/// Asks the server for the schedule again and redraws the page with it.
		/// </summary>
		public void RefreshSchedule()
		{
			UIManager.Instance.WaitForResponse<GrowthLeagueSchedule>(HttpApi.Call("GetGrowthLeagueSchedule"), schedulePage.Show);
		}

		public GrowthLeagueSchedule GrowthLeagueSchedule()
		{
			return schedulePage.GetSchedule();
		}
	}
}
