using Valvador.LitJson;

namespace HRBall.DataModel
{
	/// <summary>
	/// A player's pitching record in one mode, beside BatterRecord; the rate is scaled by the
	/// server as there.
	/// </summary>
	public class PitcherRecord
	{
		[JsonProperty("id")]
		public long id;

		[JsonProperty("g")]
		public int g;

		[JsonProperty("era")]
		public int era;
	}
}
