using Valvador.LitJson;

namespace HRBall.DataModel
{
	/// <summary>
	/// Result of another game of the same single league round.
	/// </summary>
	public class SingleLeagueGameResultSummary : LeagueGameResultSummary
	{
		[JsonProperty("awt")]
		public SingleLeagueTeam awayTeam;
		[JsonProperty("hmt")]
		public SingleLeagueTeam homeTeam;
		[JsonProperty("gme")]
		public SingleLeagueGame game;
	}
}
