/*
 * Lists six grades a mini game can assign, from PERFECT (0) to STRIKE (5).
 */
namespace HRBall.DataModel
{ 
	public enum MiniGameDecision
	{
		PERFECT,
		GOOD,
		NORMAL,
		BAD,
		MISS,
		STRIKE,
	}
}
