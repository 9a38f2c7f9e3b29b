/*
 * Turns a MainSkillGrade into localized text, mapping copper through diamond to keys
 * common_mainSkillGrade_01 to _06 in that order. Any other grade returns null, not an empty
 * string.
 */
namespace HRBall.DataModel
{
	public static class MainSkillGradeUtils
	{
		public static string ToLocalizedString (this MainSkillGrade grade)
		{
			switch (grade)
			{
				case MainSkillGrade.COPPER:		return Localization.Get("common_mainSkillGrade_01");
				case MainSkillGrade.BRONZE:		return Localization.Get("common_mainSkillGrade_02");
				case MainSkillGrade.SILVER:		return Localization.Get("common_mainSkillGrade_03");
				case MainSkillGrade.GOLD:		return Localization.Get("common_mainSkillGrade_04");
				case MainSkillGrade.PLATINUM:	return Localization.Get("common_mainSkillGrade_05");
				case MainSkillGrade.DIAMOND:	return Localization.Get("common_mainSkillGrade_06");
			}

			return null;
		}
	}
}
