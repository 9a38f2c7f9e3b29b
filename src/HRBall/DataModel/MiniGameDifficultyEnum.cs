/*
 * Mini game difficulty levels with explicit values 0 to 3, so EASY is the default.
 */
namespace HRBall.DataModel
{
	public enum MiniGameDifficultyEnum
	{
		EASY = 0,
		NORMAL = 1,
		HARD = 2,
		BONUS = 3
	}
}
