/*
 * Factors for single-league season rewards.
 */
namespace HRBall.DataModel
{
	public enum SingleLeagueSeasonRewardFactorType
	{
		FIRST_TEAM,
		SECOND_TEAM,
		THIRD_TEAM,
		FOURTH_TEAM,
		MVP,
		STAT_TOP1_BATTER,
		STAT_TOP1_PITCHER,
	}
}
