using System.Collections.Generic;
using Valvador.LitJson;

namespace HRBall.DataModel
{
	/// <summary>
	/// Growth league standings with the league's teams, the season, and how many of its games are
	/// left.
	/// </summary>
	public class LeagueRankingStandingData
	{
		[JsonProperty("std")]
		public StandingData standingData;

		[JsonProperty("lts")]
		public List<Team> leagueTeams;

		[JsonProperty("tgc")]
		public int totalGameCount;

		[JsonProperty("rgc")]
		public int remainGameCount;

		[JsonProperty("ssn")]
		public int seasonNo;

		/// <summary>A growth league's players ordered by the stat asked for, and the user's own row for it.</summary>
		[JsonProperty("lstGrowthStat")]
		public List<SingleLeaguePlayerStats> lstGrowthStat;

		[JsonProperty("myStat")]
		public List<SingleLeaguePlayerStats> myStat;
	}
}
