/*
 * Names the seventeen in-game item kinds; values are implicit, so TEACHING_BOOK_SWING is 0 and
 * FAN_LETTER is 16.
 */
namespace HRBall.DataModel
{
	public enum IngameItemType
	{
		TEACHING_BOOK_SWING,
		NEW_MATERIAL_BAT,
		SPORTS_GOGGLE,
		SPECIAL_SPIKED,
		HIGH_QUALITY_GLOVE,
		PICHING_FORM_VIDEO,
		TEACHING_BOOK_OFFSPEED,
		ROSIN_BAG,
		CHEER_UP_CO_PLAYER,
		NOURISHING_FOOD,
		ANALYSIS_VIDEO,
		MONEY_LUCKY_CHARM,
		CHEER_OF_FANS,
		ADVICE_OF_MANAGER,
		TOP_CONDITION,
		GAME_RECORD_NOTE,
		FAN_LETTER
	}
}
