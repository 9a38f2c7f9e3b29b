/*
 * Pitcher throwing hand, where LEFT is 0 and therefore the default.
 */
namespace HRBall.DataModel
{ 
	public enum PitchHand
	{
		LEFT,
		RIGHT
	}
}
