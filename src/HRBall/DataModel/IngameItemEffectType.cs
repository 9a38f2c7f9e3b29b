/*
 * Lists the item effect kinds: eleven PLAYER_ABILITY_ entries (ALL is 10), then EXP, GOLD,
 * GAME_POINT and IGNORE_PLAYER_ABILITY_EFFECT_DEBUFF at 14.
 */
namespace HRBall.DataModel
{
	public enum IngameItemEffectType
	{
		PLAYER_ABILITY_CONTACT,
		PLAYER_ABILITY_EYE,
		PLAYER_ABILITY_POWER,
		PLAYER_ABILITY_RUNNING,
		PLAYER_ABILITY_FIELDING,
		PLAYER_ABILITY_MOVEMENT,
		PLAYER_ABILITY_OFFSPEED,
		PLAYER_ABILITY_CONTROL,
		PLAYER_ABILITY_STAMINA,
		PLAYER_ABILITY_MENTAL,
		PLAYER_ABILITY_ALL,
		EXP,
		GOLD,
		GAME_POINT,
		IGNORE_PLAYER_ABILITY_EFFECT_DEBUFF
	}
}
