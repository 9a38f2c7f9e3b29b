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
			// (ScenarioGameData with the start param as sent), the tactics (the seed's plate appearances that follow them), the result (ScenarioGameResult: the
			// seed's, the played slot marked with the decision) and the retry, which uses up the result's retry and
			// answers with the slot played and the balls it used (GameServer.Scenario.cs).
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
			On("POST", "/api/scenario-tactics", c => Get("scenarioTactics"));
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
			On("POST", "/api/game/scenario/retry", c => ScenarioRetry());

			// Single league (SingleLeagueView, SingleLeagueReadyPopup, SingleLeagueSchedulePopup): the schedule, a
			// game's ready overview, its start (LeagueStartData: the game's teams, the balls left after the overview's
			// cost; these two in the reply envelope SingleLeagueReadyPopup reads) and its end, which records the seed's outcome of that game in the schedule and
			// moves the schedule on to the next game.
			On("GET", "/api/single-league-schedule", c => Get("singleLeague"));
			foreach (var game in State["singleLeague"]["rgs"].AsArray()) {
				string id = game["gid"].ToString();
				On("GET", "/api/league/single/game/" + id + "/ready/overview", c => {
					var overview = Get("singleLeagueOverview");
					overview["gid"] = long.Parse(id);
					return Envelope(overview);
				});
				On("PUT", "/api/league/game/" + id + "/start", c => Envelope(LeagueStart(State["singleLeague"], id, (int)State["singleLeagueOverview"]["bcs"])));
				On("POST", "/api/league/single/game/" + id + "/end", c => SingleLeagueEnd(id));
			}
			On("POST", "/api/single-league-tactics", c => Sync());
			// The items set on a game before its start (SingleLeagueReadyPopup's apply).
			On("POST", "/api/user/ingame-item/result", c => Sync());
			// Its standings (StandingData; a stat's order by the user's league id and the stat's number, in the reply
			// envelope), its season rewards and a team's info, as the seed has them.
			On("GET", "/api/single-standings", c => new JsonObject { ["standingData"] = Get("singleLeagueStanding") });
			foreach (var stat in State["singleLeagueStatStandings"].AsObject()) {
				string path = "/api/single-league-standing/" + State["singleLeague"]["uli"] + "/" + stat.Key;
				On("GET", path, c => Envelope(stat.Value.DeepClone()));
			}
			On("POST", "/api/get-singleleague-reward-info", c => new JsonObject { ["data"] = Get("singleLeagueRewardInfo") });
			On("GET", "/api/single-league-team-info", c => LeagueTeam(c.Value("teamId"), "singleLeagueTeam"));

			// Growth league (GrowthLeagueView, GrowthLeagueSchedulePage, GrowthLeagueReadyPopup): the schedule; a
			// round's start (balls taken; the server plays up to the game the seed's round stops at for the user,
			// GrowthLeagueStageStartData), the stopped game's overview and play (its score), the rest of the round
			// (the other scores) and its finish (the seed's round result, with its stage's end; the next round, scores cleared).
			On("GET", "/api/growth-league-schedule", c => Get("growthLeague"));
			On("POST", "/api/growth-league-start-round", c => {
				var league = State["growthLeague"];
				var round = State["growthLeagueRound"];
				State["user"]["bal"] = (int)State["user"]["bal"] - (int)league["bcs"];
				league["rsd"] = true;
				foreach (var game in league["gsm"].AsArray()) {
					game["iig"] = game["gid"].ToString() == round["interrupt"].ToString();
					if ((long)game["gid"] < (long)round["interrupt"]) GrowthScore(game);
				}
				var start = Get("growthLeague").AsObject();
				foreach (var key in new[] { "eft", "cmc", "nsc" }) start[key] = round[key].DeepClone();
				start["snc"] = Sync("/user", Get("user"))["snc"].DeepClone();
				return start;
			});
			On("GET", "/api/growth-league-game-overview", c => {
				var overview = Get("growthLeagueOverview");
				overview["gid"] = long.Parse(c.Value("gameId") ?? State["growthLeagueRound"]["interrupt"].ToString());
				return overview;
			});
			On("POST", "/api/play-growth-league", c => {
				GrowthScore(Find(State["growthLeague"]["gsm"], "gid", c.Value("gid") ?? State["growthLeagueRound"]["interrupt"].ToString()));
				return Sync("/user", Get("user"));
			});
			// A released build plays the stopped game as the server decides it: its score, the seed's play result.
			On("GET", "/api/growth-dev-play-result-schedule", c => {
				GrowthScore(Find(State["growthLeague"]["gsm"], "gid", c.Value("gameId")));
				return new JsonObject { ["playResultSchedule"] = Get("growthLeaguePlayResult") };
			});
			On("POST", "/api/end-growth-league", c => Sync());
			On("POST", "/api/growth-league-play-remain-game", c => {
				foreach (var game in State["growthLeague"]["gsm"].AsArray()) GrowthScore(game);
				// The round's games played: the stage's and league's results come with the round's finish.
				var result = GrowthRoundResult();
				result["srs"] = null;
				result["lrs"] = null;
				return result;
			});
			On("POST", "/api/growth-league-finish-round", c => {
				var result = GrowthRoundResult();
				var league = State["growthLeague"];
				league["rnd"] = (int)league["rnd"] + 1;
				league["rsd"] = false;
				foreach (var game in league["gsm"].AsArray()) {
					game["asc"] = -1;
					game["hsc"] = -1;
					game["iig"] = false;
				}
				return result;
			});
			On("POST", "/api/growth-league-tactics", c => Sync());
			// The items set on a game before its start (GrowthLeagueReadyPopup's apply).
			On("POST", "/api/set-ingame-item", c => Sync());
			// The stage's end (GrowthLeagueStageEndPopup, GrowthLeagueTrainingPopup, GrowthLeagueRewardPopup): a
			// training (the seed's reward, the league then finished), the reward picked (a player of that origin
			// joins the user's players), the abandon (the seed's summary; the league starts over); its standings
			// and a team's info, as the seed has them.
			On("POST", "/api/growth-league-training", c => GrowthTraining());
			On("POST", "/api/growth-league-reward", c => GrowthReward(c.Value("playerOriginId")));
			On("POST", "/api/growth-league-abandon", c => GrowthAbandon());
			On("GET", "/api/growth-league-standing", c => Get("growthLeagueStanding"));
			On("GET", "/api/growth-league-team-info", c => LeagueTeam(c.Value("teamId"), "growthLeagueTeam"));
			// A top player's detail: the user's own growth player (the schedule's) or an AI team's (the seed's), with
			// the seed's health and season.
			On("GET", "/api/player-detail-info", c => GrowthPlayerDetail("GrowthPlayer", State["growthLeague"]["gpl"]));
			On("POST", "/api/growth-league-ai-player", c => GrowthPlayerDetail("growthPlayer", State["growthLeagueAiPlayers"][c.Value("playerId")]));

			// Ranking (RankingView, RankingReadyPopup, RankingStandingPopup, RankingCoinShopPopup): the schedule, the
			// next game's overview and its start (LeagueStartData with the seed's teams and game; the start as sent is kept) and end,
			// tactics (the seed's plate appearances that follow them, by the number of plate appearances played), the
			// standings, and the coin shop, whose purchase takes the seed's price off the coins and counts the buy.
			On("GET", "/api/ranking-schedule", c => {
				// The overview, with the season's report and reward (the seed's) until they have been answered once.
				var schedule = Get("rankingSeason").AsObject();
				schedule["ovv"] = Get("ranking");
				State["rankingSeason"] = new JsonObject { ["stt"] = "NONE" };
				return schedule;
			});
			On("GET", "/api/ranking-game-overview", c => Get("rankingGame"));
			string rankingGame = State["rankingGame"]["gid"].ToString();
			On("PUT", "/api/league/game/" + rankingGame + "/start", c => {
				State["rankingStarted"] = c.Body.DeepClone();
				var ranking = new JsonObject { ["gts"] = Get("rankingTeams"), ["rgs"] = new JsonArray(new JsonObject { ["gid"] = long.Parse(rankingGame), ["aid"] = 1, ["hid"] = 2001 }) };
				var start = LeagueStart(ranking, rankingGame, 0);
				start["igm"] = Get("rankingIngame");
				return start;
			});
			On("POST", "/api/league/game/" + rankingGame + "/end", c => Sync());
			On("POST", "/api/ranking-tactics", c => Get("rankingTactics")[c.Value("numberOfPA")]?.DeepClone());
			On("GET", "/api/ranking-standing", c => Get("rankingStanding"));
			On("GET", "/api/shop/ranking", c => Get("rankingShop"));
			On("POST", "/api/shop/ranking", c => {
				var shop = State["rankingShop"];
				var item = Find(shop["rankingCoinMarket"], "id", c.Value("itemId"));
				shop["rankingCoin"] = (int)shop["rankingCoin"] - (int)item["prc"];
				item["pcc"] = (int)item["pcc"] + 1;
				return new JsonObject { ["rankingCoin"] = shop["rankingCoin"].DeepClone(), ["purchaseCount"] = item["pcc"].DeepClone() };
			});

			// Mini games (MiniGameLobbyView, MiniGameReadyPopup, MiniGameView): the modes (MiniGameModes), each mode's
			// stages, a stage's start (the seed's start data), the derby results (the seed's score and unlocks; the stage
			// played with it, the next one opened, the unlocked player held) and the derby tutorials' ends. The derby's
			// batter takes his stance by his origin's hit form, which the seed's origins lack: "miniGameOriginDefaults". The
			// user holds the derbies' in-game guide triggers ("miniGameTutorialTriggers") until their tutorial ends. The strike
			// derby's start holds the match it plays (its simpleIngame: the stage's batters against the user's pitcher).
			FillIn("playerOrigins", "miniGameOriginDefaults");
			MiniGamePitcher();
			foreach (var trigger in State["miniGameTutorialTriggers"].AsArray()) State["user"]["ttg"].AsArray().Add(trigger.DeepClone());
			On("GET", "/api/mini-game", c => Get("miniGame"));
			On("GET", "/api/home-run-derby", c => Get("miniGame")["homerun"]);
			On("GET", "/api/strike-derby", c => Get("miniGame")["strikeout"]);
			On("POST", "/api/mini-game-start", c => Get("miniGameStart"));
			On("POST", "/api/homerun-derby-result", c => MiniGameResult("homerun"));
			On("POST", "/api/strike-derby-result", c => MiniGameResult("strikeout"));
			On("POST", "/api/homerun-derby-tutorial-end", c => MiniGameTutorialEnd("MINI_GAME_HOMERUN_DERBY_INGAME_GUIDE"));
			On("POST", "/api/strike-derby-tutorial-end", c => MiniGameTutorialEnd("MINI_GAME_STRIKE_DERBY_INGAME_GUIDE"));
		}

		/// <summary>A derby's result: the seed's score on the stage in progress, which is played; the next stage opens; its unlocks are held.</summary>
		JsonNode MiniGameResult(string mode)
		{
			var game = State["miniGame"][mode];
			var result = Get("miniGameResult");
			var stage = Find(game["stg"], "sgn", game["psn"].ToString());
			stage["ply"] = true;
			stage["scr"] = result["score"].DeepClone();
			var next = Find(game["stg"], "sgn", ((int)game["psn"] + 1).ToString());
			if (next != null) {
				next["opd"] = true;
				game["psn"] = next["sgn"].DeepClone();
			}
			MiniGameUnlocks(result);
			return result;
		}

		/// <summary>A growth league game played: its score from the seed's round.</summary>
		void GrowthScore(JsonNode game)
		{
			var score = State["growthLeagueRound"]["scores"][game["gid"].ToString()];
			game["asc"] = score[0].DeepClone();
			game["hsc"] = score[1].DeepClone();
		}

		/// <summary>GrowthLeagueRoundResult: the seed's, with the growth player as the schedule holds it.</summary>
		JsonNode GrowthRoundResult()
		{
			var result = State["growthLeagueRound"]["result"].DeepClone();
			result["gpl"] = State["growthLeague"]["gpl"].DeepClone();
			if (result["srs"] != null) result["srs"]["gpl"] = State["growthLeague"]["gpl"].DeepClone();
			return result;
		}

		/// <summary>A league game's start: the game with its two teams from the schedule, the cost taken off the user's balls.</summary>
		JsonNode LeagueStart(JsonNode schedule, string gameId, int ballCost)
		{
			var game = Find(schedule["rgs"], "gid", gameId);
			State["user"]["bal"] = (int)State["user"]["bal"] - ballCost;
			return new JsonObject {
				["lgm"] = new JsonObject {
					["gid"] = long.Parse(gameId),
					["agt"] = Find(schedule["gts"], null, game["aid"].ToString()).DeepClone(),
					["hgt"] = Find(schedule["gts"], null, game["hid"].ToString()).DeepClone(),
					["bco"] = ballCost, ["rbl"] = State["user"]["bal"].DeepClone(), ["bct"] = State["user"]["bct"].DeepClone(), ["nbc"] = false,
				},
				["gld"] = State["user"]["gld"].DeepClone(),
			};
		}

		JsonNode SingleLeagueEnd(string gameId)
		{
			var schedule = State["singleLeague"];
			var game = Find(schedule["rgs"], "gid", gameId);
			var outcome = State["singleLeagueOutcomes"][gameId];
			foreach (var key in new[] { "asc", "hsc", "wpn", "lpn" }) game[key] = outcome[key].DeepClone();
			game["end"] = true;
			string record = outcome["res"].ToString() == "win" ? "win" : outcome["res"].ToString() == "loss" ? "los" : "tie";
			schedule[record] = (int)schedule[record] + 1;
			foreach (var next in schedule["rgs"].AsArray()) {
				if (!(bool)next["end"]) {
					schedule["pgi"] = next["gid"].DeepClone();
					schedule["crd"] = next["rnd"].DeepClone();
					break;
				}
			}
			return Sync("/user", Get("user"));
		}

		/// <summary>The item of list whose key is value (a game team by its team's uid when key is null).</summary>
		static JsonNode Find(JsonNode list, string key, string value)
		{
			foreach (var item in list.AsArray()) {
				if ((key == null ? item["tem"]["uid"] : item[key]).ToString() == value) return item;
			}
			return null;
		}
	}
}
