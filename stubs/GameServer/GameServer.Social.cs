// The game server's stand-in, social and account jobs: settings, opinion box, friends, team facilities, clan,
// ticker and closed beta. Each reply is in the shape the client's own code maps; what changes is kept in State.
using System;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
	public partial class GameServer
	{
		partial void AddSocialRoutes()
		{
			// The tickers the server holds at its start ("heldTickers") go to the first ticker poll; TickerPopup's
			// notices are "tickerNotices".
			foreach (var ticker in State["heldTickers"].AsArray()) {
				State["tickers"].AsArray().Add(ticker.DeepClone());
			}

			// OptionSettingPopup posts the push settings (values as "True"/"False"); the next GET /api/setting-data gives them.
			On("POST", "/api/user/setting", c => {
				var setting = State["setting"];
				setting["pfr"] = c.Value("push_friend") == "True";
				setting["pcl"] = c.Value("push_clan") == "True";
				setting["prk"] = c.Value("push_ranking") == "True";
				setting["ptr"] = c.Value("push_trade") == "True";
				return Sync();
			});
			// OpinionBoxPopup sends the typed opinion; it is kept in "opinions".
			On("POST", "/api/questionnaire/submission", c => {
				State["opinions"].AsArray().Add(c.Value("message"));
				return Sync();
			});

			// FriendView: "friends" holds the teams the user knows, each with its relation to the user (FRIEND, REQUEST:
			// the user asked, REQUESTED: they asked, NONE: recommended); the calls change the relation.
			On("GET", "/api/friend-list", c => new JsonObject {
				["friends"] = Friends("FRIEND"), ["recommend"] = Friends("NONE"), ["revokedFriends"] = new JsonArray() });
			On("GET", "/api/request-friend", c => Friends("REQUEST", "REQUESTED"));
			On("GET", "/api/friend", c => Friend(c.Value("friendId")).DeepClone());
			On("GET", "/api/friend-search", c => {
				var found = new JsonArray();
				foreach (var friend in Friends("NONE", "REQUESTED")) {
					string value = c.Value("searchValue") ?? string.Empty;
					if (c.Value("searchOption") == "ID" ? friend["fid"].ToString() == value : friend["tnm"].ToString().Contains(value)) {
						found.Add(friend.DeepClone());
					}
				}
				return new JsonObject { ["fds"] = found, ["fsl"] = found.Count };
			});
			On("POST", "/api/friend", c => Relate(c.Value("friendId"), "REQUEST"));
			On("PUT", "/api/friend", c => Relate(c.Value("friendId"), "FRIEND"));
			On("DELETE", "/api/friend", c => Relate(c.Value("friendId"), "NONE"));
			On("POST", "/api/breach-friend", c => Relate(c.Value("friendUserId"), "NONE"));
			On("POST", "/api/friend-revoke", c => Relate(c.Value("friendUserId"), "NONE"));
			// Training at friends' centres: the friends training a player of the user (tpi), and the finished trainings
			// returned with the experience the seed gives each (tex) and its reward item ("trainingRewardItem"), after
			// which the friend trains no one.
			On("GET", "/api/friend-training-status", c => {
				var training = new JsonArray();
				foreach (var friend in Friends("FRIEND")) {
					if (friend["tpi"] != null) training.Add(friend.DeepClone());
				}
				return training;
			});
			On("POST", "/api/team-facilities-return-all-training", c => {
				var rewards = new JsonArray();
				foreach (var friend in State["friends"].AsArray()) {
					if (friend["rel"].ToString() == "FRIEND" && friend["tst"].ToString() == "FINISHED") {
						rewards.Add(new JsonObject { ["pid"] = friend["tpi"].DeepClone(), ["exp"] = friend["tex"].DeepClone(), ["itm"] = Get("trainingRewardItem") });
						friend["tst"] = "NONE";
						friend.AsObject().Remove("tpi");
					}
				}
				return rewards;
			});
			// A stamp message marks the friend stamped (sst) and goes to the top of the friend's guest book
			// ("guestBooks" by the friend's id) as the user's team's.
			On("POST", "/api/stamp-message", c => {
				var friend = Friend(c.Value("friendUserId"));
				friend["sst"] = friend["sst"].ToString() == "BE_STAMPED" ? "BOTH" : "STAMPED";
				friend["msg"] = c.Value("message");
				GuestBook(c.Value("friendUserId")).Insert(0, new JsonObject {
					["fui"] = State["user"]["uid"].DeepClone(), ["tnm"] = State["team"]["nme"].DeepClone(), ["fpt"] = State["team"]["ptm"].DeepClone(),
					["tit"] = new JsonObject { ["lv"] = 0 }, ["msg"] = c.Value("message"), ["rgd"] = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ssZ") });
				return Sync();
			});
			// TFGuestRoomPopup's list of a friend's guest book, at player/{user}/get_all_friend_guest_books/{friend}.
			foreach (var known in State["friends"].AsArray()) {
				string id = known["fid"].ToString();
				On("GET", "/api/player/" + State["user"]["uid"] + "/get_all_friend_guest_books/" + id, c => new JsonObject { ["guestBooks"] = GuestBook(id).DeepClone() });
			}

			// TeamFacilitiesMyView: the lobby ("facilities": slots btf/ptf, training centre, veterans); a finished building
			// is NORMAL at its level once its completion is told.
			On("GET", "/api/team-facilities-lobby", c => Get("facilities"));
			On("POST", "/api/team-facilities-build-complete", c => {
				var facility = Slot(c.Value("slot"));
				facility["bst"] = "NORMAL";
				return facility.DeepClone();
			});
			// The facility parts the user holds ("facilityInventory"), which the build and upgrade popups count.
			On("GET", "/api/team-facilities-inventory", c => Get("facilityInventory"));
			// A facility built in an empty slot is under way for the build time of the property data's next level
			// (fbc, minutes); a removed one leaves its slot empty.
			On("POST", "/api/team-facilities-build", c => {
				var facility = Slot(c.Value("slot"));
				facility["tft"] = c.Value("type");
				facility["lvl"] = facility["lvl"].GetValue<int>() + 1;
				facility["bst"] = "BUILDING";
				facility["rms"] = State["propertyData"]["fbc"]["LEVEL" + facility["lvl"]]["btm"].GetValue<int>() * 60;
				return facility.DeepClone();
			});
			On("DELETE", "/api/team-facilities", c => {
				var facility = Slot(c.Value("slot"));
				facility["tft"] = "NONE";
				facility["lvl"] = 0;
				facility["bst"] = "BUILDABLE";
				return Sync();
			});
			// The training centre's upgrade runs for the property data's build time of its level (tcc, given in seconds);
			// once complete it stands at the next level.
			On("POST", "/api/team-facilities-training-center-upgrade", c => {
				var centre = State["facilities"]["tct"];
				centre["bst"] = "BUILDING";
				centre["brs"] = State["propertyData"]["tcc"][centre["tcl"].ToString()]["btm"].DeepClone();
				return Sync();
			});
			On("POST", "/api/team-facilities-training-center-build-complete", c => {
				var centre = State["facilities"]["tct"];
				centre["bst"] = "NORMAL";
				centre["tcl"] = centre["tcl"].GetValue<int>() + 1;
				return centre.DeepClone();
			});
			// The veterans: a registered player joins the batters' (vbi) or pitchers' (vpi) list by his origin's
			// position; a change puts the new one in the old one's place.
			On("POST", "/api/team-facilities-veteran-register", c => {
				Veterans(c.Value("playerId")).Add(long.Parse(c.Value("playerId")));
				return Sync();
			});
			On("PUT", "/api/team-facilities-veteran-change", c => {
				var veterans = Veterans(c.Value("targetPlayerId"));
				for (int i = 0; i < veterans.Count; i++) {
					if (veterans[i].ToString() == c.Value("currentPlayerId")) veterans[i] = long.Parse(c.Value("targetPlayerId"));
				}
				return Sync();
			});
			// A veteran's removal takes him off his list.
			On("POST", "/api/team_facilities/delete_player", c => {
				var veterans = Veterans(c.Value("playerId"));
				for (int i = veterans.Count - 1; i >= 0; i--) {
					if (veterans[i].ToString() == c.Value("playerId")) veterans.RemoveAt(i);
				}
				return Sync();
			});
			// A player sent to a friend's training centre: the friend trains him (tpi, TRAINING).
			On("POST", "/api/team-facilities-training-center", c => {
				var friend = Friend(c.Value("friendUserId"));
				friend["tpi"] = long.Parse(c.Value("playerId"));
				friend["tst"] = "TRAINING";
				return Sync();
			});
			// A building's assist: the friends asked to help ("facilityAssists"), also at player/{user}/get_facility_assist/{slot};
			// TFHelpCallPopup's friends (player/{user}/list_friends, each marked once asked: far) and the call for a
			// friend's help (player/{user}/help_call_facility_assist/{slot}/friend/{friend}), which adds him as asked.
			On("GET", "/api/facility-assist", c => new JsonObject { ["facilityAssistProgress"] = Get("facilityAssists") });
			string player = "/api/player/" + State["user"]["uid"];
			On("GET", player + "/list_friends", c => new JsonObject { ["friends"] = Friends("FRIEND") });
			foreach (int slot in new[] { 1001, 1002, 1003, 1004, 1005, 2001, 2002, 2003, 2004, 2005 }) {
				On("GET", player + "/get_facility_assist/" + slot, c => new JsonObject { ["facilityAssistProgress"] = Get("facilityAssists") });
				foreach (var known in State["friends"].AsArray()) {
					var friend = known;
					On("POST", player + "/help_call_facility_assist/" + slot + "/friend/" + friend["fid"], c => {
						friend["far"] = true;
						State["facilityAssists"].AsArray().Add(new JsonObject { ["tnm"] = friend["tnm"].DeepClone(), ["bas"] = "REQUESTED" });
						return Sync();
					});
				}
			}
			// TeamFacilitiesFriendView: a friend's facilities ("friendFacilities") with the friend's team, stamped or not.
			On("GET", "/api/team-facility-lobby-v2", c => {
				var friend = Friend(c.Value("friendUserId"));
				var lobby = Get("friendFacilities");
				lobby["tnm"] = friend["tnm"].DeepClone();
				lobby["fpt"] = friend["pft"].DeepClone();
				lobby["fst"] = friend["sst"].ToString() == "STAMPED" || friend["sst"].ToString() == "BOTH";
				return lobby;
			});

			// ClanView and its popups: the user's clan ("clan"), its members and join requests ("clanMembers",
			// "clanRequests"); accepting, appointing, auto join and expelling change them.
			// A user who left the clan has none (null); ClanView then lists the clans to join ("clanLobby").
			On("GET", "/api/clan-home", c => Find(State["clanMembers"], "uid", State["user"]["uid"].ToString()) == null ? NoValue : Get("clan"));
			On("POST", "/api/clan-leave", c => {
				Take(State["clanMembers"].AsArray(), "uid", State["user"]["uid"].ToString());
				return ClanCount();
			});
			On("POST", "/api/clan-lobby", c => new JsonObject { ["cls"] = Get("clanLobby"), ["tcc"] = State["clanLobby"].AsArray().Count });
			On("POST", "/api/clan-home-summary", c => new JsonObject { ["clanHomeSummary"] = Get("clan") });
			On("GET", "/api/clan/clan-members", ClanMembers);
			// ClanManagementPopup reads these replies in the envelope (code above 0, data).
			On("GET", "/api/getClanMemberList", c => Envelope(ClanMembers(c)));
			On("POST", "/api/setClanAutoJoin", c => {
				State["clan"]["ajt"] = c.Value("isAuto") == "True" || c.Value("isAuto") == "true";
				return Envelope(null);
			});
			On("POST", "/api/saveClanJoinAccept", c => {
				var request = Take(State["clanRequests"].AsArray(), "id", c.Value("targetUserId"));
				if (c.Value("isAccepted") == "True" || c.Value("isAccepted") == "true") {
					State["clanMembers"].AsArray().Add(new JsonObject {
						["uid"] = request["id"].DeepClone(), ["nme"] = request["nme"].DeepClone(), ["cpt"] = "MEMBER", ["pft"] = request["pft"].DeepClone(),
						["tlv"] = request["tlv"].DeepClone(), ["tpw"] = request["tpw"].DeepClone(), ["tad"] = 0, ["jnd"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() });
				}
				ClanCount();
				return Envelope(null);
			});
			On("POST", "/api/saveClanJoinAppoint", c => {
				foreach (var member in State["clanMembers"].AsArray()) {
					if (member["uid"].ToString() == c.Value("targetUserId")) {
						member["cpt"] = c.Value("newPosition");
					}
				}
				return Envelope(null);
			});
			On("DELETE", "/api/deleteClanJoin", c => {
				Take(State["clanMembers"].AsArray(), "uid", c.Value("memberId"));
				ClanCount();
				return Envelope(null);
			});
		}

		/// <summary>ClanMemberList: the clan, its members and the join requests.</summary>
		JsonNode ClanMembers(Call call)
		{
			return new JsonObject { ["cln"] = Get("clan"), ["jus"] = Get("clanMembers"), ["rju"] = Get("clanRequests") };
		}

		/// <summary>The clan's member count follows its member list.</summary>
		JsonNode ClanCount()
		{
			State["clan"]["mct"] = State["clanMembers"].AsArray().Count;
			return Sync();
		}

		/// <summary>A friend's guest book (made empty at first).</summary>
		JsonArray GuestBook(string friendId)
		{
			if (State["guestBooks"][friendId] == null) State["guestBooks"][friendId] = new JsonArray();
			return State["guestBooks"][friendId].AsArray();
		}

		/// <summary>The veteran list (vbi or vpi) a player goes to by his origin's main position.</summary>
		JsonArray Veterans(string playerId)
		{
			var player = Find(State["players"].AsArray(), "id", playerId);
			var origin = Find(State["playerOrigins"].AsArray(), "poi", player["poi"].ToString());
			string position = origin["mps"].ToString();
			return State["facilities"][position == "SP" || position == "RP" || position == "CL" ? "vpi" : "vbi"].AsArray();
		}

		/// <summary>Removes and gives the item of the list whose key has that value.</summary>
		static JsonNode Take(JsonArray list, string key, string value)
		{
			var item = Find(list, key, value);
			list.Remove(item);
			return item;
		}

		/// <summary>The facility in a slot ("BATTER2" or its number) of the user's lobby, under btf or ptf.</summary>
		JsonNode Slot(string slot)
		{
			int number;
			if (int.TryParse(slot, out number)) {
				slot = (number > 2000 ? "PITCHER" + (number - 2000) : "BATTER" + (number - 1000));
			}
			return State["facilities"][slot.StartsWith("B") ? "btf" : "ptf"][slot];
		}

		/// <summary>Copies of the known teams with one of these relations.</summary>
		JsonArray Friends(params string[] relations)
		{
			var list = new JsonArray();
			foreach (var friend in State["friends"].AsArray()) {
				if (Array.IndexOf(relations, friend["rel"].ToString()) >= 0) {
					list.Add(friend.DeepClone());
				}
			}
			return list;
		}

		JsonNode Friend(string id)
		{
			foreach (var friend in State["friends"].AsArray()) {
				if (friend["fid"].ToString() == id) {
					return friend;
				}
			}
			return null;
		}

		JsonNode Relate(string id, string relation)
		{
			Friend(id)["rel"] = relation;
			return Sync();
		}
	}
}
