/*
 * Ranks players in ten grades, valued 1 for NORMAL through 10 for ULTIMATE_LEGEND. Each grade
 * declares through attributes its effect name, maximum level, sub-skill slot count, highest
 * sub-skill grade, display text and short code. Maximum level rises by 10 per grade up to HERO's
 * 50, then by 20 per grade, reaching 150.
 */
namespace HRBall.DataModel
{
	public enum PlayerGrade
	{
		/// <summary>
		/// NORMAL starts at 1, so the default value 0 matches no grade.
		/// </summary>
		[PlayerGradeEffect("Effect01")]
		[PlayerGradeInfo(MaxLevel = 10, SubSkillSlot = 1, MaxSubSkillGrade = 1)]
		[Text("Normal")]
		[Code("N")]
		NORMAL = 1,

		[PlayerGradeEffect("Effect01")]
		[PlayerGradeInfo(MaxLevel = 20, SubSkillSlot = 1, MaxSubSkillGrade = 2)]
		[Text("Rare")]
		[Code("R")]
		RARE,

		[PlayerGradeEffect("Effect02")]
		[PlayerGradeInfo(MaxLevel = 30, SubSkillSlot = 2, MaxSubSkillGrade = 3)]
		[Text("Elite")]
		[Code("E")]
		ELITE,

		[PlayerGradeEffect("Effect02")]
		[PlayerGradeInfo(MaxLevel = 40, SubSkillSlot = 2, MaxSubSkillGrade = 4)]
		[Text("Super Elite")]
		[Code("SE")]
		SUPER_ELITE,

		[PlayerGradeEffect("Effect03")]
		[PlayerGradeInfo(MaxLevel = 50, SubSkillSlot = 3, MaxSubSkillGrade = 5)]
		[Text("Hero")]
		[Code("H")]
		HERO,

		/// <summary>
		/// SUPER_HERO and LEGEND both have 4 sub-skill slots, and the last three grades all have 5.
		/// MaxSubSkillGrade still rises by one at every grade, from 1 to 10.
		/// </summary>
		[PlayerGradeEffect("Effect03")]
		[PlayerGradeInfo(MaxLevel = 70, SubSkillSlot = 4, MaxSubSkillGrade = 6)]
		[Text("Super Hero")]
		[Code("SH")]
		SUPER_HERO,

		[PlayerGradeEffect("Effect03")]
		[PlayerGradeInfo(MaxLevel = 90, SubSkillSlot = 4, MaxSubSkillGrade = 7)]
		[Text("Legend")]
		[Code("L")]
		LEGEND,

		[PlayerGradeEffect("Effect03")]
		[PlayerGradeInfo(MaxLevel = 110, SubSkillSlot = 5, MaxSubSkillGrade = 8)]
		[Text("Super Legend")]
		[Code("SL")]
		SUPER_LEGEND,

		[PlayerGradeEffect("Effect03")]
		[PlayerGradeInfo(MaxLevel = 130, SubSkillSlot = 5, MaxSubSkillGrade = 9)]
		[Text("Master Legend")]
		[Code("ML")]
		MASTER_LEGEND,

		[PlayerGradeEffect("Effect03")]
		[PlayerGradeInfo(MaxLevel = 150, SubSkillSlot = 5, MaxSubSkillGrade = 10)]
		[Text("Ultimate Legend")]
		[Code("UL")]
		ULTIMATE_LEGEND,
	}
}
