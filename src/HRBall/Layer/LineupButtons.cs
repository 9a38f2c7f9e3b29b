/*
 * Footer layer with one button, which opens the scenario view at easy difficulty, passing null and
 * false.
 */
using Valvador;
using Valvador.UI;
using HRBall.Popup;
using HRBall.View;

namespace HRBall.Layer
{
	public class LineupButtons : UILayer
	{
		public override UILayerTypes LayerType
		{
			get { return UILayerTypes.Footer; }
		}

		public void OnClickScenarioTop()
		{
			UIManager.Instance.View<ScenarioView>().Show(null, false, DataModel.ScenarioDifficulty.EASY);
		}


	}
}
