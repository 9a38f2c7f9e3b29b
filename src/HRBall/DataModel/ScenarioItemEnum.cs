/*
 * Scenario items, of which only the first three name an action through a ScenarioItemAction
 * attribute. Two of them roll dice and one resets player cooldown.
 */
namespace HRBall.DataModel
{
	public enum ScenarioItemEnum
	{
		[ScenarioItemAction(ScenarioItemAction.THROW_DICE)]
		DOUBLE_DICE,
		[ScenarioItemAction(ScenarioItemAction.THROW_DICE)]
		SELECT_DICE,
		[ScenarioItemAction(ScenarioItemAction.RESET_PLAYER_COOLTIME)]
		RESET_PLAYER_COOLTIME,
		/// <summary>
		/// The MOVE_TO_ items from here on carry no action attribute.
		/// </summary>
		MOVE_TO_SELECT_TEAM,
		MOVE_TO_YOMIURI_GIANTS,
		MOVE_TO_CHUNICHI_DRAGONS,
		MOVE_TO_HANSHIN_TIGERS,
		MOVE_TO_TOKYO_YAKULT_SWALLOWS,
		MOVE_TO_HIROSHIMA_TOYO_CARP,
		MOVE_TO_YOKOHAMA_DENA_BAYSTARS,
		MOVE_TO_SAITAMA_SEIBU_LIONS,
		MOVE_TO_FUKUOKA_SOFTBANK_HAWKS,
		MOVE_TO_CHIBA_LOTTE_MARINES,
		MOVE_TO_HOKKAIDO_NIPPONHAM_FIGHTERS,
		MOVE_TO_ORIX_BUFFALOES,
		MOVE_TO_TOHOKU_RAKUTEN_GOLDEN_EAGLES,
	}
}
