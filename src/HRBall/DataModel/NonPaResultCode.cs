/*
 * Non-PA result codes, where NONE is value 0 and so the default value.
 */
namespace HRBall.DataModel
{ 
	public enum NonPaResultCode
	{
		NONE,
		WP,
		PB,
		SB,
		PK,
		SUB
	}
}
