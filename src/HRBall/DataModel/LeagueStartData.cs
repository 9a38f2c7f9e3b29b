using System.Collections.Generic;
using Valvador.LitJson;

namespace HRBall.DataModel
{
	/// <summary>
	/// The reply to a league game start: the match (ingame) with both lineups, the user's
	/// currencies and counters after the start, and the in-game items and stadium chosen.
	/// myTeam, opTeam, leagueType and the ball costs are filled in by the ready popup.
	/// </summary>
	public class LeagueStartData
	{
		[JsonProperty("igm")]
		public SimpleIngame ingame;

		[JsonProperty("lgm")]
		public LeagueGameData leagueGame;

		[JsonProperty("iit")]
		public List<Item> ingameItems;

		[JsonProperty("dim")]
		public int dimensionId;

		[JsonProperty("gld")]
		public int gold;

		[JsonProperty("tgp")]
		public int todayGamePlay;

		[JsonProperty("scp")]
		public int stageCurrentPoint;

		[JsonProperty("ust")]
		public int usedStamina;

		[JsonProperty("ast")]
		public int? addStamina;

		[JsonProperty("swc")]
		public int serialWinCount;

		[JsonIgnore]
		public GameTeam myTeam;

		[JsonIgnore]
		public GameTeam opTeam;

		[JsonIgnore]
		public LeagueType leagueType;

		[JsonIgnore]
		public bool noBuyContinue;

		[JsonIgnore]
		public int needBallCost;

		[JsonIgnore]
		public int ballChargeTicket;
	}
}
