// The game server stand-in's calls for the player jobs: lineup, players and locker, limit break and skills, team
// info. Each is worked out from the client code that sends and maps it; what the server would decide (the auto
// lineup, a sale's gold, a limit break's result, a skill book combine) comes from the seed.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
	public partial class GameServer
	{
		partial void AddPlayerRoutes()
		{
			// The seed's players and origins lack what the player screens read: "playerDefaults" and
			// "playerOriginDefaults" fill it in, and an origin without a person code is a person of its own (its id).
			FillIn("players", "playerDefaults");
			FillIn("playerOrigins", "playerOriginDefaults");
			foreach (var origin in State["playerOrigins"].AsArray()) {
				if (origin["psc"] == null) origin["psc"] = origin["poi"].DeepClone();
			}
			// The seed's lineups say which players are in which lineup (a player's "lut").
			MarkLineupPlayers();
			// The players' main skills ("msk") from "mainSkills" by player id, and the player screens' property data
			// ("playerPropertyData": ability grades, main skills, their grades' exp and enhance cost) beside the seed's other
			// property data.
			foreach (var skills in State["mainSkills"].AsObject()) {
				foreach (var player in Players(Ids(skills.Key))) player["msk"] = skills.Value.DeepClone();
			}
			foreach (var value in State["playerPropertyData"].AsObject()) State["propertyData"][value.Key] = value.Value.DeepClone();

			// LineupView, LineupSubstitutionPopup, LineupPopup: the user and the lineup of the type asked for.
			On("POST", "/api/lineup-index", c => new JsonObject { ["user"] = Get("user"), ["lineup"] = Lineup(c.Value("lineupType")) });
			// LineupView shown with no lineup loaded: the lineup of that type, synced to the data tree's /lineup.
			On("POST", "/api/indx", c => Sync("/lineup", Lineup("MAIN")));
			On("POST", "/api/indx-event", c => Sync("/lineup", Lineup("EVENT")));
			// The lineup as sent (Lineup's keys) is kept for its type; the players' lineups follow it.
			On("POST", "/api/lineup-registration", c => {
				State["lineups"][LineupType(c.Value("lut"))] = c.Body.DeepClone();
				MarkLineupPlayers();
				var reply = PlayerSyncs(null);
				reply["user"] = Get("user");
				reply["lineup"] = Lineup(c.Value("lut"));
				return reply;
			});
			// AutoLineupPlayersPopup: the lineup the server would make, from the seed.
			On("POST", "/api/check-auto-lineup", c => {
				var auto = Get("autoLineup");
				auto["lut"] = LineupType(c.Value("lineupType"));
				return auto;
			});

			// InventoryView: the user's locker limits (PlayerLockerCountReply).
			On("GET", "/api/player-locker-count", c => new JsonObject {
				["error"] = false, ["maxPlayerLocker"] = State["user"]["mpl"].DeepClone(), ["maxChangeLocker"] = State["user"]["mcl"].DeepClone(),
				["playerLockerCount"] = State["playerLocker"].AsArray().Count });
			// InventoryPlayerPopup: selling gives the sold players (each with the gold the seed gives it, "rga") and
			// drops them; the user's gold grows by it (the client adds it itself, so the user is not synced).
			On("POST", "/api/selling-players", c => {
				var sold = new JsonArray();
				var ids = Ids(c.Value("playerIds"));
				foreach (var player in Players(ids)) {
					sold.Add(player.DeepClone());
					State["user"]["gld"] = (int)State["user"]["gld"] + (int)player["rga"];
					State["players"].AsArray().Remove(player);
				}
				var reply = PlayerSyncs(ids);
				reply["rst"] = sold;
				return reply;
			});
			// InventoryButtons' locker button: the locker's players; InventoryLockerView moves those sent into the
			// inventory (the reply's moved players and their cards).
			On("GET", "/api/inventory/locked-players", c => {
				FillIn("playerLocker", "playerDefaults");
				return new JsonObject { ["items"] = Get("playerLocker") };
			});
			On("POST", "/api/inventory-locker-players", c => {
				var moved = new JsonArray();
				var ids = Ids(c.Value("playerIds"));
				foreach (var player in State["playerLocker"].AsArray().Where(p => ids.Contains(p["id"].ToString())).ToList()) {
					State["playerLocker"].AsArray().Remove(player);
					State["players"].AsArray().Add(player);
					moved.Add(player.DeepClone());
				}
				return new JsonObject { ["movedPlayers"] = moved, ["movedCards"] = moved.DeepClone(), ["created"] = new JsonArray(), ["crushedPlayer"] = null };
			});
			On("POST", "/api/read-badge", c => new JsonObject());
			// Lock and unlock ("lck"), then the players' lock states again.
			On("POST", "/api/lock-players", c => {
				var ids = Ids(c.Value("playerIds"));
				foreach (var player in Players(ids)) player["lck"] = c.Value("isLock") == "true";
				return PlayerSyncs(ids);
			});
			On("POST", "/api/update-player-locks", c => PlayerSyncs(null));

			// TeamInfoPopup: the user's own team (the team, its main player and the seed's "teamInfo") or another
			// team of the seed's "otherTeams".
			On("GET", "/api/team-info", c => {
				string teamId = c.Value("teamId");
				if (teamId != State["team"]["uid"].ToString()) {
					return State["otherTeams"][teamId] == null ? new JsonObject() : State["otherTeams"][teamId].DeepClone();
				}
				var info = Get("team").AsObject();
				foreach (var value in State["teamInfo"].AsObject()) info[value.Key] = value.Value.DeepClone();
				foreach (var player in State["players"].AsArray()) {
					if ((bool)player["mpl"]) info["mpl"] = player.DeepClone();
				}
				return info;
			});

			// PlayerBigCardPopup's lock button: the player's lock as sent.
			On("POST", "/api/lock-player", c => {
				foreach (var player in Players(Ids(c.Value("id")))) player["lck"] = string.Equals(c.Value("locked"), "true", System.StringComparison.OrdinalIgnoreCase);
				return PlayerSyncs(new[] { c.Value("id") });
			});
			// ChangeMainPlayerPopup: the player sent is the main player ("mpl"), no other (the client sets its flags itself).
			On("POST", "/api/change-main-player", c => {
				foreach (var player in State["players"].AsArray()) player["mpl"] = player["id"].ToString() == c.Value("mainPlayerId");
				return new JsonObject();
			});

			// InventoryView's skill tab: the seed's "subSkillBook" (books by grade, each grade's combine material
			// count and gold, the books each result gives, the grade last combined).
			On("GET", "/api/sub-skill-book", c => new JsonObject { ["error"] = false, ["data"] = Get("subSkillBook") });
			// SkillCombinePopup: a combine takes the grade's material count of books and its gold and gives the next
			// grade the books of the seed's result ("subSkillBookCombineResult"); the combine tutorial
			// (PostFinishCombineTutorial) combines the grade last chosen without gold and ends its trigger.
			On("POST", "/api/sub-skill-book-combine", c => CombineSubSkillBooks(c.Value("subSkillBookGrade"), true));
			On("POST", "/api/finish-combine-tutorial", c => {
				RemoveTrigger("COMBINE_SUB_SKILL_BOOK");
				return CombineSubSkillBooks(State["subSkillBook"]["lastSelectedBookGrade"].ToString(), false);
			});
			// MainSkillMaterialPopup: the skill takes the seed's "mainSkillEnhanceResult" (grade, exp), the materials
			// are gone and their gold (the property data's "mse" by grade) is taken; the reply's currencies and player.
			On("POST", "/api/player/skill/enhance", c => {
				JsonNode owner = null;
				foreach (var player in State["players"].AsArray()) {
					foreach (var skill in (player["msk"] ?? new JsonArray()).AsArray()) {
						if (skill["id"].ToString() == c.Value("skillId")) {
							owner = player;
							foreach (var value in State["mainSkillEnhanceResult"].AsObject()) skill[value.Key] = value.Value.DeepClone();
						}
					}
				}
				foreach (var material in Players(Ids(c.Value("materialPlayerIds")))) {
					string grade = State["playerOrigins"].AsArray().First(o => o["poi"].ToString() == material["poi"].ToString())["grd"].ToString();
					State["user"]["gld"] = (int)State["user"]["gld"] - (int)State["propertyData"]["mse"][grade]["gld"];
					State["players"].AsArray().Remove(material);
				}
				return new JsonObject {
					["currencies"] = new JsonObject { ["gold"] = State["user"]["gld"].DeepClone(), ["diamond"] = State["user"]["dmd"].DeepClone() },
					["players"] = new JsonArray(owner.DeepClone()) };
			});
			// InventoryView's limit-break tutorial: the material players of the seed's "limitBreakTutorial".
			On("GET", "/api/limit-break-tutorial-data", c => {
				var players = new JsonArray();
				foreach (var player in Players(State["limitBreakTutorial"].AsArray().Select(id => id.ToString()).ToList())) players.Add(player.DeepClone());
				return players;
			});

			// LineupPopup for another team (TeamInfoPopup's order button): its team, lineup and players from the seed's
			// "otherLineups", the players filled in as the own ones are.
			On("GET", "/api/lineup-info", c => {
				var info = State["otherLineups"][c.Value("teamId")];
				if (info == null) return new JsonObject();
				foreach (var player in info["players"].AsArray()) {
					foreach (var value in State["playerDefaults"].AsObject()) {
						if (player[value.Key] == null) player[value.Key] = value.Value.DeepClone();
					}
				}
				return info.DeepClone();
			});

			// LimitBreakPopup: the player after the break takes the seed's "limitBreakResult" (count, points, level),
			// the material is gone; the reply's "playerResult" is that player.
			On("POST", "/api/req-limit-break", c => {
				var player = Players(Ids(c.Value("playerId")))[0];
				foreach (var value in State["limitBreakResult"].AsObject()) player[value.Key] = value.Value.DeepClone();
				foreach (var material in Players(Ids(c.Value("materialId")))) State["players"].AsArray().Remove(material);
				var reply = PlayerSyncs(new[] { c.Value("playerId") });
				reply["playerResult"] = player.DeepClone();
				return reply;
			});
		}

		JsonObject CombineSubSkillBooks(string grade, bool paid)
		{
			if (char.IsDigit(grade[0])) grade = "GRADE" + grade;
			var data = State["subSkillBook"];
			var material = data["subSkillBookCombineMaterials"][grade];
			string result = State["subSkillBookCombineResult"].ToString();
			var books = data["subSkillBooks"];
			var next = books["GRADE" + (int.Parse(grade.Substring(5)) + 1)];
			books[grade]["amt"] = (int)books[grade]["amt"] - (int)material["mct"];
			next["amt"] = (int)next["amt"] + (int)data["subSkillCombineResultCondition"][result];
			if (paid) State["user"]["gld"] = (int)State["user"]["gld"] - (int)material["gld"];
			data["lastSelectedBookGrade"] = grade;
			return new JsonObject {
				["subSkillBookData"] = data.DeepClone(), ["subSkillBookCombineResult"] = result, ["subSkillBookGrade"] = grade, ["user"] = Get("user") };
		}

		void RemoveTrigger(string trigger)
		{
			var triggers = State["user"]["ttg"].AsArray();
			foreach (var item in triggers.ToList()) {
				if (item.ToString() == trigger) triggers.Remove(item);
			}
		}

		/// <summary>The ids of a list sent as JSON ("[1,2]") or joined by commas.</summary>
		static List<string> Ids(string list)
		{
			var ids = new List<string>();
			foreach (var id in (list ?? string.Empty).Trim('[', ']').Split(',')) {
				if (id.Trim().Length > 0) ids.Add(id.Trim().Trim('"'));
			}
			return ids;
		}

		/// <summary>The state's players with these ids.</summary>
		List<JsonNode> Players(List<string> ids)
		{
			var found = new List<JsonNode>();
			foreach (var player in State["players"].AsArray()) {
				if (ids.Contains(player["id"].ToString())) found.Add(player);
			}
			return found;
		}

		void FillIn(string list, string defaults)
		{
			foreach (var item in State[list].AsArray()) {
				foreach (var value in State[defaults].AsObject()) {
					if (item[value.Key] == null) item[value.Key] = value.Value.DeepClone();
				}
			}
		}

		/// <summary>
		/// The sync records of the players with these ids ("/players/ID", as HRBallUIManager types them): PUT for one
		/// the state holds, DELETE for one it no longer holds; null: every player in the state.
		/// </summary>
		JsonObject PlayerSyncs(IEnumerable<string> ids)
		{
			var syncs = new JsonArray();
			var players = new Dictionary<string, JsonNode>();
			foreach (var player in State["players"].AsArray()) players[player["id"].ToString()] = player;
			foreach (var id in ids ?? players.Keys) {
				JsonNode player;
				syncs.Add(players.TryGetValue(id, out player)
					? new JsonObject { ["pth"] = "/players/" + id, ["mtd"] = "PUT", ["val"] = player.DeepClone() }
					: new JsonObject { ["pth"] = "/players/" + id, ["mtd"] = "DELETE" });
			}
			return new JsonObject { ["snc"] = syncs };
		}

		/// <summary>"MAIN" for a lineup type sent as a name or as its number (LineupType: NONE, MAIN, EVENT, ALL).</summary>
		static string LineupType(string type)
		{
			return type == "2" || type == "EVENT" ? "EVENT" : "MAIN";
		}

		JsonNode Lineup(string type)
		{
			return State["lineups"][LineupType(type)].DeepClone();
		}

		/// <summary>Each player's "lut": MAIN or EVENT for a player in that lineup, ALL in both, none in neither.</summary>
		void MarkLineupPlayers()
		{
			var types = new Dictionary<string, string>();
			foreach (var type in new[] { "MAIN", "EVENT" }) {
				foreach (var lp in State["lineups"][type]["lps"].AsArray()) {
					string id = lp["pid"].ToString();
					types[id] = types.ContainsKey(id) && types[id] != type ? "ALL" : type;
				}
			}
			foreach (var player in State["players"].AsArray()) {
				string type;
				player.AsObject().Remove("lut");
				if (types.TryGetValue(player["id"].ToString(), out type)) {
					player["lut"] = type;
				}
			}
		}
	}
}
