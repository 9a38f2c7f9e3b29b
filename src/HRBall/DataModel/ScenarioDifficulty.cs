/*
 * Scenario difficulty levels valued 0 to 2.
 */
namespace HRBall.DataModel
{
	public enum ScenarioDifficulty
	{
		EASY,
		NORMAL,
		HARD,
	}
}
