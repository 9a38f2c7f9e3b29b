using System;
using System.Reflection;
using HRBall.Popup;
using UnityEngine;
using Valvador.Data;

namespace HRBall.Host
{
	/// <summary>
	/// Builds the root objects of the first scene, "Intro", as the scene file would: the DataSource that
	/// holds the game's data tree, with its serialized type name set before it wakes. The "UI Root"
	/// (HRBallUIManager showing DownloadView) comes from UIRoots; the singletons the code reaches
	/// through Instance make themselves. The prefabs the start path shows are registered once with the
	/// children and serialized references their code finds (objects and components, no art).
	/// </summary>
	public static class IntroScene
	{
		/// <summary>The DataSource every UI scene holds (it is not kept across loads; the data lives in CommonData).</summary>
		public static void BuildDataSource()
		{
			InGameScene.Root<DataSource>("DataSource", null, "typeName", "CommonData");
		}

		public static void Build()
		{
			BuildDataSource();
			new UnityEngine.GameObject("Player").AddComponent<IntroPlayer>();
			if (Resources.Prefabs.Count == 0) {
				RegisterPrefabs();
			}
		}

		static void RegisterPrefabs()
		{
			GameObject download = Prefab("View/DownloadView");
			Child(download, "Tip/Prev", typeof(UIButton));
			Child(download, "Tip/Next", typeof(UIButton));
			Child(download, "Tip/Texture", typeof(UITexture));
			Child(download, "Version", typeof(UILabel));
			Child(download, "ProgressBar/Label", typeof(UILabel));
			Child(download, "ProgressBar/Message", typeof(UILabel));

			GameObject message = Prefab("Popup/MessagePopup", typeof(MessagePopup));
			var popup = message.GetComponent<MessagePopup>();
			InGameScene.Set(popup, "messageLabel", Child(message, "Message", typeof(UILabel)).GetComponent<UILabel>());
			InGameScene.Set(popup, "ok", Child(message, "OK", typeof(UIButton), typeof(EffectManager)));
			InGameScene.Set(popup, "cancel", Child(message, "Cancel", typeof(UIButton)));
			GameObject close = Child(message, "Close", typeof(UIButton));
			Child(close, "Label", typeof(UILabel), typeof(UILocalize));
			InGameScene.Set(popup, "close", close);
			Serialized(message.transform.Find("OK").GetComponent<EffectManager>());

			GameObject login = Prefab("View/LoginView");
			foreach (string button in new[] { "DevLoginBtn", "CyletixLoginBtn", "LoginBtn", "LogoutBtn", "UnregisterBtn" }) {
				Child(login, button, typeof(UIButton));
			}
			Child(login, "Version", typeof(UILabel));
			Child(login, "BuildPhase", typeof(UILabel));

			GameObject loginPopup = Prefab("Popup/LoginPopup", typeof(LoginPopup));
			Child(loginPopup, "LoginBtn", typeof(UIButton));
			Child(loginPopup, "Id", typeof(UIInput));
			Child(loginPopup, "Id/Label", typeof(UILabel));

			Child(Prefab("Popup/LoadingPopup", typeof(LoadingPopup)), "Loading/Label", typeof(UILabel));
			Child(Prefab("View/LobbyView"), "EmblemBtn/Badge");

			GameObject loading = Prefab("View/LoadingView");
			Child(loading, "Per", typeof(UILabel));
			Child(loading, "Tip", typeof(UILabel));

			GameObject fade = Prefab("Popup/FadePopup", typeof(FadePopup));
			fade.GetComponent<FadePopup>().Background = Child(fade, "Background", typeof(UISprite)).GetComponent<UISprite>();
		}

		/// <summary>Serializable class fields hold an instance, as Unity's serializer gives them.</summary>
		static void Serialized(Component component)
		{
			foreach (FieldInfo f in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)) {
				if (f.FieldType.IsClass && f.FieldType.IsSerializable && f.GetValue(component) == null
					&& f.FieldType.GetConstructor(Type.EmptyTypes) != null) {
					f.SetValue(component, Activator.CreateInstance(f.FieldType));
				}
			}
		}

		/// <summary>An inactive object registered at its Resources path; as an asset, it outlives scene loads.</summary>
		internal static GameObject Prefab(string path, params Type[] components)
		{
			GameObject go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
			go.SetActive(false);
			foreach (Type t in components) go.AddComponent(t);
			UnityEngine.Object.DontDestroyOnLoad(go);
			Resources.Prefabs[path] = go;
			return go;
		}

		/// <summary>The child at the path (made with its parents where missing), with the components given.</summary>
		static GameObject Child(GameObject parent, string path, params Type[] components)
		{
			Transform t = parent.transform;
			foreach (string part in path.Split('/')) {
				Transform next = t.Find(part);
				if (next == null) {
					next = new GameObject(part).transform;
					next.parent = t;
				}
				t = next;
			}
			foreach (Type c in components) t.gameObject.AddComponent(c);
			return t.gameObject;
		}
	}
}
