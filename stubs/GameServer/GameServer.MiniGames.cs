// The game server's stand-in, mini games: what a derby's result unlocks (the seed's "miniGameResult" unlockInfos)
// is held from then on, so that the next player list shows it; a derby tutorial's end takes its trigger off the user;
// the strike derby's pitcher gets the growth type and pitch pages the seed's players and origins lack.
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
	public partial class GameServer
	{
		/// <summary>The players a derby's result unlocks join the user's players, once each.</summary>
		void MiniGameUnlocks(JsonNode result)
		{
			var unlocks = result["unlockInfos"];
			if (unlocks == null) return;
			foreach (var unlock in unlocks["unlockPlayers"].AsArray()) {
				if (Find(State["players"], "id", unlock["unlockPlayerID"].ToString()) == null) {
					State["players"].AsArray().Add(unlock["player"].DeepClone());
				}
			}
		}

		/// <summary>
		/// The seed's players carry no growth type and its origins' pitches no page: the strike derby's pitcher
		/// ("miniGamePitcher") gets his, so that the pitcher list holds him and his pitches show on the first page.
		/// </summary>
		void MiniGamePitcher()
		{
			var pitcher = State["miniGamePitcher"];
			Find(State["players"], "id", pitcher["id"].ToString())["gtp"] = pitcher["gtp"].DeepClone();
			Find(State["playerOrigins"], "poi", pitcher["poi"].ToString())["pab"] = pitcher["pab"].DeepClone();
		}

		/// <summary>A derby's in-game guide seen: the user no longer holds its tutorial trigger; the user's sync record.</summary>
		JsonNode MiniGameTutorialEnd(string trigger)
		{
			var triggers = State["user"]["ttg"].AsArray();
			foreach (var held in triggers) {
				if (held.ToString() == trigger) {
					triggers.Remove(held);
					break;
				}
			}
			return Sync("/user", Get("user"));
		}
	}
}
