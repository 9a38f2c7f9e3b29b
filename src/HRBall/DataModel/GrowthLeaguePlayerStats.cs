/*
 * Extends LeaguePlayerStats with a team name and a rank.
 */
using Valvador.LitJson;

namespace HRBall.DataModel
{
	public class GrowthLeaguePlayerStats : LeaguePlayerStats
	{
		public string teamName;
		public int rank;
	}
}
