using System.Collections.Generic;
using Valvador.LitJson;

namespace HRBall.DataModel
{
	/// <summary>
	/// One ticker line: its kind, the text and when it was posted (epoch milliseconds).
	/// </summary>
	public class Ticker
	{
		[JsonProperty("typ")]
		public TickerType type;

		[JsonProperty("msg")]
		public string message;

		[JsonProperty("tim")]
		public long time;
	}

	/// <summary>
	/// The reply of the ticker endpoint: the tickers posted since the last poll.
	/// </summary>
	public class TickerResult
	{
		[JsonProperty("tks")]
		public List<Ticker> tickers;
	}
}
