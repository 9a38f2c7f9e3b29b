/*
 * JSON-mapped state of the player being grown in the league. It holds the player id, the user's AI
 * team id and origin, lineup position and order, overall stats, evaluation points, exp, starting
 * level and added ability.
 */
using Valvador.LitJson;

using HRBall;

namespace HRBall.DataModel
{
	public class GrowthPlayer
	{
		[JsonProperty("pid")]
		public long playerId;

		[JsonProperty("uat")]
		public long userAiTeamId;

		[JsonProperty("ato")]
		public TeamOrigin userAiTeamOrigin;

		[JsonProperty("lup")]
		public LineupPosition lineupPosition;

		[JsonProperty("luo")]
		public LineupOrder lineupOrder;

		[JsonProperty("pst")]
		public SingleLeaguePlayerStats playerStats; // 전체 성적(OPS 계산을 위해서 필요함

		[JsonProperty("evp")]
		public int evaluationPoint; // 영입 후 현재까지의 평가포인트

		[JsonProperty("exp")]
		public int exp;

		[JsonProperty("blv")]
		public int beginLevel;

		[JsonProperty("gat")]
		public PlayerAbility addedAbilityByGrowthLeague; // 성장리그를 진행하면서 얻은 ability양
	}
}
