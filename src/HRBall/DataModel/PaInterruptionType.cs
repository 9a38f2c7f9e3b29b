/*
 * Kinds of PA interruption, with NONE at 0 as the default value.
 */
namespace HRBall.DataModel
{ 
	public enum PaInterruptionType
	{
		NONE,
		ALWAYS,
		CHANCE,
		BATTER,
		STARTING_PITCHER,
		RELIEF_PITCHER
	}
}
