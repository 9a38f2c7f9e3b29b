/*
 * Three plain lists of InitialPlayer: batters, pitchers and main players.
 */
using System.Collections.Generic;

namespace HRBall.DataModel {
	public class TeamCreationData {
		public List<InitialPlayer> batters;
		public List<InitialPlayer> pitchers;
		public List<InitialPlayer> mainPlayers;
	}
}
