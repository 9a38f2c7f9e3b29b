// Stands in for UnityEngine.SceneManagement: LoadScene asks the host (SceneManager.buildScene) to build that
// scene's root objects, after destroying the roots of the scene before (all but DontDestroyOnLoad ones).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single = 0, Additive = 1 }

	public partial struct Scene
	{
		public string name { get; internal set; }
		public int buildIndex { get; internal set; }
		public bool isLoaded { get { return name != null; } }
		public bool IsValid() { return name != null; }
		public GameObject[] GetRootGameObjects()
		{
			return GameObject.all.Where(g => !g.isDestroyed && g.transform.parent == null && !g.dontDestroyOnLoad).ToArray();
		}
	}

	public static partial class SceneManager
	{
		/// <summary>Set by the host: builds the root objects of the named scene (as the scene file would).</summary>
		public static Action<string> buildScene;
		/// <summary>Scene names by build index, for LoadScene(int); set by the host.</summary>
		public static List<string> sceneNames = new List<string>();

		public static event Action<Scene, LoadSceneMode> sceneLoaded;
		public static event Action<Scene> sceneUnloaded;

		static Scene active = new Scene { name = "", buildIndex = -1 };
		static readonly List<KeyValuePair<string, AsyncOperation>> pending = new List<KeyValuePair<string, AsyncOperation>>();

		public static int sceneCount { get { return 1; } }
		public static int sceneCountInBuildSettings { get { return sceneNames.Count; } }
		public static Scene GetActiveScene() { return active; }

		public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
		public static void LoadScene(int sceneBuildIndex) { LoadScene(sceneNames[sceneBuildIndex]); }
		public static void LoadScene(string sceneName, LoadSceneMode mode) { Queue(sceneName); }
		public static AsyncOperation LoadSceneAsync(string sceneName) { return Queue(sceneName); }
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return Queue(sceneName); }
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return Queue(sceneNames[sceneBuildIndex]); }

		/// <summary>Loads happen after the current frame, as in Unity.</summary>
		static AsyncOperation Queue(string sceneName)
		{
			var op = new AsyncOperation();
			pending.Add(new KeyValuePair<string, AsyncOperation>(sceneName, op));
			return op;
		}

		internal static void Reset()
		{
			pending.Clear();
			active = new Scene { name = "", buildIndex = -1 };
		}

		internal static void LoadPending()
		{
			while (pending.Count > 0)
			{
				var next = pending[0];
				pending.RemoveAt(0);
				Load(next.Key);
				next.Value.Complete();
			}
		}

		static void Load(string sceneName)
		{
			Scene old = active;
			foreach (GameObject go in GameObject.all.ToArray())
				if (!go.isDestroyed && go.transform.parent == null && !go.dontDestroyOnLoad) go.DestroyNow();
			if (old.name != "") sceneUnloaded?.Invoke(old);
			string shortName = sceneName.Substring(sceneName.LastIndexOf('/') + 1);
			active = new Scene { name = shortName, buildIndex = sceneNames.IndexOf(shortName) };
			Time.levelLoadTime = Time.time;
			buildScene?.Invoke(shortName);
			sceneLoaded?.Invoke(active, LoadSceneMode.Single);
		}
	}
}
