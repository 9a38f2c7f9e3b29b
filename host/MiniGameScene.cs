using System;
using System.Reflection;
using HRBall.Components;
using HRBall.DataModel;
using HRBall.Game;
using HRBall.Popup;
using HRBall.View;
using UnityEngine;
using Valvador.UI;
using Object = UnityEngine.Object;

namespace HRBall.Host
{
	/// <summary>
	/// Builds the root objects of the "MiniGame" scene, as the scene file would: the field and ball managers the
	/// InGame scene holds, and the controller with the mini game's manager (MgrMiniInGame, both derbies) and its
	/// serialized references: the character bodies it clones (Customize, Batter, Pitcher, Animator), the hit
	/// effects, the batter and pitcher settings and camera points, the strike derby's picking box.
	/// Objects and components only, no art. The view's prefab holds the tweens its first show binds (TweenTexts/GameReady, GameEnd).
	/// </summary>
	public static class MiniGameScene
	{
		public const string Name = "MiniGame";

		public static void Build()
		{
			InGameScene.Build();
			// The bodies are the match's, dressed with the characters' animator controllers (InGameAnimations).
			MgrInGame match = Object.FindObjectOfType<MgrInGame>();
			GameObject fat = Field<GameObject>(match, "prefab_Fat"), normal = Field<GameObject>(match, "prefab_Normal");

			// The cut scene's camera and the bodies, ball, catcher and umpire it clones.
			GameObject scene = new GameObject("MgrMiniGameCutScene");
			scene.SetActive(false);
			scene.AddComponent<Animator>().runtimeAnimatorController = InGameAnimations.CutSceneCamera();
			MgrMiniGameCutScene cutScene = scene.AddComponent<MgrMiniGameCutScene>();
			InGameScene.Set(cutScene, "prefab_Fat", fat);
			InGameScene.Set(cutScene, "prefab_Normal", normal);
			InGameScene.Set(cutScene, "prefab_Catcher", Prefab("Catcher", typeof(Catcher), typeof(Animator)));
			InGameScene.Set(cutScene, "prefab_Judgment", Prefab("Judgment", typeof(Judgment), typeof(Animator)));
			InGameScene.Set(cutScene, "prefabBall", Prefab("CutSceneBall"));
			InGameScene.Set(cutScene, "parent", Child(scene, "Characters").transform);
			scene.SetActive(true);
			GameObject manager = new GameObject("MgrMiniInGame");
			manager.SetActive(false);
			MgrMiniInGame mgr = manager.AddComponent<MgrMiniInGame>();
			InGameScene.Set(mgr, "prefab_Fat", fat);
			InGameScene.Set(mgr, "prefab_Normal", normal);
			InGameScene.Set(mgr, "prefab_NormalLow", normal);
			InGameScene.Set(mgr, "prefab_HitEffect", Prefab("HitEffect"));
			InGameScene.Set(mgr, "prefab_HitHomerunEffect", Prefab("HitHomerunEffect"));
			InGameScene.Set(mgr, "batterSettings", Child(manager, "BatterSettings"));
			InGameScene.Set(mgr, "pitcherSettings", Child(manager, "PitcherSettings"));
			foreach (string point in new[] { "leftBatterPosition", "rightBatterTransform", "leftBatterCamTransform", "rightBatterCamTransform", "pitcherCamTransform" })
				InGameScene.Set(mgr, point, Child(manager, point).transform);
			// The strike derby's camera stands behind the pitcher (on the mound, InGameScene), facing the plate.
			Field<Transform>(mgr, "pitcherCamTransform").position = new Vector3(0f, 1.6f, -21f);
			mgr.mainCam = match.mainCam;
			// The box the pitch zone's touches are cast on (tagged PickingBox), over the pitch locations at the plate.
			GameObject picking = new GameObject("PickingBox") { tag = "PickingBox" };
			picking.SetActive(false);
			BoxCollider box = picking.AddComponent<BoxCollider>();
			float xMin = float.MaxValue, yMin = float.MaxValue, xMax = float.MinValue, yMax = float.MinValue;
			foreach (PitchLocation location in Enum.GetValues(typeof(PitchLocation)))
			{
				Rect r = location.GetRect();
				xMin = Mathf.Min(xMin, r.xMin); yMin = Mathf.Min(yMin, r.yMin); xMax = Mathf.Max(xMax, r.xMax); yMax = Mathf.Max(yMax, r.yMax);
			}
			box.center = new Vector3((xMin + xMax) / 2f, (yMin + yMax) / 2f, 0f);
			box.size = new Vector3(xMax - xMin, yMax - yMin, 0.01f);
			InGameScene.Set(mgr, "pickingBox", picking);
			// The scene's one MgrInGameController (the InGame scene's) wakes the mini game's manager.
			InGameScene.Set(Object.FindObjectOfType<MgrInGameController>(), "mgrMiniInGame", mgr);
			manager.SetActive(true);
			new GameObject("MiniGamePlayer").AddComponent<MiniGamePlayer>();

			GameObject registered;
			if (!Resources.Prefabs.TryGetValue("View/MiniGameView", out registered) || registered == null)
			{
				GameObject view = IntroScene.Prefab("View/MiniGameView", typeof(MiniGameView));
				foreach (string tween in new[] { "TweenTexts/GameReady", "TweenTexts/GameEnd", "TweenTexts/BonusBall", "TweenTexts/ResultState",
					"BatterState/BatterHandTypePositions/Combo", "BatterState/BatterHandTypePositions/Combo/Count", "BatterState/BatterHandTypePositions/AddScore",
					"BatterState/BatterHandTypePositions/FlightDistance", "BatterState/BonusBall", "BatterState/DefaultBall", "HomerunImage",
					"PitcherState/BallSpeed", "PitcherState/BatterPlayer", "PitcherState/BonusPoint", "PitcherState/Combo/Count", "PitcherState/AddScore",
					"PitcherState/Battingorders/1", "PitcherState/Battingorders/2", "PitcherState/Battingorders/3", "PitcherState/Battingorders/4", "PitcherState/Battingorders/5",
					"PitcherState/Battingorders/6", "PitcherState/Battingorders/7", "PitcherState/Battingorders/8", "PitcherState/Battingorders/9" })
					view.transform.Find(tween).gameObject.AddComponent<TweenScale>();
				// The batter's hit circle, which the view finds by its type.
				view.transform.Find("BatterState/HitCircle").gameObject.AddComponent<Hitcircle_N>();
			}
		}

		static GameObject Prefab(string name, params Type[] components)
		{
			GameObject go = new GameObject(name);
			go.SetActive(false);
			foreach (Type t in components) go.AddComponent(t);
			return go;
		}

		internal static T Field<T>(object target, string field)
		{
			Type type = target.GetType();
			while (type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly) == null) type = type.BaseType;
			return (T)type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly).GetValue(target);
		}

		static GameObject Child(GameObject parent, string name)
		{
			GameObject go = new GameObject(name);
			go.transform.parent = parent.transform;
			return go;
		}
	}

	/// <summary>
	/// The player's touches in the MiniGame scene, as a person at the device makes them: the derby's guide is closed;
	/// in the home-run derby, a touch on the view's TouchBtn as the hit circle's approach ring (Hitcircle_N) closes on
	/// its ring, which marks where the ball meets the bat, early by the swing's time to meet the ball
	/// (InGameAnimations: 0.2 s), judged from how fast the ring closes. In the strike derby, a pitch's button on the
	/// pitch picker (the last one shown), a touch on the screen over the strike zone's middle (PitchLocation.S4) while
	/// the zone is picked (the engine's Input carries it from one frame's end to the next), and a press on the timing
	/// bar's touch as its marker runs in the perfect band.
	/// </summary>
	public class MiniGamePlayer : MonoBehaviour
	{
		const float SwingToMeet = 0.2f;
		float lastRing;
		bool guideClosed, touching;

		void Update()
		{
			var guide = UIManager.Instance == null ? null : UIManager.Instance.FindPopup<GuidePopup>();
			bool guideShown = guide != null && guide.IsActive && Object.FindObjectOfType<MiniGameView>() != null;
			if (guideShown && !guideClosed) {
				// The derby's guide, shown at its first play (while the user holds its tutorial trigger), read and closed.
				Debug.Log("Player: taps GuidePopup OK");
				guide.OnClickOK();
			}
			guideClosed = guideShown;
			if (guideShown || StrikeDerby()) return;
			Hitcircle_N circle = Object.FindObjectOfType<Hitcircle_N>();
			MiniGameView view = Object.FindObjectOfType<MiniGameView>();
			if (circle == null || view == null || !circle.Play || !view.Find("BatterState/TouchBtn").activeInHierarchy) return;
			float ring = circle.transform.Find("approchCircle").localScale.x, target = circle.transform.Find("bg").localScale.x;
			float closing = (lastRing - ring) / Time.deltaTime;
			lastRing = ring;
			if (closing <= 0f || (ring - target) / closing > SwingToMeet + Time.deltaTime) return;
			Debug.Log("Player: touches MiniGameView/BatterState/TouchBtn (circle " + ring.ToString("0.00") + ", ring " + target.ToString("0.00") + ")");
			view.Find("BatterState/TouchBtn").SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		}

		/// <summary>The strike derby's pitch and timing taps; true in the strike derby.</summary>
		bool StrikeDerby()
		{
			MgrMiniInGame mgr = Object.FindObjectOfType<MgrMiniInGame>();
			if (mgr == null || !MiniGameScene.Field<GameObject>(mgr, "pitcherSettings").activeSelf) return false;
			SelectPitchBallControl balls = Object.FindObjectOfType<SelectPitchBallControl>();
			if (balls != null && balls.Find<UILabel>("Number").text != "") {
				GameObject button = null;
				foreach (PitchTypeDirection direction in Enum.GetValues(typeof(PitchTypeDirection)))
					if (balls.Find("Buttons/" + direction).activeInHierarchy) button = balls.Find("Buttons/" + direction);
				if (button != null) {
					Debug.Log("Player: taps SelectPitchBallControl/Buttons/" + button.name + " (" + balls.Find<UILabel>("Buttons/" + button.name + "/Label").text + ")");
					EventDelegate.Execute(button.GetComponent<UIButton>().onClick);
				}
			}
			PitchTimingControl bar = Object.FindObjectOfType<PitchTimingControl>();
			if (bar != null && bar.gameObject.Find("btn_ControlBarTouch").activeInHierarchy && MiniGameScene.Field<UISlider>(bar, "control").value > MiniGameScene.Field<UISlider>(bar, "good").value) {
				Debug.Log("Player: presses PitchTimingControl/btn_ControlBarTouch (marker " + MiniGameScene.Field<UISlider>(bar, "control").value.ToString("0.00") + ")");
				EventDelegate.Execute(bar.gameObject.Find<UIEventTrigger>("btn_ControlBarTouch").onPress);
			}
			return true;
		}

		void LateUpdate()
		{
			MgrMiniInGame mgr = Object.FindObjectOfType<MgrMiniInGame>();
			bool picking = mgr != null && mgr.Picking && !touching && UIManager.Instance.CurrentPopups.Count == 0;
			touching = false;
			Input.Touches = new Touch[0];
			if (!picking) return;
			// A finger on the screen over the zone's middle, from this frame's end through the next frame.
			Vector3 point = Camera.main.WorldToScreenPoint(PitchLocation.S4.GetRect().center);
			Debug.Log("Player: touches the pitch zone at " + point.x.ToString("0") + "," + point.y.ToString("0") + " (" + PitchLocation.S4 + ")");
			Input.Touches = new[] { new Touch { position = point, phase = TouchPhase.Began } };
			touching = true;
		}
	}
}
