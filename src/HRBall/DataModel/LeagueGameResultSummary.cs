using Valvador.LitJson;

namespace HRBall.DataModel
{
	/// <summary>
	/// Season records (wins, losses, saves) of the winning and losing pitchers of another game of
	/// the league.
	/// </summary>
	public class LeagueGameResultSummary
	{
		[JsonProperty("wpw")]
		public int winPitcherWin;
		[JsonProperty("wpl")]
		public int winPitcherLoss;
		[JsonProperty("wps")]
		public int winPitcherSave;
		[JsonProperty("lpw")]
		public int lossPitcherWin;
		[JsonProperty("lpl")]
		public int lossPitcherLoss;
		[JsonProperty("lps")]
		public int lossPitcherSave;
	}
}
