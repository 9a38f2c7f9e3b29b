using HRBall.DataModel;
using HRBall.Popup;
using UnityEngine;
using Valvador.Data;
using Valvador.NGUI;
using Valvador.UI;
using Xunit;
using static HRBall.Tests.TeamNameChangeTests;

namespace HRBall.Tests
{
	/// <summary>
	/// Ranking: the standings the server replies open the standings popup showing the player's own line.
	/// </summary>
	[Collection ("PlayerLoop")]
	public class RankingStandingTests
	{
		[Fact]
		public void TheRepliedStandingsShowTheOwnRankAndStars ()
		{
			var url = DataSourceTests.Serve (200, "{\"myRankingTeam\":{\"tid\":7,\"rnk\":12,\"sta\":3,\"dif\":5,\"r\":9,\"er\":4}," +
				"\"topRankingTeams\":[],\"myRankAroundTeams\":[],\"friendRankingTeams\":[]}", out var listener);
			using (listener) {
				HttpApiTests.apiHost = new System.Uri (url).Authority;
				PlayerLoop.Reset ();
				DataSourceTests.CreateDataSource (typeof (HttpApiTests.Root).AssemblyQualifiedName);
				new GameObject ("UI Root").AddComponent<UIManager> ();
				var popup = UIManager.Instance.Popup<RankingStandingPopup> ();
				foreach (var tab in new[] { "Top", "My", "Friend" }) {
					Add<UIButton> (popup, "TabButtons/" + tab);
					Add<UISprite> (popup, "TabButtons/" + tab);
					Add<Transform> (popup, tab + "/Empty");
					foreach (var part in new[] { typeof (UIPanel), typeof (UIScrollView), typeof (DataHolder), typeof (DataScrollPanel) })
						Add<Transform> (popup, tab + "/ListPanel/Scroll/Data").gameObject.AddComponent (part);
				}
				popup.transform.Find ("Friend").gameObject.SetActive (false);
				foreach (var label in new[] { "Rank", "TotalScore", "AddScore", "MinusScore", "Star", "Result" })
					Add<UILabel> (popup, "Common/" + label);

				RankingStandingPopup.Open ();

				DataSourceTests.RunUntil (() => popup.gameObject.activeSelf);
				Assert.Contains (popup, UIManager.Instance.CurrentPopups);
				Assert.Equal ("12", popup.transform.Find ("Common/Rank").GetComponent<UILabel> ().text);
				Assert.Equal ("3", popup.transform.Find ("Common/Star").GetComponent<UILabel> ().text);
				Assert.Equal ("5", popup.transform.Find ("Common/TotalScore").GetComponent<UILabel> ().text);
				Assert.True (popup.transform.Find ("Top").gameObject.activeSelf);
			}
		}
	}
}
