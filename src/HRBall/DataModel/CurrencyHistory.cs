using System;
using Valvador.LitJson;

namespace HRBall.DataModel
{
	/// <summary>
	/// One diamond charge: when, how many, whether paid, and the total held afterwards.
	/// </summary>
	public class CurrencyHistory
	{
		[JsonProperty("chd")]
		public DateTime chargeDtm;

		[JsonProperty("chg")]
		public int charge;

		[JsonProperty("pad")]
		public bool paid;

		[JsonProperty("tot")]
		public int total;
	}
}
