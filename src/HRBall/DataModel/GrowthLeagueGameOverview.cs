/*
 * JSON-mapped overview shown before a growth league game. It holds the season and game ids, the
 * in-game items and the day's buffs. It also holds experience and evaluation point values, each
 * side's name, power and origin, the match type and a skip-interrupt flag.
 */
using System.Collections.Generic;
using Valvador.LitJson;

namespace HRBall.DataModel
{
	public class GrowthLeagueGameOverview
	{
		#region Public Fields
		[JsonProperty("its")]
		public List<IngameItem> ingameItems;

		[JsonProperty("sid")]
		public long seasonId;

		[JsonProperty("gid")]
		public long gameId;

		[JsonProperty("tgb")]
		public List<PlayerAbilityBuff> todayGrowthTypeBuff;

		/// <summary>
		/// fromExp/toExp and fromEvaluationPoint/toEvaluationPoint each form a from-to pair for the
		/// same quantity.
		/// </summary>
		[JsonProperty("fex")]
		public int fromExp;
		
		[JsonProperty("tex")]
		public int toExp;
		
		[JsonProperty("fev")]
		public int fromEvaluationPoint;
		
		[JsonProperty("tev")]
		public int toEvaluationPoint;

		[JsonProperty("cmc")]
		public int coachMessageCode;

		[JsonProperty("htn")]
		public string homeTeamName;

		[JsonProperty("htp")]

		public int homeTeamPower;
		[JsonProperty("hto")]
		public TeamOrigin homeTeamOrigin;

		[JsonProperty("atn")]
		public string awayTeamName;
		
		[JsonProperty("atp")]
		public int awayTeamPower;
		
		[JsonProperty("ato")]
		public TeamOrigin awayTeamOrigin;

		[JsonProperty("mtp")]
		public MatchType matchType;

		[JsonProperty("sim")]
		public bool skipInterruptMode;
		#endregion
	}
}
