using Valvador.LitJson;

namespace HRBall.DataModel
{
	/// <summary>
	/// One of the user's own players among a single league's leaders.
	/// </summary>
	public class SingleLeagueTopPlayer
	{
		[JsonProperty("pid")]
		public long playerId;
		[JsonProperty("poi")]
		public long playerOriginId;
	}
}
