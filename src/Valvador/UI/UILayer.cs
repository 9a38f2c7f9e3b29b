using System.Collections.Generic;
using UnityEngine;

namespace Valvador.UI
{
	/// <summary>
	/// A piece of UI under the UI root that UIManager shows and hides: a view, a popup, a header,
	/// a footer or a plain layer. ShowLayer activates it, runs OnFirstShow the first time and
	/// OnShow every time; HideLayer deactivates it. Awake, OnEnable and OnDisable hand on to
	/// OnAwakeLayer, OnEnableLayer and OnDisableLayer.
	/// </summary>
	public class UILayer : MonoBehaviour
	{
		private bool firstShown;
		private bool loading;
		private readonly List<string> coroutinesWhenActive = new List<string> ();

		public virtual UILayerTypes LayerType {
			get { return UILayerTypes.Default; }
		}

		public bool IsActive {
			get { return gameObject.activeInHierarchy; }
		}

		/// <summary>
		/// Set while the layer waits for something (a server call); UIManager shows its loading
		/// popup while any layer is loading.
		/// </summary>
		public bool Loading {
			get { return loading; }
			set {
				if (loading == value) {
					return;
				}
				loading = value;
				if (UIManager.Instance != null) {
					UIManager.Instance.SetLoading (value);
				}
			}
		}

		/// <summary>
		/// The child at the path (formatted with args), or null.
		/// </summary>
		public GameObject Find (string path, params object[] args)
		{
			return UIUtils.Find (gameObject, path, args);
		}

		/// <summary>
		/// The component T of the child at the path (formatted with args), or null.
		/// </summary>
		public T Find<T> (string path, params object[] args) where T : Component
		{
			return UIUtils.Find<T> (gameObject, path, args);
		}

		/// <summary>
		/// The child of parent at the path (formatted with args), or null.
		/// </summary>
		public GameObject Find (GameObject parent, string path, params object[] args)
		{
			return UIUtils.Find (parent, path, args);
		}

		/// <summary>
		/// The component T of the child of parent at the path (formatted with args), or null.
		/// </summary>
		public T Find<T> (GameObject parent, string path, params object[] args) where T : Component
		{
			return UIUtils.Find<T> (parent, path, args);
		}

		/// <summary>
		/// Starts the named coroutine now if the layer is active, or else when it is next enabled.
		/// </summary>
		public void StartCoroutineWhenActive (string methodName)
		{
			if (gameObject.activeInHierarchy) {
				StartCoroutine (methodName);
			} else if (!coroutinesWhenActive.Contains (methodName)) {
				coroutinesWhenActive.Add (methodName);
			}
		}

		internal virtual void ShowLayer ()
		{
			UIManager.Instance.ShowLayer (this);
		}

		internal virtual void HideLayer ()
		{
			UIManager.Instance.HideLayer (this);
		}

		/// <summary>
		/// Called by UIManager once it has placed the layer.
		/// </summary>
		internal void Activate ()
		{
			gameObject.SetActive (true);
			if (!firstShown) {
				firstShown = true;
				OnFirstShow ();
			}
			OnShow ();
		}

		internal void Deactivate ()
		{
			gameObject.SetActive (false);
		}

		void Awake ()
		{
			OnAwakeLayer ();
		}

		void OnEnable ()
		{
			OnEnableLayer ();
			var pending = coroutinesWhenActive.ToArray ();
			coroutinesWhenActive.Clear ();
			foreach (var methodName in pending) {
				StartCoroutine (methodName);
			}
		}

		void OnDisable ()
		{
			OnDisableLayer ();
		}

		protected virtual void OnAwakeLayer ()
		{
		}

		protected virtual void OnEnableLayer ()
		{
		}

		protected virtual void OnDisableLayer ()
		{
		}

		protected virtual void OnFirstShow ()
		{
		}

		protected virtual void OnShow ()
		{
		}

		/// <summary>
		/// The back key, sent by UIManager to the top layer.
		/// </summary>
		internal virtual void OnEscapePressed ()
		{
		}
	}
}
