using System;
using System.Collections.Generic;
using UnityEngine;
using Valvador.UI;

namespace HRBall.Host
{
	/// <summary>
	/// The "UI Root" every scene holds, built after the scene's other roots: the game's UI manager
	/// (HRBallUIManager once it is in the build, the framework's UIManager until then) with the view
	/// the scene shows first, and its UI camera. A view named by LoadLevel takes the place of that start view.
	/// </summary>
	static class UIRoots
	{
		static readonly Dictionary<string, string> startViews = new Dictionary<string, string> {
			{ "Intro", "DownloadView" },
			{ "Lobby", "LobbyView" },
			{ "LoadingScene", "LoadingView" },
		};

		static readonly Type managerType = Type.GetType ("HRBall.Common.HRBallUIManager, HRBall") ?? typeof(UIManager);

		public static void Build (string sceneName)
		{
			var manager = (UIManager)new GameObject ("UI Root").AddComponent (managerType);
			// NGUI's root and the UI camera the scroll views' effect cameras follow ("/UI Root/Camera").
			manager.gameObject.AddComponent<UIRoot> ();
			new GameObject ("Camera").AddComponent<Camera> ().transform.parent = manager.transform;
			string startView;
			startViews.TryGetValue (sceneName, out startView);
			manager.StartView = startView;
		}
	}
}
