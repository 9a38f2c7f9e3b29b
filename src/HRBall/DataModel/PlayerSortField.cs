/*
 * Fields a player list can be sorted by, with None first.
 */
namespace HRBall.DataModel
{
	public enum PlayerSortField
	{
		None,
		Grade,
		Level,
		Ability,
		CreateTime,
	}
}
