// The game server's stand-in: the helpers of the scenario and ranking calls (GameServer.GameModes.cs), each
// worked out from the client code that reads the reply. What the server decides comes from the seed.
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
	public partial class GameServer
	{
		/// <summary>
		/// A scenario retry (GameResultScenarioView.PostScenarioRetry): the result's retry is used up and its ball
		/// cost taken; the reply (ScenarioSelectClearedSlotInfo) is the slot of the game played, as the board
		/// holds it, and the balls and charge tickets used.
		/// </summary>
		JsonNode ScenarioRetry()
		{
			var param = State["scenarioPlaying"];
			int cost = (int)State["scenarioResult"]["bcs"];
			State["scenarioRetries"] = 0;
			State["user"]["bal"] = (int)State["user"]["bal"] - cost;
			var slot = Find(State["scenarioMaps"][param["dif"].ToString()]["sls"], "soi", param["soi"].ToString());
			return new JsonObject {
				["result"] = new JsonObject {
					["slot"] = slot["sln"].DeepClone(),
					["sds"] = slot["sds"].DeepClone(),
					["use"] = new JsonObject { ["ball"] = cost, ["ball_charge_ticket"] = 0 },
				},
			};
		}
	}
}
