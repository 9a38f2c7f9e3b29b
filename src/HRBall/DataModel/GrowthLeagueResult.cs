/*
 * JSON-mapped outcome of a growth league. It holds the stage, rank, win, draw and lose counts, the
 * growth player, reward player origin ids, an evaluation grade and a lastStage flag.
 */
using System.Collections.Generic;

using Valvador.LitJson;

namespace HRBall.DataModel
{
	public class GrowthLeagueResult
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

		[JsonProperty("rpo")]
		public List<long> rewardPlayerOriginIds;

		[JsonProperty("egd")]
		public GrowthLeagueEvaluationGrade evaluationGrade;

		[JsonProperty("lst")]
		public bool lastStage;		//최종 결과 출력시 사용합니다.
	}
}
