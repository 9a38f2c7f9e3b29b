/*
 * Ranking phases, with NONE as the default value 0.
 */
namespace HRBall.DataModel
{
	public enum RankingStatus
	{
		NONE,
		REPORT,
		NOT_OPEND,
		NOT_STARTED,
		CALCULATING
	}
}
