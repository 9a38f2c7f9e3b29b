/*
 * Names the two leagues: CENTRAL is 0, the default, and PACIFIC is 1.
 */
namespace HRBall.DataModel
{
	public enum League
	{
		CENTRAL,
		PACIFIC
	}
}
