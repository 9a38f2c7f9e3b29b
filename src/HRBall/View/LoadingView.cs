/*
 * Drives the loading screen. It shows the layer, then picks a random localized tip and starts an
 * async scene load, both chosen by the runtime type of the parameter passed to Show. It then
 * writes the rounded percentage to the "Per" label every frame until the load is done.
 * LeagueGameData and ScenarioGameData load "InGame", MiniGameLoadSceneParam loads "MiniGame", and
 * LobbyLoadingParam and MiniGameLobbyParam load "Lobby". Each check is an independent 'as' cast.
 */
using UnityEngine;
using System.Collections;
using Valvador;
using Valvador.UI;
using Valvador.NGUI;
using HRBall;
using HRBall.Common;
using HRBall.DataModel;

namespace HRBall.View
{
	public class LoadingView : UIView
	{
		protected override void OnAwakeLayer()
		{
			base.OnAwakeLayer();
		}
		
		public void Show(object param)
		{
			ShowLayer ();

			StartCoroutine (LoadScene (param));
		}
		
		IEnumerator LoadScene (object param)
		{
			// Waits one frame before starting the load, so the layer shown by Show gets a frame on
			// screen first.
			yield return null;
			
			AsyncOperation async = null;
			
			LeagueGameData ingameParam = param as LeagueGameData;

			if (ingameParam != null)
			{
				// Only these three league types set a tip, and any other type leaves the label as
				// it was.
				switch(ingameParam.type)
				{
					case LeagueType.Single: SetTip(LoadingTipType.Single); break;
					case LeagueType.Growth: SetTip(LoadingTipType.Growth); break;
					case LeagueType.Ranking: SetTip(LoadingTipType.Ranking); break;
				}

				async = UIManager.Instance.LoadLevelAsync ("InGame", ingameParam.viewName, param);
			}

			MiniGameLoadSceneParam miniGameParam = param as MiniGameLoadSceneParam;
			
			if (miniGameParam != null)
			{
				if(miniGameParam.selectData.mode == MiniGameMode.BATTER)
				{
					SetTip(LoadingTipType.HomerunDerby);
				}
				else
				{
					SetTip(LoadingTipType.StrikeDerby);
				}
				
				// Unlike the league branch, this passes selectData rather than the whole parameter
				// to the loaded view.
				async = UIManager.Instance.LoadLevelAsync("MiniGame", miniGameParam.viewName, miniGameParam.selectData);
			}

			ScenarioGameData scenarioParam = param as ScenarioGameData;
			if (scenarioParam != null)
			{
				SetTip(LoadingTipType.All);
				async = UIManager.Instance.LoadLevelAsync("InGame", "GameScenarioEntryView", param);
			}

			LobbyLoadingParam lobbyLoadingParam = param as LobbyLoadingParam;
			if (lobbyLoadingParam != null)
			{
				SetTip(LoadingTipType.All);

				// Only "RankingView" receives the isFromIngame flag, and every other lobby view
				// receives null.
				if (lobbyLoadingParam.viewName == "RankingView")
				{
					async = UIManager.Instance.LoadLevelAsync ("Lobby", lobbyLoadingParam.viewName, lobbyLoadingParam.isFromIngame);
				}
				else
				{
					async = UIManager.Instance.LoadLevelAsync ("Lobby", lobbyLoadingParam.viewName, null);
				}
			}

			MiniGameLobbyParam miniGameLobbyParam = param as MiniGameLobbyParam;
			if(miniGameLobbyParam != null)
			{
				SetTip(LoadingTipType.All);
				async = UIManager.Instance.LoadLevelAsync("Lobby", "MiniGameLobbyView", miniGameLobbyParam);
			}
				
			// Progress runs from 0 to 1 and is scaled to a percentage, so 0.456 becomes 45.6,
			// rounds to 46 and shows as "46 %". The loop yields once per frame.
			while (!async.isDone)
			{
				float progress = async.progress * 100;
				int pRounded = Mathf.RoundToInt(progress);
				
				NGUIUtils.Text(Find<UILabel>("Per"), "{0} %", pRounded);
				
				yield return true;
			}
		}
		
		/// <summary>
		/// Random.Range with ints excludes its upper bound, so All picks 1–21, Single 1–9, Growth
		/// 1–10, Ranking 1–6, HomerunDerby 1–7 and StrikeDerby 1–5. "D2" zero-pads the number, so 7
		/// becomes "tip_07". The key is resolved through Localization and written to the "Tip"
		/// label under a fixed heading.
		/// </summary>
		private void SetTip(LoadingTipType type)
		{
			int count = 0;
			string key = string.Empty;
			
			switch(type)
			{	
				case LoadingTipType.All: 
					count = Random.Range(1, 22); 
					key = "tip_" + count.ToString("D2");
					break;
				case LoadingTipType.Single:
					count = Random.Range(1, 10);
					key = "tip_singleLeague_" + count.ToString("D2");
					break;
				case LoadingTipType.Growth: 
					count = Random.Range(1, 11);
					key = "tip_instructiveLeague_" + count.ToString("D2");
					break;
				case LoadingTipType.Ranking:
					count = Random.Range(1, 7); 
					key = "tip_rankMatch_" + count.ToString("D2");
					break;
				case LoadingTipType.HomerunDerby: 
					count = Random.Range(1, 8); 
					key = "tip_homerun_" + count.ToString("D2");
					break;
				case LoadingTipType.StrikeDerby: 
					count = Random.Range(1, 6); 
					key = "tip_strike_" + count.ToString("D2");
					break;
			}
			
			Find<UILabel>("Tip").text = "Tips.\n\n" + Localization.Get(key);
		}
		
		/// <summary>
		/// The empty override means the escape key does nothing while this view is loading.
		/// </summary>
		internal override void OnEscapePressed ()
		{
			
		}
	}
}
