/*
 * Names the season kinds: REGULAR is 0, the default, and POSTSEASON is 1.
 */
namespace HRBall.DataModel
{
	public enum LeagueSeasonType
	{
		REGULAR,
		POSTSEASON
	}
}
