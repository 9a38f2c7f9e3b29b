using System;
using GameServerStandIn;
using UnityEngine;

namespace HRBall.Host
{
	/// <summary>
	/// Starts the game server's stand-in (stubs/GameServer) where the client's setting points it: the port of
	/// apiUrl in Resources "Setting/setting" (BuildPhaseSetting's file), when that host is 127.0.0.1.
	/// </summary>
	public static class GameServerStart
	{
		static GameServer server;

		public static void Start()
		{
			TextAsset setting = Resources.Load<TextAsset>("Setting/setting");
			var apiUrl = setting == null ? null : System.Text.Json.Nodes.JsonNode.Parse(setting.text)["apiUrl"];
			Uri uri;
			if (apiUrl == null || !Uri.TryCreate(apiUrl.ToString(), UriKind.Absolute, out uri) || uri.Host != GameServer.Host) {
				Console.WriteLine("HRBall host: the setting names no 127.0.0.1 API; no game server started");
				return;
			}
			server = GameServer.Start(uri.Port);
			Console.WriteLine("HRBall host: game server stand-in at " + server.Url);
		}

		public static void Stop()
		{
			if (server != null) {
				server.Dispose();
				server = null;
			}
		}
	}
}
