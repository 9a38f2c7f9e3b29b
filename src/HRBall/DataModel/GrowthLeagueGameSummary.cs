/*
 * JSON-mapped summary of one scheduled growth league game. It holds ids, the match number, the
 * home or away side, the opponent origin and an interruption flag.
 */
using Valvador.LitJson;

namespace HRBall.DataModel
{
	public class GrowthLeagueGameSummary
	{
		#region Public Fields
		[JsonProperty("gid")]
		public long gameId;

		[JsonProperty("mcn")]
		public int matchNumber;

		[JsonProperty("haw")]
		public HomeAway homeAway;

		[JsonProperty("ing")]
		public SimpleIngame ingame;

		/// <summary>
		/// Both scores keep -1 when the JSON does not set them.
		/// </summary>
		[JsonProperty("hsc")]
		public int homeTeamScore = -1;

		[JsonProperty("asc")]
		public int awayTeamScore = -1;

		[JsonProperty("oto")]
		public TeamOrigin otherTeamOrigin;

		[JsonProperty("iig")]
		public bool interruptionGame;
		#endregion
	}
}
