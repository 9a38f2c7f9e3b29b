/*
 * Offensive tactic choices, where AUTO is value 0 and therefore the default tactic.
 */
namespace HRBall.DataModel
{ 
	public enum OffensiveTactics
	{
		AUTO,
		PULL,
		PUSH,
		CONTACT,
		POWER,
		HNR,
		SB,
		BUNT
	}
}
