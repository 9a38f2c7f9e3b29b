using System.Collections.Generic;

namespace HRBall.DataModel
{
	/// <summary>
	/// Makes the client's match data of a ranking game from the server's start data, as the single
	/// league's ready popup does for its games: the sides by the user's id, the chosen in-game items.
	/// </summary>
	public static class LeagueGameDataSimulator
	{
		public static LeagueGameData Simulate(LeagueStartData data, List<Item> ingameItems)
		{
			LeagueGameData game = data.leagueGame;
			bool myAway = game.awayGameTeam.team.userId == CommonData.user.id;
			data.myTeam = myAway ? game.awayGameTeam : game.homeGameTeam;
			data.opTeam = myAway ? game.homeGameTeam : game.awayGameTeam;
			data.leagueType = LeagueType.Ranking;
			data.ingameItems = ingameItems;
			game.type = LeagueType.Ranking;
			game.myTeam = myAway ? HomeAway.AWAY : HomeAway.HOME;
			game.leagueStartData = data;
			game.viewName = "GameTacticsPlayView";
			return game;
		}
	}
}
