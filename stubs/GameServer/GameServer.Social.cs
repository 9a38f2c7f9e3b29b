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
		}
	}
}
