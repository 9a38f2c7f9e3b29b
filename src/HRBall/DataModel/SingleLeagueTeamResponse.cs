/*
 * Plain holder, without JSON keys, of a single league team, its lineup players, an integer team
 * power and the start pitcher.
 */
using Valvador.LitJson;
using System.Collections.Generic;

namespace HRBall.DataModel {
    public class SingleLeagueTeamResponse {
        public SingleLeagueTeam singleLeagueTeam;
        public List<LineupPlayer> lineupPlayers;
        public int teamPower;
        public LineupOrder startPitcher;
    }
}
