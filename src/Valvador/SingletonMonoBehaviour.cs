using UnityEngine;

namespace Valvador
{
	/// <summary>
	/// One component per type. Instance finds the object that is already in the scene, or makes
	/// a GameObject named after the type and adds the component to it. A second instance is
	/// refused: the component is destroyed at once in its Awake, so the first one (often kept
	/// with DontDestroyOnLoad in OnAwakeSingleton) survives a scene that holds another copy.
	/// </summary>
	public class SingletonMonoBehaviour<T> : MonoBehaviour where T : SingletonMonoBehaviour<T>
	{
		private static T instance;

		public static T Instance {
			get {
				if (instance == null) {
					instance = FindObjectOfType<T> ();
					if (instance == null) {
						instance = new GameObject (typeof(T).Name).AddComponent<T> ();
					}
				}
				return instance;
			}
		}

		/// <summary>
		/// True while an instance lives; never makes one.
		/// </summary>
		public static bool HasInstance {
			get { return instance != null; }
		}

		/// <summary>
		/// Destroys the current instance, so the next Instance call starts a fresh one.
		/// </summary>
		public static void DestroySingleton ()
		{
			if (instance != null) {
				var old = instance;
				instance = null;
				old.OnDestroySingleton ();
				DestroyImmediate (old);
			}
		}

		protected virtual void Awake ()
		{
			if (instance != null && instance != this) {
				DestroyImmediate (this);
				return;
			}
			instance = (T)this;
			OnAwakeSingleton ();
			OnInitialize ();
		}

		protected virtual void OnDestroy ()
		{
			if (instance == this) {
				instance = null;
				OnDestroySingleton ();
			}
		}

		/// <summary>
		/// Runs once, in Awake of the instance that was kept.
		/// </summary>
		protected virtual void OnAwakeSingleton ()
		{
		}

		/// <summary>
		/// Runs after OnAwakeSingleton; loads what the instance needs.
		/// </summary>
		protected virtual void OnInitialize ()
		{
		}

		/// <summary>
		/// Runs when the kept instance goes away.
		/// </summary>
		protected virtual void OnDestroySingleton ()
		{
		}
	}
}
