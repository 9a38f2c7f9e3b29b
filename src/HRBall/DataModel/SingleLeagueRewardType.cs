/*
 * Reward kinds for single-league play. The three sub-skill book levels take consecutive values 4
 * to 6.
 */
namespace HRBall.DataModel
{
	public enum SingleLeagueRewardType
	{
		GOLD,
		TEAM_FAME,
		PLAYER_EXP,
		DIAMOND,
		SUB_SKILL_BOOK_LEVEL_1,
        SUB_SKILL_BOOK_LEVEL_2,
        SUB_SKILL_BOOK_LEVEL_3,
        TEAM_FACILITY_PARTS,
        BALL_CHARGE_TICKET,
        INGAME_ITEM,
        NORMAL_PLAYER_TICKET,
        RARE_PLAYER_TICKET
    }
}
