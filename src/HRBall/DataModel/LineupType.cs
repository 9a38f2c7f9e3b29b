/*
 * Names lineup kinds: NONE is 0, the default value, and ALL is 3.
 */
namespace HRBall.DataModel
{
	public enum LineupType
	{
		NONE,
		MAIN,
		EVENT,
		ALL
	}
}
