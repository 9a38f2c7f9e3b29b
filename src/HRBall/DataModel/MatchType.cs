/*
 * Names four match types: NORMAL is 0 and therefore the default.
 */
namespace HRBall.DataModel
{
	public enum MatchType
	{
		NORMAL,
		RIVAL,
		FRIEND,
		SPECIAL
	}
}
