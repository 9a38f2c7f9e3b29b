using Valvador.LitJson;

namespace HRBall.DataModel
{
	/// <summary>
	/// Result of another game of the same growth league round.
	/// </summary>
	public class GrowthLeagueGameResultSummary : LeagueGameResultSummary
	{
		[JsonProperty("awt")]
		public GrowthLeagueTeam awayTeam;
		[JsonProperty("hmt")]
		public GrowthLeagueTeam homeTeam;
		[JsonProperty("gme")]
		public LeagueGame game;
	}
}
