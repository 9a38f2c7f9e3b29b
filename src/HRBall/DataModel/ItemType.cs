/*
 * Names eight item categories, from ASSET as 0 through CUBE as 7.
 */
namespace HRBall.DataModel
{
	public enum ItemType
	{
		ASSET,
		TICKET,
		COMMON_ITEM,
		PLAYER_CARD,
		TEAM_FACILITY_PARTS,
		SUB_SKILL_BOOK,
		INGAME_ITEM,
		CUBE
	}
}
