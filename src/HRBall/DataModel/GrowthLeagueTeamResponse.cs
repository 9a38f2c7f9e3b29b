/*
 * Bundles a growth league team, its lineup players, the team power and the starting pitcher's
 * lineup order.
 */
using System.Collections.Generic;

namespace HRBall.DataModel
{
	public class GrowthLeagueTeamResponse
	{
		public GrowthLeagueTeam growthLeagueTeam;
		public List<LineupPlayer> lineupPlayers;
		public int teamPower;
		public LineupOrder startPitcher;
	}
}
