using Valvador.LitJson;

namespace HRBall.DataModel
{
	/// <summary>
	/// What a league match is started with: the league, the game, the side the user plays and
	/// the start data. It is also the parameter the loading scene passes on, where viewName names
	/// the in-game view to open (the tutorial sets only that).
	/// </summary>
	public class LeagueGameData
	{
		[JsonIgnore]
		public string viewName;

		[JsonProperty("lgt")]
		public LeagueType type;

		[JsonProperty("gid")]
		public long gameId;

		[JsonProperty("gtp")]
		public GameMode gameType;

		[JsonProperty("myt")]
		public HomeAway myTeam;

		[JsonProperty("lsd")]
		public LeagueStartData leagueStartData;

		[JsonProperty("agt")]
		public GameTeam awayGameTeam;

		[JsonProperty("hgt")]
		public GameTeam homeGameTeam;

		[JsonProperty("bct")]
		public int ballChargeTicket;

		[JsonProperty("bco")]
		public int ballCost;

		[JsonProperty("rbl")]
		public int remainBall;

		[JsonProperty("nbc")]
		public bool noBuyContinue;
	}
}
