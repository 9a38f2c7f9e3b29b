/*
 * JSON-mapped state of the current growth league round. It holds stage and round numbers, the
 * growth player, three integer buffs, the list of game summaries, ball cost and difficulty. It
 * also has flags for round started, last round and opened. GrowthLeagueStageStartData extends this
 * class, so fields added here are read for both.
 */
using System.Collections.Generic;

using Valvador.LitJson;

namespace HRBall.DataModel
{
	public class GrowthLeagueSchedule
	{
		[JsonProperty("cms")]
		public GrowthLeagueEventCard effectedEventCard;

		[JsonProperty("gpl")]
		public GrowthPlayer growthPlayer;

		[JsonProperty("stg")]
		public int stage;

	    [JsonProperty("rnd")]
	    public int round;
		
		[JsonProperty("teb")]
		public int trainingExpBuff;

		[JsonProperty("tab")]
		public int trainingAbilityBuff;

		[JsonProperty("eab")]
		public int eventCardAbilityBuff;

		[JsonProperty("gsm")]
		public List<GrowthLeagueGameSummary> growthLeagueGameSummaries;

		[JsonProperty("bcs")]
		public int ballCost;

		[JsonProperty("rsd")]
		public bool roundStarted;

		[JsonProperty("dif")]
		public SingleLeagueDifficultyEnum difficulty;

		[JsonProperty("lrn")]
		public bool lastRound;

		[JsonProperty("sig")]
		public SimpleIngame simpleIngame;

		[JsonProperty("opn")]
		public bool opened;
	}
}
