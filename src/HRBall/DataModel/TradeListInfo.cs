using System.Collections.Generic;
using Valvador.LitJson;

namespace HRBall.DataModel
{
	/// <summary>
	/// The trade shop: trades on offer, the user's trade tickets, and whether one of the user's
	/// own trades was taken since the last look.
	/// </summary>
	public class TradeListInfo
	{
		[JsonProperty("trs")]
		public List<Trade> trades;

		[JsonProperty("ttk")]
		public List<TradeTicket> tradeTickets;

		[JsonProperty("ntd")]
		public bool newTraded;
	}

	/// <summary>
	/// The trades the user registered.
	/// </summary>
	public class TradeMyRegisterInfo
	{
		[JsonProperty("trs")]
		public List<Trade> trades;
	}

	/// <summary>
	/// The user's finished trades, and whether one of the registered trades was taken.
	/// </summary>
	public class TradeRecordInfo
	{
		[JsonProperty("trs")]
		public List<TradeRecord> trades;

		[JsonProperty("ntd")]
		public bool newTraded;
	}
}
