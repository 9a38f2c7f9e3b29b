/*
 * Growth-league enums: season grades F to S, per-game grades whose Text attributes hold icon keys,
 * training choices with fixed values 0 to 3, and training reward kinds.
 */
using UnityEngine;
using HRBall.Common;

namespace HRBall.DataModel {
	// 成長リーグ評価グレード
	public enum GrowthLeagueEvaluationGrade
	{
		F,
		C,
		B,
		A,
		S
	}
	
	// 成長リーグ1試合の評価
	public enum GrowthLeagueGameEvaluationGrade
	{
		[Text("icon_evaluation_01")]
		GOOD,
		[Text("icon_evaluation_02")]
		NORMAL,
		[Text("icon_evaluation_03")]
		BAD
	}


	// 0:チーム練習
	// 1:選手休憩
	// 2:個人練習
	// 3:個人特別練習
	public enum GrowthLeagueTraining {
		/// <summary>
		/// Explicit values keep these codes stable if members are reordered.
		/// </summary>
		TEAM_TRAINING = 0,
		BREAK = 1,
		PERSONAL_TRAINING = 2,
		PERSONAL_SPECIAL_TRAINING = 3
	}

    public enum GrowthLeagueTrainingRewardEnum{
        EXTRA_EVALUATION_POINT,
        NEXT_STAGE_PLAYER_ALL_ABILITY_UP,
        EXTRA_EXP,
        RARE_PLAYER,
        ELITE_PLAYER,
        SUPER_ELITE_PLAYER,
        HERO_PLAYER,
        SUB_SKILL_BOOK_4,
        TEAM_FACILITY_PARTS_CUBE,
        NEXT_STAGE_EXTRA_EXP
    }

}
