using HRBall.View;
using UnityEngine;
using UnityEngine.SceneManagement;
using Valvador.UI;
using Xunit;

// The engine stand-in has one player loop and one set of scene objects for the whole process, so
// tests that run it must not run at the same time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace HRBall.Tests
{
	[Collection("PlayerLoop")]
	public class TutorialMatchTests
	{
		/// <summary>
		/// A first login plays the tutorial through GameTacticsPlayView_Tutorial and MgrInGame_Tutorial, the
		/// player making the touches it asks for: the home run makes it 5-6 on the match view's top bar, then the lobby loads.
		/// </summary>
		[Fact]
		public void TutorialPlaysToItsFinalScoreAndLoadsTheLobby()
		{
			using (var start = new ProgramStart())
			{
				UILabel away = null, home = null;
				Assert.True(start.RunUntil(() => {
					if (UIManager.Instance != null && UIManager.Instance.CurrentView is GameTacticsPlayView_Tutorial view && home == null) {
						away = view.Find<UILabel>("TopInfo/Away/Score");
						home = view.Find<UILabel>("TopInfo/Home/Score");
					}
					return SceneManager.GetActiveScene().name == "Lobby" && UIManager.Instance.CurrentView is LobbyView;
				}, 120f));
				Assert.Equal("5", away.text);
				Assert.Equal("6", home.text);
				Assert.Empty(start.Exceptions);
			}
		}
	}
}
