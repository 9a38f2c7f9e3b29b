using System.Linq;
using System.Text.Json.Nodes;
using GameServerStandIn;
using HRBall.DataModel;
using HRBall.View;
using HRBall.Popup;
using Valvador.Http;
using Valvador.UI;
using Xunit;

namespace HRBall.Tests
{
	/// <summary>
	/// A server's error reply reaches the first commit's `request.Error != null` branch: the stand-in refuses a growth
	/// league training, GrowthLeagueTrainingPopup's request.ProcessError() shows the reply's message. The reply's
	/// envelope (success, code, msg, retry, data) as the first commit's readers take it.
	/// </summary>
	[Collection("PlayerLoop")]
	public class ServerErrorTests
	{
		[Fact]
		public void ARefusedTrainingShowsTheServersMessage()
		{
			using (var start = new ProgramStart()) {
				Assert.True(start.RunUntil(() => UIManager.Instance != null && UIManager.Instance.CurrentView is LobbyView && UIManager.Instance.CurrentView.IsActive && CommonData.FindPlayer(1) != null));
				GameServer.Current.State["refusals"]["POST /api/growth-league-training"] = JsonNode.Parse("{\"cod\":300,\"msg\":\"training_closed\",\"eac\":\"NONE\"}");
				var popup = UIManager.Instance.Popup<GrowthLeagueTrainingPopup>();
				popup.Open(new System.Collections.Generic.Dictionary<int, GrowthLeagueTraining> { { 1, GrowthLeagueTraining.TEAM_TRAINING } }, 1, new GrowthPlayer { playerId = 1 });
				popup.StartCoroutine("PostGrowthLeagueTraining", GrowthLeagueTraining.TEAM_TRAINING);
				Assert.True(start.RunUntil(() => UIManager.Instance.FindPopup<MessagePopup>() != null && UIManager.Instance.FindPopup<MessagePopup>().IsActive));
				Assert.Contains(UIManager.Instance.FindPopup<MessagePopup>().GetComponentsInChildren<UILabel>(true), l => l.text == "training_closed");
				Assert.Empty(start.Exceptions);
			}
		}

		[Fact]
		public void TheReplyEnvelopeGivesItsSuccessCodeDataAndRetry()
		{
			var response = APIResponseParser.ParseList<SingleLeaguePlayerStats>("{\"success\":false,\"code\":7,\"msg\":\"busy\",\"retry\":true,\"data\":[{},{}]}");
			Assert.True(!response.success && response.code == 7 && response.msg == "busy" && response.retry && response.result.Count == 2);
			Assert.Equal("Host Stars", new Response("{\"success\":true,\"data\":{\"nme\":\"Host Stars\"}}").getData<Team>().name);
		}
	}
}
