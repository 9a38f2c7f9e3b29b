/*
 * Scenario event states: OPEN and MARKET_OPEN.
 */
namespace HRBall.DataModel
{
	public enum ScenarioEventStatus
	{
		OPEN, MARKET_OPEN
	}
}
