using HRBall.DataModel;
using HRBall.Popup;
using UnityEngine;
using Valvador.Data;
using Valvador.NGUI;
using Valvador.LitJson;
using Valvador.UI;
using Xunit;
using static HRBall.Tests.TeamNameChangeTests;

namespace HRBall.Tests
{
	/// <summary>
	/// Scenario mode: choosing a slot asks the server for its origins and opens the difficulty popup on the
	/// easiest difficulty not yet cleared perfectly, with that origin's match shown.
	/// </summary>
	[Collection ("PlayerLoop")]
	public class ScenarioDifficultyTests
	{
		[Fact]
		public void ASlotsOriginsOpenOnTheFirstDifficultyNotPerfect ()
		{
			string origin = "\"soi\":5,\"htm\":\"YOMIURI_GIANTS\",\"atm\":\"CHUNICHI_DRAGONS\",\"tog\":\"YOMIURI_GIANTS\",\"spo\":[]";
			var url = DataSourceTests.Serve (200, "[{\"dif\":\"EASY\",\"nme\":\"Opening\"," + origin + "},{\"dif\":\"NORMAL\",\"nme\":\"Comeback\"," + origin +
				"},{\"dif\":\"HARD\",\"nme\":\"Walk-off\"," + origin + "}]", out var listener);
			using (listener) {
				HttpApiTests.apiHost = new System.Uri (url).Authority;
				PlayerLoop.Reset ();
				DataSourceTests.CreateDataSource (typeof (HttpApiTests.Root).AssemblyQualifiedName);
				new GameObject ("UI Root").AddComponent<UIManager> ();
				var popup = UIManager.Instance.Popup<ScenarioDifficultySelectPopup> ();
				foreach (var difficulty in new[] { "EASY", "NORMAL", "HARD" }) {
					Add<UISprite> (popup, "TopUI/" + difficulty + "/Frame");
					Add<BoxCollider> (popup, "TopUI/" + difficulty + "/Frame");
					Add<Transform> (popup, "TopUI/" + difficulty + "/Star");
					Add<Transform> (popup, "TopUI/" + difficulty + "/Result");
				}
				foreach (var label in new[] { "TopUI/Name", "TopUI/Des", "MidUI/Date", "MidUI/AwayTeamName", "MidUI/HomeTeamName" })
					Add<UILabel> (popup, label);
				foreach (var part in new[] { "MidUI/AwayLogo", "MidUI/HomeLogo", "MidUI/AwayMine/x", "MidUI/HomeMine/x" })
					Add<UISprite> (popup, part);
				Add<UIButton> (popup, "Frame/PlayerSelectBtn");
				foreach (var part in new[] { typeof (UIPanel), typeof (UIScrollView), typeof (DataHolder), typeof (DataScrollPanel) })
					Add<Transform> (popup, "GoalList/Scroll/Data").gameObject.AddComponent (part);
				var slot = JsonMapper.ToObject<ScenarioSlot> ("{\"soi\":5,\"sds\":[{\"dif\":\"HARD\",\"psg\":false},{\"dif\":\"EASY\",\"dcs\":\"PERFECT\",\"psg\":true},{\"dif\":\"NORMAL\",\"dcs\":\"GOOD\",\"psg\":true}]}");

				popup.Open (slot);

				DataSourceTests.RunUntil (() => popup.gameObject.activeSelf);
				Assert.Equal ("Comeback", popup.transform.Find ("TopUI/Name").GetComponent<UILabel> ().text);
				Assert.Equal ("ingame_pannel_on", popup.transform.Find ("TopUI/NORMAL/Frame").GetComponent<UISprite> ().spriteName);
				Assert.True (popup.transform.Find ("TopUI/EASY/Star").gameObject.activeSelf);
				Assert.False (popup.transform.Find ("TopUI/HARD/Frame").GetComponent<BoxCollider> ().enabled);
			}
		}
	}
}
