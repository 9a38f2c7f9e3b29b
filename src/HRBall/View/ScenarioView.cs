using System.Collections.Generic;
using UnityEngine;
using Valvador.UI;
using HRBall.DataModel;
using HRBall.Popup;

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
			UIManager.Instance.WaitForResponse<ScenarioMap>(HttpApi.Call("GetScenarioMap", "difficulty", difficulty), SetMap);
		}

		/// <summary>
		/// Shows the board: its stage and points, and each slot (named by its number) with its scenario's name.
		/// </summary>
		private void SetMap(ScenarioMap map)
		{
			this.map = map;
			Find<UILabel>("Stage").text = map.stage.ToString();
			Find<UILabel>("StagePoint").text = map.stagePoint.ToString();
			Find<UILabel>("ShopPoint").text = map.shopPoint.ToString();
			foreach (ScenarioSlot slot in map.slots) {
				Find<UILabel>("Slots/{0}/Name", slot.slotNum).text = slot.scenarioDatas[0].name;
				CommonData.scenarioSlots[slot.slotNum] = slot;
			}
		}

		/// <summary>
		/// A slot of the board tapped: its difficulty select popup.
		/// </summary>
		public void OnClickSlot(GameObject sender)
		{
			UIManager.Instance.Popup<ScenarioDifficultySelectPopup>().Open(map.slots.Find(s => s.slotNum.ToString() == sender.name));
		}

		public List<ScenarioSlot> SlotsData()
		{
			return map == null ? null : map.slots;
		}
	}
}
