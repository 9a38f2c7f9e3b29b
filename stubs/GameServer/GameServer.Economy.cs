// The game server stand-in's economy calls: trade, gacha, shops and purchase, attendance and presents, missions and
// achievements, each in the shape the client's screens map, from the seed's "trade", "gacha", "shop", "attendance",
// "gifts", "missions" and "achievements". What the server would decide (a draw's cards, prices, rewards) is the seed's.
using System;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
	public partial class GameServer
	{
		partial void AddEconomyRoutes()
		{
			// Trade (TradeView, Trade*Popup): the shop's listings and tickets, the user's own listings, the records.
			// The seed's "tradeReturned" are the user's listings the server closed, to be taken back (cancelled).
			if (State["tradeReturned"] != null) {
				foreach (var returned in State["tradeReturned"].AsArray()) {
					State["trade"]["mine"].AsArray().Add(returned.DeepClone());
				}
			}
			On("GET", "/api/trade-list", c => new JsonObject { ["trs"] = Part("trade", "trs"), ["ttk"] = Part("trade", "ttk"), ["ntd"] = false });
			On("POST", "/api/trade-register-list", c => new JsonObject { ["trs"] = Part("trade", "mine") });
			On("POST", "/api/trade-record", c => new JsonObject { ["trs"] = Part("trade", "records"), ["ntd"] = false });
			// A listing's seller player (the seed's "sellers", or the user's own) and the user's players it wishes for.
			On("GET", "/api/wish-player-list", c => {
				var trade = FindTrade(c.Value("tradeId"));
				var wished = trade == null ? new long[0] : trade["spo"].AsArray().Select(o => (long)o).ToArray();
				return new JsonObject {
					["sellerPlayer"] = trade == null ? null : State["trade"]["sellers"].AsArray().Concat(State["players"].AsArray()).FirstOrDefault(p => (long)p["id"] == (long)trade["sri"])?.DeepClone(),
					["wishPlayers"] = new JsonArray(State["players"].AsArray().Where(p => wished.Contains((long)p["poi"])).Select(p => p.DeepClone()).ToArray()),
				};
			});
			// Registering lists the player with the wished origins among the user's listings; unregistering and
			// cancelling take the listing off.
			On("POST", "/api/trade-register", c => {
				var player = State["players"].AsArray().FirstOrDefault(p => p["id"].ToString() == c.Value("rpi"));
				var trade = State["trade"];
				trade["mine"].AsArray().Add(new JsonObject {
					["id"] = (long)trade["next"], ["stt"] = "REGISTER", ["stn"] = State["team"]["nme"].DeepClone(), ["sri"] = JsonNode.Parse(c.Value("rpi")),
					["sro"] = player == null ? null : player["poi"].DeepClone(), ["spo"] = c.Body["wpo"].DeepClone(), ["rms"] = trade["rms"].DeepClone(), ["tvl"] = "MIDDLE",
				});
				trade["next"] = (long)trade["next"] + 1;
				return Sync();
			});
			On("POST", "/api/trade-un-register", c => { RemoveTrades("mine", "sri", c.Value("sellerReleaseId")); return Sync(); });
			On("POST", "/api/trade-register-cancel", c => { RemoveTrades("mine", "id", c.Value("tradeId")); return Sync(); });
			// A wish (a trade for a ticket) or a scout takes the listing off the shop, records the trade and takes the
			// tickets paid.
			On("POST", "/api/trade-wish", TradeDone);
			On("POST", "/api/trade-scout", TradeDone);

			// Gacha (GachaView, GachaBuyPopup): the campaigns, a draw (the seed's cards for the campaign and kind, BUCK
			// or BUCKS, at the campaign's price), the chance list and the point rewards.
			// The chance list shows each origin's growth types: "gachaOriginDefaults" gives them to origins without.
			if (State["gachaOriginDefaults"] != null) {
				FillIn("playerOrigins", "gachaOriginDefaults");
			}
			// The seed's "gachaGradeChances" are the packs' chances by grade (by pack id), which the chance list reads.
			foreach (var campaign in State["gachaGradeChances"] == null ? new JsonArray() : State["gacha"]["info"]["campaigns"].AsArray()) {
				campaign["cdp"]["pgc"] = State["gachaGradeChances"][campaign["cdp"]["id"].ToString()]?.DeepClone();
			}
			On("GET", "/api/gacha-info", c => Get("gacha")["info"].DeepClone());
			On("POST", "/api/buy-campaign", c => Draw(c, false));
			On("POST", "/api/buy-ticket-campaign", c => Draw(c, true));
			On("GET", "/api/gasha-player-chance-list", c => Part("gacha", "chances"));
			On("GET", "/api/point-gacha-rewawrd-list", c => Part("gacha", "pointRewards"));

			// Shops (ItemShopView, GoodsShop*Popup): the product groups by shop type; a product bought with game
			// currency changes the user as the seed's "effects" for it say (a ball product's reply holds its group as
			// the result, which the ball shop maps); the rating and the parents' agreement are kept; a payment is prepared,
			// and the store stand-in, not this server, answers the money part (unpaid).
			On("GET", "/api/product-group", c => Part("shop", c.Value("shopType")));
			On("GET", "/api/diamond", c => Part("shop", "DIAMOND"));
			On("POST", "/api/products", c => {
				var reply = Effect(c.Value("productId"));
				var group = State["shop"].AsObject().FirstOrDefault(g => g.Value is JsonArray && g.Value.AsArray().Any(p => p["id"].ToString() == c.Value("productId")));
				if (group.Key == "BALL_CHARGE") {
					reply["rst"] = group.Value.DeepClone();
				}
				return reply;
			});
			On("POST", "/api/my-page-goods", c => Effect(c.Value("id")));
			On("GET", "/api/prepare-payment", c => new JsonObject { ["pst"] = "OK" });
			On("POST", "/api/purchase", c => { State["user"]["pcr"] = c.Value("purchaseRated"); return Sync("/user", Get("user")); });
			On("POST", "/api/agreement", c => { State["shop"]["agreement"] = c.Value("agreement"); return Sync(); });
			// The scenario-point shop (the ranking-coin shop is GameModes'): its goods and points; a purchase takes the seed's price off
			// the points and counts the good bought, as the shops' replies say.
			On("GET", "/api/shop/scenario", c => Get("shop")["scenario"]);
			On("POST", "/api/shop/scenario", c => PointPurchase("scenario", "scenarioPointMarkets", "scenarioShopPoint", c.Value("itemId")));

			// Attendance (AttendancePopup, AttendanceSpecial*Popup): the month's days with today's, and the special
			// attendance, whose cards the player opens, holds, changes (to an origin of the seed's) or looks at.
			On("GET", "/api/attendance", c => Part("attendance", "daily"));
			On("POST", "/api/get/com.rennoto.hrb.sydaza.jp", c => Part("attendance", "special"));
			foreach (var card in State["attendance"]["special"]["sap"].AsArray()) {
				int day = (int)card["day"];
				string path = "/api/dailySpecialAttendance/";
				On("POST", path + "nextPlayer/day/" + day, c => SpecialCard(day, "stt", "OPEN"));
				On("POST", path + "hold/day/" + day, c => SpecialCard(day, "stt", "HOLD"));
				On("GET", path + "bigCard/day/" + day, c => Part("attendance", "special"));
				foreach (var origin in State["attendance"]["changes"].AsArray().Append(card["poi"])) {
					long poi = (long)origin;
					On("POST", path + "changeChance/day/" + day + "/playerOriginId/" + poi, c => SpecialCard(day, "poi", poi));
				}
			}

			// Presents (PresentPopup): the gift list; receiving one or all (of a kind) takes them off the list and gives
			// the user what the seed's "effects" for each say. The reply is the user (with its sync, for the header).
			On("GET", "/api/gift-list", c => Part("gifts", "list"));
			On("GET", "/api/sub-home-info", c => new JsonObject { ["me"] = Get("user") });
			On("PATCH", "/api/gift", c => Receive(g => g["id"].ToString() == c.Value("giftId")));
			On("PATCH", "/api/gift-all", c => Receive(g => (g["itm"]["ity"].ToString() == "CUBE") == (c.Value("itemType") == "CUBE")));

			// Missions (MissionPopup): the daily and weekly missions; a finished one's reward is marked received and
			// gives the user the seed's effect for it; a weekly reward counts as received (the achieved missions' marks
			// them received) and answers the week.
			On("GET", "/api/mission-data", c => Get("missions")["data"].DeepClone());
			On("POST", "/api/mission-reward", c => {
				string id = c.Body["mission"]?["mid"]?.ToString();
				var mission = State["missions"]["data"]["dailyMissionStates"].AsArray().FirstOrDefault(m => m["mid"].ToString() == id);
				if (mission != null) {
					mission["rcr"] = true;
				}
				return Effect(State["missions"]["effects"][id ?? string.Empty]);
			});
			On("POST", "/api/weekly-mission-reward", c => {
				var week = State["missions"]["data"]["weeklyMissionStateData"];
				var reward = week["mwr"].AsArray().FirstOrDefault(r => r["typ"].ToString() == c.Value("type"));
				if (reward != null) {
					reward["trc"] = (int)reward["trc"] + 1;
				}
				// The achieved missions' reward marks them received; a bingo reward takes one off its gainable count.
				if (c.Value("type") == "ACHIEVE") {
					foreach (var mission in week["msw"].AsArray().Where(m => (bool)m["acv"])) {
						mission["rcr"] = true;
					}
				} else {
					string gainable = c.Value("type") == "BINGO_LINE" ? "glr" : "gcr";
					week[gainable] = Math.Max(0, (int)week[gainable] - 1);
				}
				var reply = Effect(State["missions"]["effects"][c.Value("type")]);
				reply["rst"] = week.DeepClone();
				return reply;
			});

			// Achievements (AchievementView): the categories, a category's achievements, and claiming an achieved
			// one's reward (marked with the time, the user given the seed's effect for it).
			On("GET", "/api/user/achievement", c => new JsonObject { ["userAchievementCategory"] = Part("achievements", "categories") });
			On("GET", "/api/user/achievement/sub", c => new JsonObject {
				["userAchievement"] = new JsonArray(State["achievements"]["list"].AsArray().Where(a => a["ach"]["ac"]["nm"].ToString() == c.Value("category")).Select(a => a.DeepClone()).ToArray()) });
			On("POST", "/api/user/achievement/reward", c => {
				var achieved = State["achievements"]["list"].AsArray().First(a => a["ach"]["id"].ToString() == c.Value("achievement_id"));
				achieved["rdt"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
				var reply = Effect(State["achievements"]["effects"][c.Value("achievement_id")]);
				reply["userAchievement"] = achieved.DeepClone();
				return reply;
			});
		}

		JsonNode SpecialCard(int day, string key, JsonNode value)
		{
			State["attendance"]["special"]["sap"].AsArray().First(p => (int)p["day"] == day)[key] = value;
			return Part("attendance", "special");
		}

		JsonNode Receive(Func<JsonNode, bool> which)
		{
			var gifts = State["gifts"]["list"].AsArray();
			foreach (var gift in gifts.Where(which).ToList()) {
				Effect(State["gifts"]["effects"][gift["id"].ToString()]);
				gifts.Remove(gift);
			}
			var user = Get("user").AsObject();
			user["snc"] = Sync("/user", Get("user"))["snc"].DeepClone();
			return user;
		}

		JsonNode PointPurchase(string shop, string goods, string points, string itemId)
		{
			var market = State["shop"][shop];
			var good = market[goods].AsArray().First(g => g["id"].ToString() == itemId);
			good["pcc"] = (int)good["pcc"] + 1;
			market[points] = (int)market[points] - (int)good["prc"];
			return new JsonObject { [points] = market[points].DeepClone(), ["purchaseCount"] = good["pcc"].DeepClone() };
		}

		/// <summary>The seed's effect of a product on the user's values (e.g. {"dmd":-30,"mpl":10}), as a sync of the user.</summary>
		JsonNode Effect(string productId)
		{
			return Effect(State["shop"]["effects"][productId]);
		}

		JsonNode Effect(JsonNode effect)
		{
			if (effect != null) {
				foreach (var change in effect.AsObject()) {
					State["user"][change.Key] = (int)State["user"][change.Key] + (int)change.Value;
				}
			}
			return Sync("/user", Get("user"));
		}

		/// <summary>
		/// A draw: the seed's cards for the kind ("BUCK" or "BUCKS") join the players under new ids (a sync of each), the campaign's price
		/// for that kind comes off the user's gold or diamonds (or the tickets off the campaign's), and the campaign's
		/// draw count goes up by the cards drawn.
		/// </summary>
		JsonNode Draw(Call call, bool tickets)
		{
			var campaign = State["gacha"]["info"]["campaigns"].AsArray().First(k => k["id"].ToString() == call.Value("campaignId"));
			var players = State["players"].AsArray();
			long id = players.Max(p => (long)p["id"]);
			var drawn = new JsonArray();
			foreach (var card in State["gacha"]["draws"][call.Value("type")].AsArray()) {
				var player = card.DeepClone();
				player["id"] = ++id;
				players.Add(player.DeepClone());
				drawn.Add(player);
			}
			var config = campaign["ucc"];
			config["cnt"] = (int)config["cnt"] + drawn.Count;
			var reply = Sync(drawn.SelectMany(p => new object[] { "/players/" + p["id"], p.DeepClone() }).ToArray());
			if (tickets) {
				campaign["tkc"] = (int)campaign["tkc"] - drawn.Count;
				State["gacha"]["info"]["totalTicketCount"] = (int)State["gacha"]["info"]["totalTicketCount"] - drawn.Count;
				reply["ticketCount"] = drawn.Count;
				reply["totalTicketCount"] = State["gacha"]["info"]["totalTicketCount"].DeepClone();
				reply["campaignInfo"] = campaign.DeepClone();
			} else {
				var paid = campaign["cps"].AsArray().First(k => k["pt"].ToString() == call.Value("type"));
				string currency = campaign["cdp"]["crt"].ToString() == "DIAMOND" ? "dmd" : "gld";
				State["user"][currency] = (int)State["user"][currency] - (int)paid["pc"];
				reply["snc"].AsArray().Add(Sync("/user", Get("user"))["snc"][0].DeepClone());
			}
			reply["players"] = drawn;
			reply["campaignConfig"] = config.DeepClone();
			return reply;
		}

		/// <summary>A copy of State[name][key].</summary>
		JsonNode Part(string name, string key)
		{
			return State[name][key] == null ? null : State[name][key].DeepClone();
		}

		JsonNode FindTrade(string id)
		{
			var trade = State["trade"];
			return trade["trs"].AsArray().Concat(trade["mine"].AsArray()).FirstOrDefault(t => t["id"].ToString() == id);
		}

		void RemoveTrades(string list, string key, string value)
		{
			var trades = State["trade"][list].AsArray();
			foreach (var trade in trades.Where(t => t[key] != null && t[key].ToString() == value).ToList()) {
				trades.Remove(trade);
			}
		}

		JsonNode TradeDone(Call call)
		{
			var trade = State["trade"];
			var listing = trade["trs"].AsArray().FirstOrDefault(t => t["sri"].ToString() == call.Value("sellerReleaseId"));
			var paid = call.Body["param"]?["wrd"];
			var mine = paid == null ? null : State["players"].AsArray().FirstOrDefault(p => p["id"].ToString() == paid["rpi"]?.ToString());
			if (listing != null) {
				trade["records"].AsArray().Add(new JsonObject {
					["poi"] = mine == null ? null : mine["poi"].DeepClone(), ["pto"] = listing["sro"].DeepClone(), ["plc"] = 0, ["slc"] = listing["slp"]?.DeepClone(),
					["ptn"] = listing["stn"].DeepClone(), ["cdt"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
				});
				trade["trs"].AsArray().Remove(listing);
			}
			var ticket = trade["ttk"].AsArray().FirstOrDefault(t => paid != null && t["ttk"].ToString() == paid["ttk"]?.ToString());
			if (ticket != null) {
				ticket["amt"] = (int)ticket["amt"] - (int)paid["ptn"];
			}
			return Sync();
		}
	}
}
