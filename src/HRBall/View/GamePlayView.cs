using Valvador.UI;
using HRBall.DataModel;

namespace HRBall.View
{
	/// <summary>
	/// The view a plate appearance plays on after its tactics are chosen; its next tap brings the
	/// tactics view back as that view was left.
	/// </summary>
	public class GamePlayView : UIView
	{
		private IngameState ingameState;

		public void Show(IngameState ingameState, bool showResult)
		{
			this.ingameState = ingameState;
			ShowLayer();
		}

		public void ShowTacticsPlayView()
		{
			UIManager.Instance.View<GameTacticsPlayView>().ShowLayer();
		}
	}
}
