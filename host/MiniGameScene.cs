using System;
using HRBall.Game;
using HRBall.View;
using UnityEngine;

namespace HRBall.Host
{
	/// <summary>
	/// Builds the root objects of the "MiniGame" scene, as the scene file would: the field and ball managers the
	/// InGame scene holds, and the controller with the mini game's manager (MgrMiniInGame, both derbies) and its
	/// serialized references: the character bodies it clones (Customize, Batter, Pitcher, Animator), the hit
	/// effects, the batter and pitcher settings and camera points. Objects and components only, no art. The
	/// view's prefab holds the tweens its first show binds (TweenTexts/GameReady, GameEnd).
	/// </summary>
	public static class MiniGameScene
	{
		public const string Name = "MiniGame";

		public static void Build()
		{
			InGameScene.Build();
			GameObject body = Prefab("Character", typeof(Customize), typeof(Batter), typeof(Pitcher), typeof(Animator));

			// The cut scene's camera and the bodies, ball, catcher and umpire it clones.
			GameObject scene = new GameObject("MgrMiniGameCutScene");
			scene.SetActive(false);
			scene.AddComponent<Animator>();
			MgrMiniGameCutScene cutScene = scene.AddComponent<MgrMiniGameCutScene>();
			InGameScene.Set(cutScene, "prefab_Fat", body);
			InGameScene.Set(cutScene, "prefab_Normal", body);
			InGameScene.Set(cutScene, "prefab_Catcher", Prefab("Catcher", typeof(Catcher), typeof(Animator)));
			InGameScene.Set(cutScene, "prefab_Judgment", Prefab("Judgment", typeof(Judgment), typeof(Animator)));
			InGameScene.Set(cutScene, "prefabBall", Prefab("CutSceneBall"));
			InGameScene.Set(cutScene, "parent", Child(scene, "Characters").transform);
			scene.SetActive(true);
			GameObject manager = new GameObject("MgrMiniInGame");
			manager.SetActive(false);
			MgrMiniInGame mgr = manager.AddComponent<MgrMiniInGame>();
			InGameScene.Set(mgr, "prefab_Fat", body);
			InGameScene.Set(mgr, "prefab_Normal", body);
			InGameScene.Set(mgr, "prefab_NormalLow", body);
			InGameScene.Set(mgr, "prefab_HitEffect", Prefab("HitEffect"));
			InGameScene.Set(mgr, "prefab_HitHomerunEffect", Prefab("HitHomerunEffect"));
			InGameScene.Set(mgr, "batterSettings", Child(manager, "BatterSettings"));
			InGameScene.Set(mgr, "pitcherSettings", Child(manager, "PitcherSettings"));
			foreach (string point in new[] { "leftBatterPosition", "rightBatterTransform", "leftBatterCamTransform", "rightBatterCamTransform", "pitcherCamTransform" })
				InGameScene.Set(mgr, point, Child(manager, point).transform);
			MgrInGameController controller = InGameScene.Root<MgrInGameController>("MgrInGameController", null, "mgrMiniInGame", mgr);
			InGameScene.Set(controller, "ingameObject", Child(controller.gameObject, "Ingame"));
			InGameScene.Set(controller, "background3D", Child(controller.gameObject, "Background3D"));
			InGameScene.Set(controller, "prefab_HudFPS", Prefab("HudFPS", typeof(HUDFPS)));
			manager.SetActive(true);

			GameObject registered;
			if (!Resources.Prefabs.TryGetValue("View/MiniGameView", out registered) || registered == null)
			{
				GameObject view = IntroScene.Prefab("View/MiniGameView", typeof(MiniGameView));
				foreach (string tween in new[] { "TweenTexts/GameReady", "TweenTexts/GameEnd", "TweenTexts/BonusBall", "TweenTexts/ResultState",
					"BatterState/BatterHandTypePositions/Combo", "BatterState/BatterHandTypePositions/Combo/Count", "BatterState/BatterHandTypePositions/AddScore",
					"BatterState/BatterHandTypePositions/FlightDistance", "BatterState/BonusBall", "BatterState/DefaultBall", "HomerunImage",
					"PitcherState/BallSpeed", "PitcherState/BatterPlayer" })
					view.transform.Find(tween).gameObject.AddComponent<TweenScale>();
			}
		}

		static GameObject Prefab(string name, params Type[] components)
		{
			GameObject go = new GameObject(name);
			go.SetActive(false);
			foreach (Type t in components) go.AddComponent(t);
			return go;
		}

		static GameObject Child(GameObject parent, string name)
		{
			GameObject go = new GameObject(name);
			go.transform.parent = parent.transform;
			return go;
		}
	}
}
