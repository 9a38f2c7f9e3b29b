/*
 * Player filter choices tagged by group; All carries both the Batter and Pitcher tags.
 */
namespace HRBall.DataModel
{
	public enum PlayerFilterType
	{
		[Batter][Pitcher]
		All,
		[Batter]
		Batter,
		[Pitcher]
		Pitcher,
		[Pitcher]
		StartingPitcher,
		[Pitcher]
		ReliefPitcher,
	}
}
