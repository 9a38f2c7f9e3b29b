/*
 * JSON-mapped result of one growth league game. It carries the opponent record, and pitcher and
 * batter stats for both teams in four dictionaries keyed by long ids. It also carries the other
 * teams' summaries, post-game experience data, lineup order, and the evaluation grade and points.
 * leagueStartData is left out of JSON.
 */
using System.Collections.Generic;
using Valvador.LitJson;

namespace HRBall.DataModel
{
	public class GrowthLeagueGameResult
	{
		#region Public Fields
		[JsonProperty("oag")]
		public AgainstRecord otherAgainst;

		[JsonProperty("mpr")]
		public Dictionary<long, GrowthLeaguePlayerStats> myTeamPitcherRecords;

		[JsonProperty("opr")]
		public Dictionary<long, GrowthLeaguePlayerStats> otherAgainstTeamPitcherRecords;

		[JsonProperty("mbr")]
		public Dictionary<long, GrowthLeaguePlayerStats> myTeamBatterRecords;

		[JsonProperty("obr")]
		public Dictionary<long, GrowthLeaguePlayerStats> otherAgainstBatterRecords;

		[JsonProperty("ogr")]
		public List<GrowthLeagueGameResultSummary> otherTeamGameResults;

		[JsonProperty("peg")]
		public PlayerExpDataAfterGame playerExpDataAfterGame;

		/// <summary>
		/// coachMessage and eventCard arrive as int codes, not as the GrowthLeagueCoachMessage or
		/// GrowthLeagueEventCard types.
		/// </summary>
		[JsonProperty("cmc")]
		public int coachMessage;

		[JsonProperty("ecd")]
		public int eventCard;

		[JsonProperty("lod")]
		public LineupOrder lineupOrder;

		[JsonProperty("geg")]
		public GrowthLeagueGameEvaluationGrade evaluationGrade;

		[JsonProperty("gep")]
		public int evaluationPoint;
		#endregion

		/// <summary>
		/// The start data of the game played (its in-game items), attached by the ready popup.
		/// </summary>
		[JsonIgnore]
		public LeagueStartData leagueStartData;
	}
}
