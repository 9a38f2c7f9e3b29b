/*
 * Player states, with NORMAL as the default value 0.
 */
namespace HRBall.DataModel
{
	public enum PlayerStatus
	{
		NORMAL,
		TRADE_REGISTERED,
		TRADE_CONFIRM_WAIT,
		VETERAN,
		TRAINING,
		GROWTH_LEAGUE,
		SPECIAL_ATTENDANCE_CONFIRM_WAIT,
		BEFORE_CREATED,
		LIMITBREAK,
	}
}
