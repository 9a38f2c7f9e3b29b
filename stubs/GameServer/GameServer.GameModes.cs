// The game server's stand-in: the calls of the game modes past the lobby (scenario, single league, growth league,
// ranking, mini games), each worked out from the client code that sends and maps it. What only the server decides
// (boards, opponents, outcomes, rewards) comes from the seed's keys of the same names.
using System;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
	public partial class GameServer
	{
		partial void AddGameModeRoutes()
		{
			// Scenario (ScenarioView, ScenarioDifficultySelectPopup, GameTacticsScenarioPlayView, GameResultScenarioView):
			// the board of a difficulty (ScenarioMap), a slot's origins (one per difficulty), the game start
			// (ScenarioGameData with the start param as sent), the tactics, the result (ScenarioGameResult: the
			// seed's, the played slot marked with the decision) and the retry, which uses up the result's retry.
			On("GET", "/api/scenario-map", c => State["scenarioMaps"][c.Value("difficulty") ?? "EASY"].DeepClone());
			On("GET", "/api/scenario-origins", c => State["scenarioOrigins"][c.Value("scenarioOriginId")].DeepClone());
			On("GET", "/api/scenario-game-start", c => {
				var game = Get("scenarioGame").AsObject();
				game["prm"] = JsonNode.Parse(c.Value("param"));
				game["spo"] = new JsonArray();
				foreach (var origin in State["scenarioOrigins"][game["prm"]["soi"].ToString()].AsArray()) {
					if (origin["dif"].ToString() == game["prm"]["dif"].ToString()) game["spo"] = origin["spo"].DeepClone();
				}
				State["scenarioPlaying"] = game["prm"].DeepClone();
				return game;
			});
			On("POST", "/api/scenario-tactics", c => Sync());
			On("POST", "/api/scenario-game-result", c => {
				var result = Get("scenarioResult");
				var param = c.Body["param"];
				foreach (var slot in State["scenarioMaps"][param["dif"].ToString()]["sls"].AsArray()) {
					if (slot["soi"].ToString() != param["soi"].ToString()) continue;
					foreach (var data in slot["sds"].AsArray()) {
						if (data["dif"].ToString() == param["dif"].ToString()) data["dcs"] = result["tdc"].DeepClone();
					}
				}
				State["scenarioRetries"] = result["rtc"].DeepClone();
				return result;
			});
			On("POST", "/api/game/scenario/retry", c => {
				State["scenarioRetries"] = 0;
				State["user"]["bal"] = (int)State["user"]["bal"] - (int)State["scenarioResult"]["bcs"];
				return Sync("/user", Get("user"));
			});
		}
	}
}
