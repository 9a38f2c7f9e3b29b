using Valvador.LitJson;

namespace HRBall.DataModel
{
	/// <summary>
	/// A player's league totals: games, batting, pitching, base running and fielding.
	/// </summary>
	public class LeaguePlayerStats
	{
		[JsonProperty("pid")]
		public long playerId;

		[JsonProperty("g")]
		public int g;

		[JsonProperty("bs")]
		public BattingStats bs;

		[JsonProperty("ps")]
		public PitchingStats ps;

		[JsonProperty("rs")]
		public BaserunningStats rs;

		[JsonProperty("fs")]
		public FieldingStats fs;
	}
}
