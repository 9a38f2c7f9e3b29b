/*
 * Holds round win, draw and lose counts and the growth player, and nests the stage result and
 * league result objects under keys "srs" and "lrs".
 */
using Valvador.LitJson;

namespace HRBall.DataModel
{
	public class GrowthLeagueRoundResult
	{
		[JsonProperty("w")]
		public int win;
		
		[JsonProperty("d")]
		public int draw;
		
		[JsonProperty("l")]
		public int lose;

		[JsonProperty("gpl")]
		public GrowthPlayer growthPlayer;

		[JsonProperty("srs")]
		public GrowthLeagueStageResult stageResult;

		[JsonProperty("lrs")]
		public GrowthLeagueResult leagueResult;
	}
}
