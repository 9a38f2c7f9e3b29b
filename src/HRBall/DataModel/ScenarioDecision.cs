/*
 * Scenario judgement levels, with NONE as value 0.
 */
namespace HRBall.DataModel
{
	public enum ScenarioDecision
	{
		NONE,
		BAD,
		GOOD,
		PERFECT,
	}
}
