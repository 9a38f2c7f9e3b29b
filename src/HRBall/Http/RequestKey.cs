namespace HRBall.Http
{
	/// <summary>
	/// Names of the request parameters the game server reads.
	/// </summary>
	public static class RequestKey
	{
		/// <summary>
		/// The ClanCreationParam of a new clan.
		/// </summary>
		public const string CLAN_CREATION_PARAM = "clanCreationParam";

		/// <summary>
		/// Closed-beta data link: the paid diamonds, players, items and titles carried over.
		/// </summary>
		public const string CDL_PRODUCT_CREDIT_AMOUNT = "productCreditAmount";
		public const string CDL_PLAYERS = "players";
		public const string CDL_ITEMS = "items";
		public const string CDL_TITLES = "titles";
	}
}
