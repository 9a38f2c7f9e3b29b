using Valvador.LitJson;

namespace HRBall.DataModel
{
	/// <summary>
	/// A played league game: the score and the names of the winning and losing pitchers.
	/// </summary>
	public class LeagueGame
	{
		[JsonProperty("hsc")]
		public int homeScore;
		[JsonProperty("asc")]
		public int awayScore;
		[JsonProperty("wpn")]
		public string winPitcherPlayerName;
		[JsonProperty("lpn")]
		public string lossPitcherPlayerName;
	}
}
