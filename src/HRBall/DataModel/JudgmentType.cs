/*
 * Names the judgment kinds: Main is 0, Sub 1 and Max 2.
 */
namespace HRBall.DataModel
{
	public enum JudgmentType
	{
		Main,
		Sub,
		Max
	}
}
