using System.Collections.Generic;
using GameServerStandIn;
using HRBall.Host;
using HRBall.Components;
using HRBall.DataModel;
using HRBall.Popup;
using HRBall.View;
using UnityEngine;
using Valvador.Data;
using Valvador.UI;
using Xunit;
using static HRBall.Tests.ProgramStart;

namespace HRBall.Tests
{
	/// <summary>
	/// Ranking from the start (link RANKING): RankingView's overview with the season's report and reward, the coin shop its button opens (the prefab's
	/// isCoinshop), the standings, the next game's ready popup, its start with what the first commit sent, and its match with
	/// the tactics' replies to its result and back to RankingView.
	/// </summary>
	[Collection("PlayerLoop")]
	public class RankingMatchTests : System.IDisposable
	{
		public void Dispose()
		{
			ProgramStart.DropDestroyedPrefabs();
		}

		[Fact]
		public void RankingShowsItsShopStandingsAndPlaysAGameWithItsTactics()
		{
			using (var start = new ProgramStart("--tap HRBallUIManager.MoveLinkTarget:RANKING")) {
				// The season's report, then its reward, once.
				Assert.True(start.RunUntil(() => Shown<RankingReportResultPopup>() != null));
				Assert.Equal("6", Shown<RankingReportResultPopup>().Find<UILabel>("Frame/BonusData/FinalStar").text);
				Assert.Equal("5", Shown<RankingReportResultPopup>().Find<UILabel>("Frame/TotalStar").text);
				IntroPlayer.Taps.Add("--tap RankingReportResultPopup.Close");
				Assert.True(start.RunUntil(() => Shown<RankingResultRewardPopup>() != null));
				Assert.Equal("6", Shown<RankingResultRewardPopup>().Find<UILabel>("Data/Top/Star").text);
				Assert.True(Shown<RankingResultRewardPopup>().Find("Data/Fame").activeSelf);
				IntroPlayer.Taps.AddRange(new[] { "--tap RankingResultRewardPopup.Close", "--tap RankingButtons.OnClickRCoin" });
				Assert.True(start.RunUntil(() => Shown<RankingCoinShopPopup>() != null));
				Assert.Equal("12", UIManager.Instance.CurrentView.Find<UILabel>("Rank").text);
				var shop = Shown<RankingCoinShopPopup>();
				Assert.Equal(2, (shop.Find<DataHolder>("ShopList/ScrollView/Data").Data as List<RankingCoinMarket>).Count);
				shop.Close();

				IntroPlayer.Taps.AddRange(new[] { "--tap RankingButtons.OnClickStanding" });
				Assert.True(start.RunUntil(() => Shown<RankingStandingPopup>() != null));
				Assert.Equal("3", Shown<RankingStandingPopup>().Find<UILabel>("Common/Star").text);
				// The Friend tab shows the user's rank among friends, and the seed's user has none.
				EventDelegate.Execute(Shown<RankingStandingPopup>().Find<UIButton>("TabButtons/Friend").onClick);
				Assert.Equal("0", Shown<RankingStandingPopup>().Find<UILabel>("Common/Rank").text);
				IntroPlayer.Taps.AddRange(new[] { "--tap RankingStandingPopup.Close", "--tap RankingView.OnClickPlay" });
				Assert.True(start.RunUntil(() => Shown<RankingReadyPopup>() != null));
				EventDelegate.Execute(Shown<RankingReadyPopup>().Find<UIButton>("Frame/StartBtn").onClick);
				// The match (the InGame scene): the tactics' reply (the seed's home run) makes it 2-0 for the away side, the
				// user's; then the play view the first commit hands the game on to.
				Assert.True(start.RunUntil(() => UIManager.Instance.CurrentView is GameTacticsPlayView));
				var match = UIManager.Instance.CurrentView;
				Assert.True(start.RunUntil(() => UIManager.Instance.CurrentView is GamePlayView, 120f), string.Join("\n", start.Exceptions));
				Assert.Equal("2", match.Find<UILabel>("TopInfo/Away/Score").text);
				// GamePlayView shows the next tactic plate appearance's match-up, whose next brings the match back; the
				// reply then ends the game, whose result shows the match's final score, and its Next goes back to RankingView.
				var result = UIManager.Instance.CurrentView.GetComponentInChildren<ResultStateController>(true);
				UILabel away = result.Find<UILabel>("awayScore"), home = result.Find<UILabel>("homeScore");
				UILabel matchAway = match.Find<UILabel>("TopInfo/Away/Score"), matchHome = match.Find<UILabel>("TopInfo/Home/Score");
				UILabel runsAway = UIManager.Instance.CurrentView.Find<UILabel>("scoreBoard/rInfo/Away"), runsHome = UIManager.Instance.CurrentView.Find<UILabel>("scoreBoard/rInfo/Home");
				UILabel ninthHome = UIManager.Instance.CurrentView.Find<UILabel>("scoreBoard/Inning9/Home");
				Assert.True(start.RunUntil(() => UIManager.Instance.CurrentView is RankingView, 120f), string.Join("\n", start.Exceptions));
				Assert.Equal(new[] { "3", "0" }, new[] { matchAway.text, matchHome.text });
				Assert.Equal(new[] { matchAway.text, matchHome.text }, new[] { away.text, home.text });
				Assert.Equal(new[] { matchAway.text, matchHome.text }, new[] { runsAway.text, runsHome.text });
				// The home side batted in the bottom of the 9th: its 9th inning has a score.
				Assert.Equal("0", ninthHome.text);
				var sent = GameServer.Current.State["rankingStarted"];
				Assert.Equal("Ranking", sent["lgt"].ToString());
				Assert.Equal(3, (int)sent["cid"]);
				Assert.Equal(2001, (int)sent["hom"][0]);
				Assert.Equal("HARD", sent["hsl"].ToString());
				// A second game whose tactics the server refuses: the match shows the server's message.
				GameServer.Current.State["refusals"]["POST /api/ranking-tactics"] = System.Text.Json.Nodes.JsonNode.Parse("{\"cod\":300,\"msg\":\"ranking_closed\",\"eac\":\"NONE\"}");
				IntroPlayer.Taps.Add("--tap RankingView.OnClickPlay");
				Assert.True(start.RunUntil(() => Shown<RankingReadyPopup>() != null));
				EventDelegate.Execute(Shown<RankingReadyPopup>().Find<UIButton>("Frame/StartBtn").onClick);
				Assert.True(start.RunUntil(() => Shown<MessagePopup>() != null && System.Array.Exists(Shown<MessagePopup>().GetComponentsInChildren<UILabel>(true), l => l.text == "ranking_closed"), 120f), string.Join("\n", start.Exceptions));
				Assert.True(start.Exceptions.Count == 0, string.Join("\n", start.Exceptions));
			}
		}
	}
}
