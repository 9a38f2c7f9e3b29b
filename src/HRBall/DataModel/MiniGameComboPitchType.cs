/*
 * Names three combo pitch types: Fast is 0, FastCurve 1 and SlowCurve 2.
 */
namespace HRBall.DataModel
{
	public enum MiniGameComboPitchType
	{
		Fast,
		FastCurve,
		SlowCurve
	}
}
