using System.Linq;
using HRBall.Host;
using HRBall.Popup;
using HRBall.View;
using UnityEngine;
using Valvador.UI;
using Xunit;

namespace HRBall.Tests
{
	/// <summary>
	/// The social jobs from the program's start through the game-server stand-in: opinion box, ticker, closed beta.
	/// </summary>
	[Collection("PlayerLoop")]
	public class SocialTests
	{
		internal static bool Shown<T>() where T : UILayer
		{
			var layer = Object.FindObjectOfType<T>();
			return layer != null && layer.IsActive && !layer.Loading && !UIManager.Instance.FindPopup<LoadingPopup>().IsActive;
		}

		/// <summary>What the popup's prefab button of that result (OK, Cancel ...) reports.</summary>
		internal static void Result(UIPopup popup, PopupResults result)
		{
			typeof(UIPopup).GetMethod("OnResult", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(popup, new object[] { result });
		}

		/// <summary>The console (where the stand-in logs each call) from now on, written on to the former one too.</summary>
		internal static System.IO.StringWriter Log()
		{
			var log = new System.IO.StringWriter();
			var console = System.Console.Out;
			System.Console.SetOut(new Tee(log, console));
			return log;
		}

		class Tee : System.IO.StringWriter
		{
			readonly System.IO.TextWriter a, b;
			public Tee(System.IO.TextWriter a, System.IO.TextWriter b) { this.a = a; this.b = b; }
			public override void WriteLine(string value) { lock (a) a.WriteLine(value); b.WriteLine(value); }
		}

		[Fact]
		public void OpinionBoxSendsTheTypedOpinion()
		{
			var log = Log();
			using (var start = new ProgramStart("--tap HRBallUIManager.MoveLinkTarget:OPINION_BOX", "--tap OpinionBoxView.OnChangeString")) {
				Assert.True(start.RunUntil(() => Shown<OpinionBoxView>()));
				var view = Object.FindObjectOfType<OpinionBoxView>();
				// An empty opinion leaves the send button off.
				Assert.False(view.Find<UIButton>("SendBtn").isEnabled);
				IntroPlayer.Taps.Add("--type OpinionBoxView/Text=More night games");
				IntroPlayer.Taps.Add("--tap OpinionBoxView.OnChangeString");
				Assert.True(start.RunUntil(() => view.Find<UIButton>("SendBtn").isEnabled));
				EventDelegate.Execute(view.Find<UIButton>("SendBtn").onClick);
				Assert.True(start.RunUntil(() => Shown<OpinionBoxPopup>()));
				var popup = UIManager.Instance.FindPopup<OpinionBoxPopup>();
				Assert.Equal("More night games", popup.Find<UILabel>("Text/Scroll/Label").text);
				EventDelegate.Execute(popup.Find<UIButton>("SendBtn").onClick);
				Assert.True(start.RunUntil(() => !popup.IsActive && view.Find<UIInput>("Text").value == ""));
				Assert.Contains("POST /api/questionnaire/submission -> 200", log.ToString());
				Assert.Empty(start.Exceptions);
			}
		}
	
		[Fact]
		public void TeamFacilitiesShowTheSlotsAndAFinishedBuilding()
		{
			using (var start = new ProgramStart("--tap HRBallUIManager.MoveLinkTarget:TEAM_FACILITY")) {
				Assert.True(start.RunUntil(() => Shown<TeamFacilitiesMyView>()));
				var view = Object.FindObjectOfType<TeamFacilitiesMyView>();
				Assert.Equal(1L, CommonData.user.userId);
				Assert.Equal("[00B0FFFF]([-]1[00B0FFFF]/2)", view.Find<UILabel>("Scroll/Batter/Count/Count").text);
				Assert.True(view.Find("Scroll/Batter_1/Facility/Enable/Sprite").activeSelf);
				Assert.True(view.Find("Scroll/Batter_3/Facility/work").activeSelf);
				Assert.True(view.Find("Scroll/Pitcher_2/Facility/build").activeSelf);
				Assert.True(view.Find("Scroll/Batter_4/Facility/Empty").activeSelf);
				// The finished building (slot 2) told to the server: no longer waiting for completion.
				Assert.True(view.Find("Scroll/Batter_2/Facility/Enable/CompleteBtn").activeSelf);
				IntroPlayer.Taps.Add("--tap TeamFacilitiesMyView.OnClickFacilities:Batter_2");
				Assert.True(start.RunUntil(() => Shown<TeamFacilitiesMyView>() && !view.Find("Scroll/Batter_2/Facility/Enable/CompleteBtn").activeSelf));
				Assert.True(view.Find("Scroll/Batter_2/Facility/Enable/Sprite").activeSelf);
				Assert.Empty(start.Exceptions);
			}
		}
	}
}
