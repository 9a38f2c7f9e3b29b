/*
 * JSON-mapped result of one stage. It holds the stage number, rank, win, draw and lose counts, the
 * growth player, a trainings dictionary keyed by int and a lastStage flag.
 */
using System.Collections.Generic;
using Valvador.LitJson;

namespace HRBall.DataModel
{
	public class GrowthLeagueStageResult
	{
		[JsonProperty("stg")]
		public int stage;

		[JsonProperty("rnk")]
		public int rank;

		[JsonProperty("w")]
		public int win;
		
		[JsonProperty("d")]
		public int draw;
		
		[JsonProperty("l")]
		public int lose;	

		[JsonProperty("gpl")]
		public GrowthPlayer growthPlayer;

		[JsonProperty("trs")]
		public Dictionary<int, GrowthLeagueTraining> trainings;

		[JsonProperty("lst")]
		public bool lastStage;
	}
}
