using Valvador.LitJson;

namespace HRBall.DataModel
{
	/// <summary>
	/// Season pitching totals beside BattingStats. ip counts thirds after the point (5.2 is five
	/// innings and two outs).
	/// </summary>
	public class PitchingStats
	{
		[JsonProperty("era")]
		public float era;
		[JsonProperty("ip")]
		public double ip;
		[JsonProperty("w")]
		public int w;
		[JsonProperty("l")]
		public int l;
		[JsonProperty("sv")]
		public int sv;
		[JsonProperty("hld")]
		public int hld;
		[JsonProperty("hldp")]
		public int hldp;
		[JsonProperty("wr")]
		public double wr;
		[JsonProperty("k")]
		public int k;
		[JsonProperty("bb")]
		public int bb;
		[JsonProperty("h")]
		public int h;
		[JsonProperty("hr")]
		public int hr;
		[JsonProperty("r")]
		public int r;
		[JsonProperty("er")]
		public int er;
		[JsonProperty("hb")]
		public int hb;
		[JsonProperty("wp")]
		public int wp;
		[JsonProperty("cg")]
		public int cg;
		[JsonProperty("sho")]
		public int sho;
		[JsonProperty("wwowh")]
		public int wwowh;
	}
}
