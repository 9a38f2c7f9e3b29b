using System;
using System.Reflection;
using HRBall.Components;
using HRBall.DataModel;
using HRBall.Popup;
using HRBall.Game;
using HRBall.Simulation;
using HRBall.View;
using UnityEngine;
using Valvador.Data;
using Valvador.NGUI;

namespace HRBall.Host
{
	/// <summary>
	/// Builds the root objects of the "InGame" scene, as the scene file would: the match managers the
	/// code finds with FindObjectOfType or Instance, with their serialized references set before they
	/// wake (placeholder objects give the references the code only passes on), the characters' models
	/// with their animator controllers (InGameAnimations), and registers the match views' prefabs with what
	/// they set that no code can look up. Objects and components only, no art.
	/// </summary>
	public static class InGameScene
	{
		public const string Name = "InGame";

		public static void Build()
		{
			Root<Simulator>("Simulator");
			Root<IngameCaster>("IngameCaster", typeof(AudioSource));

			GameObject pitchedBall = Prefab("Ball", typeof(PitchingBall), typeof(MeshRenderer));
			Root<MgrPitchingBall>("MgrPitchingBall", null, "prefabBall", pitchedBall);

			GameObject battedBall = Prefab("BattedBall", typeof(BattedBall));
			Set(battedBall.GetComponent<BattedBall>(), "prefabBallTrail", Prefab("BallTrail"));
			Root<MgrBattedBall>("MgrBattedBall", null, "prefabBall", battedBall);

			// Fielders stand at their usual depths (home plate at the origin, centre field toward -z);
			// runners on the bases, 27.43 m apart.
			Transform field = new GameObject("FieldPosition").transform;
			Transform[] defense = Points(field, "Defense",
				new Vector3(0f, 0f, -18.44f), new Vector3(0f, 0f, 1.2f), new Vector3(-24f, 0f, -24f), new Vector3(-12f, 0f, -38f),
				new Vector3(24f, 0f, -24f), new Vector3(12f, 0f, -38f), new Vector3(60f, 0f, -75f), new Vector3(0f, 0f, -90f),
				new Vector3(-60f, 0f, -75f));
			Transform[] runners = Points(field, "Runner",
				Vector3.zero, new Vector3(-19.4f, 0f, -19.4f), new Vector3(0f, 0f, -38.8f), new Vector3(19.4f, 0f, -19.4f));
			field.gameObject.SetActive(false);
			Set(field.gameObject.AddComponent<FieldPosition>(), "defensePositions", defense);
			Set(field.GetComponent<FieldPosition>(), "runnerPositions", runners);
			field.gameObject.SetActive(true);

			// The match camera, whose rewind and pitch-zone tweens report their end to it (bound in the scene), and the
			// UI's camera.
			GameObject camera = Resources.PlaceholderObject("CameraController");
			camera.SetActive(false);
			camera.AddComponent<Camera>();
			CameraController cameraController = camera.AddComponent<CameraController>();
			camera.SetActive(true);
			// The follow camera has no target until a batted ball gives it one.
			camera.transform.Find("thirdPersonCamera").GetComponent<ThirdPersonCamera>().target = null;
			TweenTransform rewind = camera.transform.Find("tween_Rewind").GetComponent<TweenTransform>();
			EventDelegate.Add(rewind.onFinished, cameraController.TweenEnd_ReWind);
			TweenTransform pitchZone = camera.transform.Find("tween_PitchZone").GetComponent<TweenTransform>();
			EventDelegate.Add(pitchZone.onFinished, () => cameraController.TweenEnd_PitchZone(pitchZone));
			Root<UICamera>("UICamera", typeof(Camera));

			// Where the catcher takes the ball (CatchZoneControl, one zone per CatchLocation): anywhere in the pitch
			// locations' box is a plain catch (S); the zones of the misplays hold nothing.
			float xMin = float.MaxValue, yMin = float.MaxValue, xMax = float.MinValue, yMax = float.MinValue;
			foreach (PitchLocation location in Enum.GetValues(typeof(PitchLocation)))
			{
				Rect r = location.GetRect();
				xMin = Mathf.Min(xMin, r.xMin); yMin = Mathf.Min(yMin, r.yMin); xMax = Mathf.Max(xMax, r.xMax); yMax = Mathf.Max(yMax, r.yMax);
			}
			var zones = new CatchZoneRectDraw[Enum.GetValues(typeof(CatchLocation)).Length];
			for (int i = 0; i < zones.Length; i++)
			{
				GameObject zone = new GameObject(((CatchLocation)i).ToString());
				zone.SetActive(false);
				zones[i] = zone.AddComponent<CatchZoneRectDraw>();
				zones[i].pos = i == (int)CatchLocation.S
					? Points(zone.transform, "Corner", new Vector3(xMin, yMin), new Vector3(xMax, yMin), new Vector3(xMin, yMax))
					: Points(zone.transform, "Corner", Vector3.zero, Vector3.zero, Vector3.zero);
				zone.SetActive(true);
			}
			Root<CatchZoneControl>("CatchZoneControl", null, "zones", zones);
			new GameObject("MatchLog").AddComponent<MatchLog>();

			// The catcher holds the ball he shows in his mitt and the IK that turns his glove to the
			// pitch; the umpire (Judgment) only animates.
			GameObject catcherModel = Resources.PlaceholderObject("Catcher");
			catcherModel.SetActive(false);
			Dress(catcherModel);
			catcherModel.AddComponent<Animator>();
			Catcher catcher = catcherModel.AddComponent<Catcher>();
			catcherModel.SetActive(true);
			GameObject mitt = new GameObject("Ball");
			mitt.transform.parent = catcher.transform;
			GameObject ik = new GameObject("IK");
			ik.transform.parent = catcher.transform;
			ik.SetActive(false);
			IKControl ikControl = ik.AddComponent<IKControl>();
			Transform[] rig = Points(catcher.transform, "IK", new Vector3(0.2f, 0.8f, 1.2f), new Vector3(0.2f, 0.8f, 1.2f), new Vector3(0.25f, 0.8f, 1.2f));
			ikControl.ball = mitt.transform;
			ikControl.ikPoint = rig[0];
			ikControl.initIKPoint = rig[1];
			ikControl.lhandSocket = rig[2];
			ik.SetActive(true);
			Set(catcher, "ball", mitt);
			Set(catcher, "ikControl", ikControl);
			Root<Judgment>("Judgment", typeof(Animator));

			// The match managers (one per play mode; MgrInGameController wakes the one the view asks for),
			// whose character prefabs hold the animator controllers (InGameAnimations).
			MgrInGameController controller = Root<MgrInGameController>("MgrInGameController");
			Set(controller, "mgrIngame", Manager<MgrInGame>("MgrInGame"));
			Set(controller, "mgrIngameScenario", Manager<MgrInGame_Scenario>("MgrInGame_Scenario"));
			Set(controller, "mgrIngameTutorial", Manager<MgrInGame_Tutorial>("MgrInGame_Tutorial"));
			Set(controller, "ingameObject", new GameObject("InGameObject"));
			Set(controller, "background3D", new GameObject("Background3D"));
			Set(controller, "prefab_HudFPS", Prefab("HUDFPS", typeof(HUDFPS)));
			GameObject cutScene = Resources.PlaceholderObject("MgrIngGameCutScene");
			cutScene.SetActive(false);
			cutScene.AddComponent<Animator>().runtimeAnimatorController = InGameAnimations.CutSceneCamera();
			cutScene.AddComponent<MgrIngGameCutScene>();
			Characters(cutScene, "prefab_Fat", "prefab_Normal", "prefab_Catcher", "prefab_Judgment");
			cutScene.SetActive(true);

			foreach (Type view in new[] { typeof(GameTacticsPlayView_Tutorial), typeof(GameTacticsScenarioPlayView), typeof(GameTacticsPlayView) })
			{
				PlayView("View/" + view.Name, view);
			}
			ResultView();
			GamePlay();
			// The tutorial's slates slide in.
			GameObject popup = Resources.Load<GameObject>("Popup/TutorialPopup");
			foreach (string child in new[] { "Ment/TopBlack", "Ment/BottomBlack" })
			{
				GameObject slate = popup.transform.Find(child).gameObject;
				if (slate.GetComponent<UITweener>() == null) slate.AddComponent<TweenPosition>();
			}
		}

		/// <summary>
		/// A match view's prefab: the placeholder with the view, and the tweens its code finds by their base
		/// class UITweener (the notice panels slide in, the result and home-run images scale, the cut-scene text fades).
		/// </summary>
		static void PlayView(string path, Type view)
		{
			GameObject prefab = IntroScene.Prefab(path, view);
			foreach (string child in new[] { "StateNoticePannel", "DiffNoticePannel" }) prefab.transform.Find(child).gameObject.AddComponent<TweenPosition>();
			foreach (string child in new[] { "ResultState", "HomerunImage" }) prefab.transform.Find(child).gameObject.AddComponent<TweenScale>();
			prefab.transform.Find("CutSceneText").gameObject.AddComponent<TweenAlpha>();
			// The tutorial's dim overlays start hidden; the tactics are buttons holding their tactic.
			prefab.transform.Find("DimBatter").gameObject.SetActive(false);
			prefab.transform.Find("DimPitcher").gameObject.SetActive(false);
			GameObject tactic = prefab.transform.Find("BottomInfo/Tatics/Grid").gameObject.AddComponent<DataGridPanel>().ItemPrefab;
			tactic.SetActive(false);
			tactic.AddComponent<DataHolder>();
			tactic.AddComponent<UIButton>();
		}

		/// <summary>
		/// The scenario result view's prefab: the tweens its code finds by their base class UITweener (the point
		/// value and the newspaper's verdict scale in, as does the verdict of a result list row); its retry popup's OK.
		/// </summary>
		static void ResultView()
		{
			GameObject prefab = IntroScene.Prefab("View/" + nameof(GameResultScenarioView), typeof(GameResultScenarioView));
			foreach (string child in new[] { "ResultState/Info/Gauage/Thumb/Value", "Newspaper/ResultStateText" }) prefab.transform.Find(child).gameObject.AddComponent<TweenScale>();
			GameObject row = prefab.transform.Find("ResultState/Info/ResultList/Scroll/Data").gameObject.AddComponent<DataScrollPanel>().ItemPrefab;
			row.SetActive(false);
			row.AddComponent<DataHolder>();
			row.transform.Find("CurrnetState/State").gameObject.AddComponent<TweenScale>();
			// The retry popup's OK button (NGUIPopup binds a button named after a result).
			IntroScene.Prefab("Popup/" + nameof(ScenarioRetryPopup), typeof(ScenarioRetryPopup)).transform.Find("OK").gameObject.AddComponent<UIButton>();
		}

		/// <summary>
		/// GamePlayView's prefab: the line score's cells (ScoreBoard: the nine innings, R, H and E, the count's lamps), and
		/// the result's Next button and image, which ResultStateController's fields name beside the children its code finds.
		/// </summary>
		static void GamePlay()
		{
			GameObject prefab = IntroScene.Prefab("View/" + nameof(GamePlayView), typeof(GamePlayView));
			ScoreBoard board = prefab.transform.Find("scoreBoard").GetComponent<ScoreBoard>();
			var innings = new InningInfo[9];
			for (int i = 0; i < innings.Length; i++) innings[i] = Inning(board.transform, "Inning" + (i + 1));
			Set(board, "inningInfos", innings);
			foreach (string total in new[] { "rInfo", "hInfo", "eInfo" }) Set(board, total, Inning(board.transform, total));
			foreach (string lamps in new[] { "ballCountBases", "ballCountBalls", "ballCountStrikes", "ballCountOuts" })
			{
				var lamp = new GameObject[lamps == "ballCountBases" || lamps == "ballCountBalls" ? 3 : 2];
				for (int i = 0; i < lamp.Length; i++) lamp[i] = board.transform.Find(lamps + "/" + i).gameObject;
				Set(board, lamps, lamp);
			}
			ResultStateController result = prefab.transform.Find("resultState").GetComponent<ResultStateController>();
			// The result image scales in when played, and Next shows once it is in.
			TweenScale image = result.transform.Find("ResultTexture").gameObject.AddComponent<TweenScale>();
			image.enabled = false;
			Set(result, "tween_ResultImg", image);
			GameObject next = result.transform.Find("NextBtn").gameObject;
			Set(result, "nextBtn", next.AddComponent<UIButton>());
			next.SetActive(false);
		}

		/// <summary>A column of the line score: its number, the two sides' cells and their highlights.</summary>
		static InningInfo Inning(Transform board, string name)
		{
			Transform column = board.Find(name);
			return new InningInfo {
				num = column.Find("Num").gameObject.AddComponent<UILabel>(), awayScore = column.Find("Away").gameObject.AddComponent<UILabel>(),
				homeScore = column.Find("Home").gameObject.AddComponent<UILabel>(), awaySelect = column.Find("AwaySelect").gameObject,
				homeSelect = column.Find("HomeSelect").gameObject,
			};
		}

		/// <summary>The character model's parts that Customize dresses, found by name, and the sockets of the bat and the ball.</summary>
		static readonly string[] rig = {
			"common_cap", "common_glove", "common_glove002", "common_hand", "common_hand001", "common_hand_glove", "common_helmet",
			"common_helmet_l", "common_helmet_r", "common_helmet_red", "common_helmet_white", "common_helmet_emblem", "common_wristlet",
			"numberpannel_a", "numberpannel_b", "numberpannel_c", "numberpannel_d", "numberpannel_e", "numberpannel_f", "numberpannel_g",
			"numberpannel_h", "numberpannel_i", "numberpannel_j", "numberpannel_k", "numberpannel_l", "player_normal_arm", "player_normal_set",
			"skin_white_normal_arm", "skin_white_normal_face", "skin_yellow_normal_face", "skin_black_normal_face", "skin_white_fat_face",
			"skin_yellow_fat_face", "skin_black_fat_face", "Bat_L_Socket", "Bat_R_Socket",
		};

		/// <summary>
		/// A match manager as the scene holds it: its serialized references are the placeholder's children, and
		/// its character prefabs (the two body types, fielder, runner) hold Customize with the characters'
		/// animator controllers.
		/// </summary>
		static T Manager<T>(string name) where T : MgrInGame
		{
			GameObject go = Resources.PlaceholderObject(name);
			go.SetActive(false);
			T manager = go.AddComponent<T>();
			Characters(go, "prefab_Fat", "prefab_Normal", "prefab_Defender", "prefab_Runner");
			manager.mainCam.tag = "MainCamera";
			go.SetActive(true);
			return manager;
		}

		/// <summary>The character prefabs at the object's fields (its placeholder children), dressed as the art holds them.</summary>
		static void Characters(GameObject go, params string[] prefabs)
		{
			foreach (string prefab in prefabs)
			{
				GameObject character = go.transform.Find(prefab).gameObject;
				character.SetActive(false);
				Dress(character);
			}
		}

		/// <summary>A character model: Customize with the animator controllers, bats and skins, and the model's parts.</summary>
		static void Dress(GameObject character)
		{
			Customize customize = character.AddComponent<Customize>();
			customize.batter = InGameAnimations.Batter();
			customize.pitcher = InGameAnimations.Pitcher();
			Set(customize, "prefabBats", new[] { Prefab("Bat") });
			foreach (string skins in new[] { "matGloves", "matNormalSkins", "matFatSkins" })
			{
				Set(customize, skins, new[] { new Material((Shader)null), new Material((Shader)null), new Material((Shader)null) });
			}
			foreach (string part in rig)
			{
				character.transform.Find(part).gameObject.AddComponent<SkinnedMeshRenderer>();
			}
		}

		/// <summary>
		/// A root object holding T (and the other components given), its fields set before Awake.
		/// </summary>
		internal static T Root<T>(string name, Type[] others = null, string field = null, object value = null) where T : Component
		{
			GameObject go = new GameObject(name);
			go.SetActive(false);
			T component = go.AddComponent<T>();
			if (others != null)
			{
				foreach (Type t in others) go.AddComponent(t);
			}
			if (field != null)
			{
				Set(component, field, value);
			}
			go.SetActive(true);
			return component;
		}

		static T Root<T>(string name, Type other) where T : Component
		{
			return Root<T>(name, new[] { other });
		}

		/// <summary>An inactive object to be cloned with Instantiate, as a prefab reference is.</summary>
		static GameObject Prefab(string name, params Type[] components)
		{
			GameObject go = new GameObject(name);
			go.SetActive(false);
			foreach (Type t in components) go.AddComponent(t);
			return go;
		}

		static Transform[] Points(Transform parent, string prefix, params Vector3[] positions)
		{
			var points = new Transform[positions.Length];
			for (int i = 0; i < positions.Length; i++)
			{
				points[i] = new GameObject(prefix + i).transform;
				points[i].parent = parent;
				points[i].position = positions[i];
			}
			return points;
		}

		/// <summary>Sets a serialized field, as the scene file does.</summary>
		internal static void Set(object target, string field, object value)
		{
			Type type = target.GetType();
			while (type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly) == null) type = type.BaseType;
			type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly).SetValue(target, value);
		}
	}
}
