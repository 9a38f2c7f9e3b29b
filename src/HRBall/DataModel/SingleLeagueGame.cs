using Valvador.LitJson;

namespace HRBall.DataModel
{
	/// <summary>
	/// A scheduled single league game; the score counts once isEndedGame is set. homeId and
	/// awayId are the teams' user ids.
	/// </summary>
	public class SingleLeagueGame : LeagueGame
	{
		[JsonProperty("gid")]
		public long gameId;
		[JsonProperty("rnd")]
		public int round;
		[JsonProperty("hid")]
		public long homeId;
		[JsonProperty("aid")]
		public long awayId;
		[JsonProperty("end")]
		public bool isEndedGame;
		[JsonProperty("pst")]
		public bool isPostSeason;
	}
}
