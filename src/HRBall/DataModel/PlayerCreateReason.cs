namespace HRBall.DataModel
{
	/// <summary>
	/// How a player card came to the user; the locker keeps the cards of these reasons.
	/// </summary>
	public enum PlayerCreateReason
	{
		FIRSTCONTRACT_SELECTED,
		RECONTRACT_SELECTED,
		TRADE_EXCHANGE_INCOME,
		PLAYER_COMPENSATION,
		TOURNAMENT_BEAST_TEAMEVENT_1ST,
		TOURNAMENT_BEAST_TEAMEVENT_2ND,
	}
}
