// Stands in for the game's server, which can't be had here: a small HTTP server on 127.0.0.1 (HttpListener)
// that keeps its state in memory, seeded from seed.json, and answers the calls the client makes on its way
// from the start (GameServer.Routes.cs). It is no rebuilt game server: no game rules, only replies in the
// shapes the client's own code sends and maps.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using System.Web;

namespace GameServerStandIn
{
	/// <summary>
	/// One call as the server got it: method, path (without "?query"), query and body (JSON, or a form as an
	/// object of strings; null when empty).
	/// </summary>
	public class Call
	{
		public string Method;
		public string Path;
		public NameValueCollection Query;
		public JsonNode Body;

		/// <summary>A body or query value as a string, or null.</summary>
		public string Value(string name)
		{
			var body = Body as JsonObject;
			if (body != null && body[name] != null) {
				return body[name] is JsonValue ? body[name].ToString() : body[name].ToJsonString();
			}
			return Query[name];
		}
	}

	/// <summary>
	/// The game server's stand-in. Start(port) listens on 127.0.0.1:port (0 picks a free port); every call is
	/// logged as "GameServer: METHOD path -> status". State holds what the seed gave and the calls changed.
	/// </summary>
	public partial class GameServer : IDisposable
	{
		public const string Host = "127.0.0.1";

		readonly HttpListener listener = new HttpListener();
		readonly Dictionary<string, Func<Call, JsonNode>> routes = new Dictionary<string, Func<Call, JsonNode>>();

		/// <summary>The server's data: user, team, setting, tickers, logins, players, playerOrigins (as in seed.json).</summary>
		public readonly JsonObject State;

		/// <summary>Where each call's log line goes (the console by default).</summary>
		public Action<string> Log = Console.WriteLine;

		public int Port { get; private set; }

		/// <summary>The server started last (the one the host started for the program).</summary>
		public static GameServer Current { get; private set; }

		/// <summary>"http://127.0.0.1:port".</summary>
		public string Url
		{
			get { return "http://" + Host + ":" + Port; }
		}

		GameServer(int port, string seed)
		{
			State = JsonNode.Parse(seed ?? ReadSeed()).AsObject();
			AddRoutes();
			if (port == 0) {
				var probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
			}
			Port = port;
			listener.Prefixes.Add(Url + "/");
			listener.Start();
			new Thread(Serve) { IsBackground = true, Name = "GameServer" }.Start();
			Current = this;
		}

		/// <summary>Starts the server on 127.0.0.1:port (0 = a free port), from seed (JSON) or seed.json.</summary>
		public static GameServer Start(int port, string seed = null)
		{
			return new GameServer(port, seed);
		}

		static string ReadSeed()
		{
			using (var stream = typeof(GameServer).Assembly.GetManifestResourceStream("GameServer.seed.json"))
			using (var reader = new StreamReader(stream)) {
				return reader.ReadToEnd();
			}
		}

		public void Dispose()
		{
			listener.Close();
		}

		void Serve()
		{
			while (true) {
				HttpListenerContext context;
				try {
					context = listener.GetContext();
				} catch (Exception) {
					return; // closed
				}
				// Each call on its own thread, so a held ticker poll holds up no other call.
				ThreadPool.QueueUserWorkItem(_ => {
					try {
						Answer(context);
					} catch (Exception e) {
						if (listener.IsListening) {
							Log("GameServer: " + e.Message);
						}
					}
				});
			}
		}

		void Answer(HttpListenerContext context)
		{
			var request = context.Request;
			var call = new Call {
				Method = request.HttpMethod,
				Path = NormalizePath(request.Url.AbsolutePath),
				Query = HttpUtility.ParseQueryString(request.Url.Query),
			};
			string text = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
			if (text.Length > 0) {
				if ((request.ContentType ?? string.Empty).Contains("x-www-form-urlencoded")) {
					var form = new JsonObject();
					var values = HttpUtility.ParseQueryString(text);
					foreach (string key in values) {
						form[key] = values[key];
					}
					call.Body = form;
				} else {
					call.Body = JsonNode.Parse(text);
				}
			}

			int status = 200;
			JsonNode reply;
			Func<Call, JsonNode> route;
			lock (State) {
				// A call that State's "refusals" names ("METHOD path") gets that error reply ({"cod","msg","eac"},
				// as the 404 below) with status 400: the server refusing the request, as the seed or a test says.
				var refusal = State["refusals"] == null ? null : State["refusals"][call.Method + " " + call.Path];
				if (refusal != null) {
					status = 400;
					reply = refusal.DeepClone();
				} else if (routes.TryGetValue(call.Method + " " + call.Path, out route)) {
					reply = route(call) ?? new JsonObject();
				} else {
					status = 404;
					reply = new JsonObject { ["cod"] = 404, ["msg"] = "no such call: " + call.Method + " " + call.Path, ["eac"] = "NONE" };
				}
			}
			Log("GameServer: " + call.Method + " " + request.Url.PathAndQuery + " -> " + status);
			var bytes = Encoding.UTF8.GetBytes(reply == NoValue ? "null" : reply.ToJsonString());
			context.Response.StatusCode = status;
			context.Response.ContentType = "application/json; charset=utf-8";
			context.Response.ContentLength64 = bytes.Length;
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.Close();
		}

		/// <summary>
		/// "/api/initial/" is "/api/initial".
		/// </summary>
		static string NormalizePath(string path)
		{
			path = WebUtility.UrlDecode(path);
			return path.Length > 1 ? path.TrimEnd('/') : path;
		}

		void On(string method, string path, Func<Call, JsonNode> route)
		{
			routes[method + " " + path] = route;
		}

		/// <summary>A route's reply of JSON null (no value).</summary>
		static readonly JsonObject NoValue = new JsonObject();

		/// <summary>A copy of State[name] (replies never share nodes with the state).</summary>
		JsonNode Get(string name)
		{
			return State[name] == null ? null : State[name].DeepClone();
		}

		/// <summary>The reply envelope the client reads for some calls (HttpRequest.Response, .result): success, a code above 0, data.</summary>
		static JsonObject Envelope(JsonNode data)
		{
			return new JsonObject { ["success"] = true, ["code"] = 1, ["msg"] = string.Empty, ["data"] = data };
		}

		/// <summary>A DataSource sync reply: {"snc":[{"pth":path,"mtd":"PUT","val":value}, ...]}.</summary>
		static JsonObject Sync(params object[] pathsAndValues)
		{
			var syncs = new JsonArray();
			for (int i = 0; i + 1 < pathsAndValues.Length; i += 2) {
				syncs.Add(new JsonObject { ["pth"] = (string)pathsAndValues[i], ["mtd"] = "PUT", ["val"] = (JsonNode)pathsAndValues[i + 1] });
			}
			return new JsonObject { ["snc"] = syncs };
		}
	}
}
