/*
 * Targets an order skill can apply to, from BATTER (0) to MAIN_PLAYER (3).
 */
namespace HRBall.DataModel
{ 
	public enum OrderSkillTarget
	{
		BATTER,
		PITCHER,
		COMMON,
		MAIN_PLAYER
	}
}
