/*
 * Action kinds that scenario items perform.
 */
namespace HRBall.DataModel
{
	public enum ScenarioItemAction
	{
		THROW_DICE,
		RESET_PLAYER_COOLTIME,
	}
}
