/*
 * Names six main skill grades, whose implicit values rise from COPPER at 0 to DIAMOND at 5 in
 * declared order.
 */
namespace HRBall.DataModel
{
	public enum MainSkillGrade
	{
		COPPER,
		BRONZE,
		SILVER,
		GOLD,
		PLATINUM,
		DIAMOND
	}
}
