using System.Collections.Generic;
using Valvador.LitJson;

namespace HRBall.DataModel
{
	/// <summary>
	/// League standings: team rows in rank order, the batting-average and ERA lists, and the leader
	/// of each stat.
	/// </summary>
	public class StandingData
	{
		[JsonProperty("tms")]
		public List<SingleLeagueTeamStats> teamStats;

		[JsonProperty("bts")]
		public List<SingleLeaguePlayerStats> batterStats;

		[JsonProperty("pts")]
		public List<SingleLeaguePlayerStats> pitcherStats;

		[JsonProperty("tps")]
		public Dictionary<PlayerStatType, SingleLeagueStatTopPlayer> topPlayers;

		/// <summary>
		/// A new list of the same rows, so sorting it leaves the rank order of teamStats alone.
		/// </summary>
		public List<SingleLeagueTeamStats> CopyTeamStats()
		{
			return new List<SingleLeagueTeamStats>(teamStats);
		}
	}
}
