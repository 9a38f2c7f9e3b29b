using System;
using System.Reflection;
using HRBall.Game;
using HRBall.Simulation;
using UnityEngine;

namespace HRBall.Host
{
	/// <summary>
	/// Builds the root objects of the "InGame" scene, as the scene file would: the match managers the
	/// code finds with FindObjectOfType or Instance, with their serialized references set before they
	/// wake. Objects and components only, no art. The tutorial view's prefab is the host's TutorialMatch.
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

			Root<CameraController>("CameraController", typeof(Camera));

			// The catcher holds the ball he shows in his mitt and the IK that turns his glove to the
			// pitch; the umpire (Judgment) only animates.
			Catcher catcher = Root<Catcher>("Catcher", typeof(Animator));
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

			GameObject tutorialView;
			if (!Resources.Prefabs.TryGetValue("View/GameTacticsPlayView_Tutorial", out tutorialView) || !tutorialView || tutorialView.GetComponent<TutorialMatch>() == null)
			{
				IntroScene.Prefab("View/GameTacticsPlayView_Tutorial", typeof(TutorialMatch));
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
