/*
 * Sub-skill reward write states.
 */
namespace HRBall.DataModel
{
	public enum SingleLeagueSubSkillRewardStatus
	{
		OVER_WRITE,
		WRITE,
		COMPLETE,
	}
}
