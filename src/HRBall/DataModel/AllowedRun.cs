/*
 * JSON-mapped record pairing a player id (key "pid") with ra and er values.
 */
using Valvador.LitJson;

namespace HRBall.DataModel
{
	public class AllowedRun
	{
		[JsonProperty("pid")]
		public long playerId;

		public int ra;
		public int er;
	}
}
