// The game server's stand-in: the single and growth leagues' helpers (their routes are in GameServer.GameModes.cs).
// What only the server decides (a training's reward, a summary, a new player's values) comes from the seed.
using System;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
	public partial class GameServer
	{
		/// <summary>A league team's info (SingleLeagueTeamResponse, GrowthLeagueTeamResponse): the seed's team under the league's key.</summary>
		JsonNode LeagueTeam(string teamId, string key)
		{
			var team = State["leagueTeams"][teamId].DeepClone().AsObject();
			team[key] = team["team"].DeepClone();
			team.Remove("team");
			return team;
		}

		/// <summary>A growth league player's detail (PlayerDetailInfo's reply): the growth player under key, the seed's health and season.</summary>
		JsonNode GrowthPlayerDetail(string key, JsonNode growthPlayer)
		{
			var detail = Get("growthLeaguePlayerDetail").AsObject();
			detail[key] = growthPlayer.DeepClone();
			return detail;
		}

		/// <summary>A training: the seed's reward; its league result finishes the league.</summary>
		JsonNode GrowthTraining()
		{
			var training = Get("growthLeagueTraining");
			var result = training["growthLeagueTrainingReward"]["growthLeagueResult"];
			result["gpl"] = State["growthLeague"]["gpl"].DeepClone();
			State["growthLeague"]["lrn"] = true;
			return training;
		}

		/// <summary>The reward picked: a new player of that origin (the seed's values), added to the user's players.</summary>
		JsonNode GrowthReward(string playerOriginId)
		{
			var players = State["players"].AsArray();
			var player = Get("growthLeagueReward");
			long id = 0;
			foreach (var held in players) id = Math.Max(id, (long)held["id"]);
			player["id"] = id + 1;
			player["poi"] = long.Parse(playerOriginId);
			players.Add(player.DeepClone());
			return new JsonObject { ["growthLeagueRewardResult"] = new JsonObject { ["player"] = player } };
		}

		/// <summary>The abandon: the seed's summary; the league starts over from its first stage and round.</summary>
		JsonNode GrowthAbandon()
		{
			var league = State["growthLeague"];
			var summary = Get("growthLeagueAbandon");
			summary["gpl"] = league["gpl"].DeepClone();
			summary["lrs"]["gpl"] = league["gpl"].DeepClone();
			league["stg"] = 1;
			league["rnd"] = 1;
			league["rsd"] = false;
			foreach (var game in league["gsm"].AsArray()) {
				game["asc"] = -1;
				game["hsc"] = -1;
				game["iig"] = false;
			}
			return new JsonObject { ["growthLeagueSummaryResult"] = summary };
		}
	}
}
