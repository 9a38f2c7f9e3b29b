/*
 * Footer layer for the scenario screen with three buttons: clear scenario, event order (the EVENT
 * lineup) and point shop, whose visibility SetButtons controls.
 */
using Valvador;
using Valvador.UI;
using HRBall.Popup;
using HRBall.View;
using HRBall.DataModel;
using System.Collections.Generic;

namespace HRBall.Layer
{
	public class ScenarioButtons : UILayer
	{
		public override UILayerTypes LayerType
		{
			get { return UILayerTypes.Footer; }
		}

		public void OnClickClearScenarioButton()
		{
			// The current view must be a ScenarioView, or the as-cast yields null and this line
			// throws.
			List<ScenarioSlot> failedSlots = (UIManager.Instance.CurrentView as ScenarioView).SlotsData();
			UIManager.Instance.Popup<ScenarioMapClearPopup>().Open();
		}

		public void OnClickEventOrderButton()
		{
			LineupView.ShowLineup(LineupType.EVENT);
		}

		public void OnClickPTShopButtonn()
		{
			UIManager.Instance.Popup<ScenarioPointShopPopup>().Open();
		}

		/// <summary>
		/// Each flag toggles the Col child of its button; since all three default to false,
		/// SetButtons() with no arguments hides all three.
		/// </summary>
		public void SetButtons(bool isClearScenarioButton = false, bool isEventOrderButton = false, bool isPTShopButton = false)
		{
			Find("ClearScenarioButton/Col").SetActive(isClearScenarioButton);
			Find("EventOrderButton/Col").SetActive(isEventOrderButton);
			Find("PTShopButton/Col").SetActive(isPTShopButton);
		}
	}
}
