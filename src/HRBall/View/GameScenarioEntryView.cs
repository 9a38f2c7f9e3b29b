using Valvador.UI;
using HRBall.DataModel;

namespace HRBall.View
{
	/// <summary>
	/// The view the loading scene opens for a scenario game: builds the match state from the
	/// start reply and shows the scenario play view with both.
	/// </summary>
	public class GameScenarioEntryView : UIView
	{
		public void Show(ScenarioGameData scenarioGameData)
		{
			IngameState ingameState = new IngameState();
			ingameState.Initialize(scenarioGameData.ingame);
			UIManager.Instance.View<GameTacticsScenarioPlayView>().Show(scenarioGameData, ingameState);
		}
	}
}
