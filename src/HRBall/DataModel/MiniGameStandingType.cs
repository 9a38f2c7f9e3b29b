/*
 * Eight mini game standing categories, with OHR at value 0 as the default.
 */
namespace HRBall.DataModel
{ 
	public enum MiniGameStandingType
	{
		OHR,
		HR,
		SO,
		O,
		AO,
		GO,
		H,
		B
	}
}
