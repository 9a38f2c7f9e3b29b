using System.Collections;
using UnityEngine;
using Valvador.UI;
using HRBall.Components;
using HRBall.DataModel;

namespace HRBall.View
{
	/// <summary>
	/// The view a league game goes on in between the plate appearances played on screen: it applies those that are
	/// not played on screen, shows the match-up before the next tactic-mode one (whose last next tap brings the
	/// tactics view back for it), and at the game's end the line score and the result, whose Next goes back to the
	/// ranking screen through the loading scene.
	/// </summary>
	public class GamePlayView : UIView
	{
		[SerializeField]
		private CurrentBattleController battleInfoControl;

		[SerializeField]
		private ScoreBoard scoreBoard;

		[SerializeField]
		private ResultStateController resultState;

		private IngameState ingameState;

		private LeagueGameData leagueGameData;

		public void Show(IngameState ingameState, bool showResult)
		{
			this.ingameState = ingameState;
			this.leagueGameData = UIManager.Instance.View<GameTacticsPlayView>().LeagueGameData;
			ShowLayer();
			battleInfoControl.gameObject.SetActive(false);
			resultState.gameObject.SetActive(false);
			scoreBoard.Init(ingameState, leagueGameData);
			StartCoroutine(IngameLoop());
		}

		private IEnumerator IngameLoop()
		{
			while (ingameState.NextPA())
			{
				// A tactic-mode plate appearance is played on screen after its match-up.
				if (ingameState.IsTacticMode)
				{
					battleInfoControl.Reset();
					yield return StartCoroutine(battleInfoControl.SetBattleInfo(leagueGameData.leagueStartData.ingame, ingameState, leagueGameData.myTeam));
					yield break;
				}
				ingameState.UpdateCurrentPA();
			}

			scoreBoard.SetResultScoreBoard(ingameState, leagueGameData);
			yield return StartCoroutine(resultState.ShowResultStateInfo(ingameState, leagueGameData));
			UIManager.Instance.LoadLevel("LoadingScene", new LobbyLoadingParam { viewName = "RankingView", isFromIngame = true });
		}

		public void ShowTacticsPlayView()
		{
			UIManager.Instance.View<GameTacticsPlayView>().Show(leagueGameData, ingameState);
		}
	}
}
