/*
 * Adds training, coach message and next-stage fields to GrowthLeagueSchedule. The JSON-ignored
 * GrowthLeagueSchedule property returns this same object as its base type.
 */
using Valvador.LitJson;

namespace HRBall.DataModel
{
	public class GrowthLeagueStageStartData : GrowthLeagueSchedule
	{
		[JsonProperty("eft")]
		public GrowthLeagueTrainingRewardEnum effectedTraining;

		[JsonProperty("cmc")]
		public int coachMessageCode;

		[JsonProperty("nsc")]
		public int nextStageCondition;

		[JsonIgnore]
		public GrowthLeagueSchedule GrowthLeagueSchedule { get { return this; } }
	}
}
