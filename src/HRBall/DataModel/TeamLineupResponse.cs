/*
 * Plain holder of a team, its lineup and its player list.
 */
using Valvador.LitJson;
using System.Collections.Generic;

namespace HRBall.DataModel {
    public class TeamLineupResponse {
        public Team team;
        public Lineup lineup;
        public List<Player> players;
    }
}
