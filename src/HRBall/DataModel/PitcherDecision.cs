/*
 * Pitcher game decisions, with NPB_HLD kept as a separate kind beside HLD.
 */
namespace HRBall.DataModel
{
	public enum PitcherDecision
	{
		W,
		L,
		SV,
		HLD,
		NPB_HLD,
		BS, ND
	}
}
