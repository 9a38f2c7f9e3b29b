using Valvador.LitJson;

namespace HRBall.DataModel
{
	/// <summary>
	/// The leader of one stat in a single league, with the stat's value.
	/// </summary>
	public class SingleLeagueStatTopPlayer
	{
		[JsonProperty("tid")]
		public long teamId;

		[JsonProperty("pid")]
		public long playerId;

		[JsonProperty("poi")]
		public long playerOriginId;

		[JsonProperty("val")]
		public double value;
	}
}
