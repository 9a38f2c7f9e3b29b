/*
 * Kinds of single-league missions, which are team stats and rank.
 */
namespace HRBall.DataModel
{
	public enum SingleLeagueMissionEnum
	{
		LEAGUE_RANK,
		TEAM_BATTING_AVERAGE,
		TEAM_ERA,
		STATS_LEADER_COUNT,
		TEAM_HR,
		TEAM_SB,
		TEAM_K,
		TEAM_SV,
		TEAM_RUNS,
	}
}
