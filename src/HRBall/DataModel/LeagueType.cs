/*
 * Names three league types: Single is 0, Growth 1 and Ranking 2.
 */
namespace HRBall.DataModel
{
	public enum LeagueType
	{
		Single,
		Growth,
		Ranking
	}
}
