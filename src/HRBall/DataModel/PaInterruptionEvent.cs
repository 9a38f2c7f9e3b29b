/*
 * PA interruption events, where NONE (0) is the default and COMBO_CHANCE is 1.
 */
namespace HRBall.DataModel
{ 
	public enum PaInterruptionEvent
	{
		NONE,
		COMBO_CHANCE
	}
}
