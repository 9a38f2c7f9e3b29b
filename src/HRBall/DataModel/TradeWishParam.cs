using Valvador.LitJson;

namespace HRBall.DataModel
{
	/// <summary>
	/// How a trade is paid for.
	/// </summary>
	public enum TradePaymentType
	{
		TRADE_TICKET
	}

	/// <summary>
	/// What the user gives for a trade: the own card released, and the payment (kind, ticket
	/// kind and amount).
	/// </summary>
	public class WisherReleaseData
	{
		[JsonProperty("rpi")]
		public long releasePlayerId;

		[JsonProperty("ptm")]
		public TradePaymentType paidTradeMoneyEnum;

		[JsonProperty("ttk")]
		public string tradeTicketEnum;

		[JsonProperty("ptn")]
		public int paidTradeMoney;
	}

	/// <summary>
	/// Sent to take a trade on offer.
	/// </summary>
	public class TradeWishParam
	{
		[JsonProperty("wrd")]
		public WisherReleaseData wisherReleaseData;
	}

	/// <summary>
	/// Sent to scout a player with a scout ticket.
	/// </summary>
	public class TradeScoutParam
	{
		[JsonProperty("wrd")]
		public WisherReleaseData wisherReleaseData;
	}
}
