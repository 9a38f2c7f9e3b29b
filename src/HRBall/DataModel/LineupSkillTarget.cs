/*
 * Names the three lineup skill targets, BATTER, PITCHER and COMMON, each with a position
 * localization key; COMMON uses the "all" key.
 */
namespace HRBall.DataModel
{
	public enum LineupSkillTarget
	{
		[LocalizationAttribute("common_position_batter", new object[0])]
		BATTER,
		[LocalizationAttribute("common_position_pitcher", new object[0])]
		PITCHER,
		[LocalizationAttribute("common_position_all", new object[0])]
		COMMON
	}
}
