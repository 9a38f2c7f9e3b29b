using Valvador.UI;
using HRBall.DataModel;

namespace HRBall.View
{
	/// <summary>
	/// Growth league screen: fetches the schedule from the server and shows it on its schedule page.
	/// </summary>
	public class GrowthLeagueView : UIView
	{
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
			if (schedulePage == null)
				schedulePage = Find<GrowthLeagueSchedulePage>("SchedulePage") ?? gameObject.AddComponent<GrowthLeagueSchedulePage>();
			UIManager.Instance.WaitForResponse<GrowthLeagueSchedule>(HttpApi.Call("GetGrowthLeagueSchedule"), schedulePage.Show);
		}

		public GrowthLeagueSchedule GrowthLeagueSchedule()
		{
			return schedulePage == null ? null : schedulePage.GetSchedule();
		}
	}
}
