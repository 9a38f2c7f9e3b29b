/*
 * Selects which side a mini game covers: BATTER, PITCHER, ALL or GiftCard.
 */
namespace HRBall.DataModel
{ 
	public enum MiniGameMode
	{
		BATTER,
		PITCHER,
		ALL,
		GiftCard
	}
}
