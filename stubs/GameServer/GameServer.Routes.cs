// The calls the game server's stand-in answers, each worked out from the client code that sends and maps it
// (README.md, "Stand-ins", names what it answers). Data paths under /api are CommonData's RestBind members.
using System;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
	public partial class GameServer
	{
		/// <summary>Account tokens handed out by sign-in; opaque to the client, which only stores them.</summary>
		int tokens;

		/// <summary>How long a ticker poll is held while there are no tickers (the client waits up to 60 s).</summary>
		public int TickerHold = 30000;

		void AddRoutes()
		{
			// Boot (DownloadView): the server setting at BuildPhaseSetting.initUrl ("/init?version=1.0.0-AOS"),
			// mapped into ServerSetting; the version is the client's own, so no update is due.
			On("GET", "/init", c => new JsonObject {
				["version"] = (c.Query["version"] ?? string.Empty).Split('-')[0],
				["phase"] = "DEV",
				["cbtPhase"] = string.Empty,
				["apiUrl"] = Url,
				["tickerUrl"] = Url,
				["cdnUrl"] = Url + "/cdn",
				["httpPort"] = 0,
			});
			// "initial/" under the API root: HrballInitData listing the one bundle DownloadView opens itself
			// (playerorigin), served from /cdn. A stand-in bundle's bytes are a placeholder and it holds no
			// assets; the client's own download, MD5 check and record code run on it. The seed's property data are the
			// master tables the player screens read.
			On("GET", "/api/initial", c => new JsonObject {
				["assets"] = new JsonArray(Bundle("playerorigin")), ["assetHash"] = string.Empty, ["propertyData"] = Get("propertyData") });
			On("GET", "/cdn/aos/playerorigin", c => JsonValue.Create("playerorigin"));

			// Sign-in (LoginView): POST {"type","authBody"} to the server root gives the ticket's secret and
			// end point; GET /auth/cyletix/team (first sign-in) or /auth/team (again) the signed-in account.
			On("POST", "/", c => new JsonObject { ["secret"] = NewToken(), ["endPoint"] = Url });
			On("GET", "/auth/cyletix/team", SignedIn);
			On("GET", "/auth/team", SignedIn);
			// Dev sign-in (LoginPopup): HttpApi.Login(id), then the team creation data and the login notices.
			// An id's first sign-in answers the user without a team (a first login, which the client takes to
			// the tutorial) and records the id in "logins"; later ones answer the user and team.
			On("POST", "/api/login", DevLogin);
			On("POST", "/api/user-team-creation-data", c => new JsonObject());
			On("POST", "/api/request-login", c => Sync());
			On("POST", "/api/request-launch-notify-event1", c => Sync());

			// DataSource's paths (CommonData: /user, /team, /players, /playerOrigins under /api): GET gives
			// the value, PUT replaces it, POST (?action=...) answers with the value as a sync of the path.
			foreach (var name in new[] { "user", "team", "players", "playerOrigins" }) {
				string key = name;
				On("GET", "/api/" + key, c => key == "playerOrigins" ? OriginsById() : Get(key));
				On("PUT", "/api/" + key, c => { State[key] = c.Body == null ? null : c.Body.DeepClone(); return Sync(); });
				On("POST", "/api/" + key, c => Sync(".", key == "playerOrigins" ? OriginsById() : Get(key)));
			}
			// The user's lineup (CommonData's /lineup), which the sign-in fetches with the team and players: the main one.
			On("GET", "/api/lineup", c => Lineup("MAIN"));
			// UserSync: the home data at once, then user, team and players by their v1 paths.
			On("GET", "/api/v1/users/home_app", c => new JsonObject { ["user"] = Get("user"), ["team"] = Get("team"), ["players"] = Get("players") });
			On("GET", "/api/v1/users/:id/basic", c => Get("user"));
			On("GET", "/api/v1/teams", c => Get("team"));
			On("GET", "/api/v1/players", c => Get("players"));
			// TickerClient polls the tickers posted since its last poll (TickerResult), at once again after each
			// reply and with a 60 s timeout: a long poll, held here while there are none (the lock is let go).
			// TickerPopup asks for the notices.
			On("GET", "/api/v1/users/ticker", c => {
				if (State["tickers"].AsArray().Count == 0) {
					System.Threading.Monitor.Wait(State, TickerHold);
				}
				var tickers = Get("tickers");
				State["tickers"] = new JsonArray();
				return new JsonObject { ["tks"] = tickers };
			});
			On("GET", "/api/ticker-notice", c => Get("tickerNotices"));

			// Lobby's first screen and its setting popups: settings, the menu (Lobby: banners, content locks), event banners.
			On("GET", "/api/setting", c => Get("setting"));
			On("GET", "/api/setting-data", c => Get("setting"));
			On("GET", "/api/menu-button-popup-data", c => Get("lobby"));
			On("GET", "/api/event-banner-list", c => new JsonArray());

			// Tutorial and team creation (TeamCreationView, HttpApi.PostTutorial): the step and the team name
			// as sent are kept; the reply syncs the user and team.
			On("POST", "/api/tutorial", c => {
				State["tutorial"] = c.Value("step");
				return Sync("/user", Get("user"));
			});
			On("POST", "/api/team-create", TeamCreate);
			On("POST", "/api/tutorial-team-create6", TeamCreate);
			On("POST", "/api/tutorial-skip", TeamCreate);
			On("GET", "/api/team-create", TeamCreate);
			On("GET", "/api/tutorial-team-create6", TeamCreate);
			On("GET", "/api/tutorial-skip", TeamCreate);

			// The jobs past the lobby, each area in its own file.
			AddPlayerRoutes();
			AddEconomyRoutes();
			AddSocialRoutes();
			AddGameModeRoutes();
		}

		/// <summary>Lineup, players and locker, limit break and skills, team info (GameServer.Players.cs).</summary>
		partial void AddPlayerRoutes();

		/// <summary>Trade, gacha, shops, attendance and presents, missions and achievements (GameServer.Economy.cs).</summary>
		partial void AddEconomyRoutes();

		/// <summary>Clan, friends, team facilities, settings, opinion box, closed beta, ticker (GameServer.Social.cs).</summary>
		partial void AddSocialRoutes();

		/// <summary>Scenario, single league, growth league, ranking, mini games (GameServer.GameModes.cs).</summary>
		partial void AddGameModeRoutes();

		string NewToken()
		{
			return "token-" + (++tokens) + "-" + Guid.NewGuid().ToString("N");
		}

		/// <summary>The signed-in account as LoginView reads it (user and team in their own keys).</summary>
		JsonNode SignedIn(Call call)
		{
			string now = DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString();
			return new JsonObject {
				["user"] = Get("user"),
				["team"] = Get("team"),
				["data"] = new JsonObject(),
				["client"] = new JsonObject(),
				["authToken"] = NewToken(),
				["startTime"] = now,
				["openTime"] = now,
			};
		}

		/// <summary>HttpApi.Login(id)'s reply: the user, and the team once the id has signed in before.</summary>
		JsonNode DevLogin(Call call)
		{
			var logins = State["logins"].AsArray();
			string id = call.Value("id");
			foreach (var login in logins) {
				if (login.ToString() == id) {
					return new JsonObject { ["user"] = Get("user"), ["team"] = Get("team") };
				}
			}
			logins.Add(id);
			return new JsonObject { ["user"] = Get("user") };
		}

		/// <summary>CommonData.playerOrigins is keyed by the origin's id ("poi").</summary>
		JsonObject OriginsById()
		{
			var origins = new JsonObject();
			foreach (var origin in State["playerOrigins"].AsArray()) {
				origins[origin["poi"].ToString()] = origin.DeepClone();
			}
			return origins;
		}

		JsonNode TeamCreate(Call call)
		{
			string name = call.Value("teamName");
			if (!string.IsNullOrEmpty(name)) {
				State["team"]["nme"] = name;
			}
			return Sync("/user", Get("user"), "/team", Get("team"));
		}

		/// <summary>The AssetData of a stand-in bundle at /cdn/aos/NAME (its bytes: the JSON string NAME).</summary>
		JsonObject Bundle(string name)
		{
			byte[] bytes = System.Text.Encoding.UTF8.GetBytes(JsonValue.Create(name).ToJsonString());
			return new JsonObject {
				["ver"] = "1", ["bdn"] = name, ["url"] = Url + "/cdn/aos/" + name, ["fsz"] = bytes.Length,
				["hsc"] = Convert.ToHexString(System.Security.Cryptography.MD5.HashData(bytes)).ToLowerInvariant(),
			};
		}
	}
}
