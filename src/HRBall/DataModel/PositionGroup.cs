/*
 * Player groups, with PITCHER as value 0.
 */
namespace HRBall.DataModel
{
	public enum PositionGroup
	{
		PITCHER,
		BATTER,
	}
}
