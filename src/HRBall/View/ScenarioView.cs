using System.Collections.Generic;
using Valvador.UI;
using HRBall.DataModel;

namespace HRBall.View
{
	/// <summary>
	/// Scenario board screen: fetches the board of a difficulty from the server and keeps its slots
	/// and ball cost for the item popups.
	/// </summary>
	public class ScenarioView : UIView
	{
		private ScenarioMap map;

		/// <summary>
		/// Balls one dice throw or item costs on the current board.
		/// </summary>
		public int ballCost
		{
			get { return map == null ? 0 : map.ballCost; }
		}

		/// <summary>
		/// clearSlotNum and star come from the game just played (null and false when none was).
		/// </summary>
		public void Show(int? clearSlotNum, bool star, ScenarioDifficulty difficulty)
		{
			SoundManager.Instance.PlayBgm(BgmKey);
			ShowLayer();
			UIManager.Instance.WaitForResponse<ScenarioMap>(HttpApi.Call("GetScenarioMap", "difficulty", difficulty), m => map = m);
		}

		public List<ScenarioSlot> SlotsData()
		{
			return map == null ? null : map.slots;
		}
	}
}
