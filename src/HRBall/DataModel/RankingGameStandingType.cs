/*
 * Stat kinds counted per ranking game. Blank lines group the pitching marks, strikeouts, fielding
 * plays, runs-allowed and score-difference marks, batting events, game results and bonuses.
 */
namespace HRBall.DataModel
{
	public enum RankingGameStandingType
	{
		QS,
		QS_PLUS,
		CG,
		SHO,
		NO_HIT_NO_RUN,
		PERFECT_GAME,
		
		HLD,
		SV,
		
		SO,

		DP,
		
		TP,
		
		ZERO_ER,
		UNDER_THREE_ER,
		SCORE_DIFF,

		CS,

		R,

		BB_HBP,

		SH,
		H1,
		H2,
		H3,
		HR,

		SB,

		WIN, DRAW, LOSS,

		WIN_BONUS, INGAME_ITEM
	}
}
