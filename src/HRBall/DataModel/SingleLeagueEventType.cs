/*
 * Kinds of single-league events.
 */
namespace HRBall.DataModel
{
	public enum SingleLeagueEventType
	{
		REWARD_EVENT,
		BALL_COST_EVENT,
		PLAYER_EXP_EVENT
	}
}
