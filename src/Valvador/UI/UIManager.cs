using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Valvador.Data;
using UnityEngine.SceneManagement;
using Valvador.Http;

namespace Valvador.UI
{
	/// <summary>
	/// Sits on the UI root of each scene and owns its layers: one current view, its header and
	/// footers, and a stack of popups. Layers come from prefabs in Resources (folder + prefab
	/// name, the name being the type name unless given) and are kept under the root once made;
	/// where Resources has no prefab, a GameObject of that name is made with the requested
	/// component added. LoadLevel loads a scene and shows the named view of its UI root.
	/// </summary>
	public class UIManager : MonoBehaviour
	{
		private static UIManager instance;

		/// <summary>
		/// View name and parameter for the UI root of the scene being loaded.
		/// </summary>
		private static string levelView;
		private static object levelParam;

		[SerializeField]
		private int targetFrameRate = 30;

		[SerializeField]
		private bool confirmNetError = true;

		/// <summary>
		/// The view the scene shows at start when no LoadLevel named one.
		/// </summary>
		public string StartView;

		[SerializeField]
		private string viewFolder = "View/";

		[SerializeField]
		private string popupFolder = "Popup/";

		[SerializeField]
		private string layerFolder = "Layer/";

		private readonly List<UILayer> layers = new List<UILayer> ();
		private readonly List<UIPopup> popups = new List<UIPopup> ();
		private readonly List<UILayer> footers = new List<UILayer> ();
		private UIView currentView;
		private UILayer currentHeader;
		private int loadingCount;

		public static UIManager Instance {
			get { return instance; }
		}

		public int TargetFrameRate {
			get { return targetFrameRate; }
		}

		/// <summary>
		/// Whether a failed background sync stops and hands its error to the player rather than
		/// retrying quietly.
		/// </summary>
		public bool IsConfirmNetError {
			get { return confirmNetError; }
		}

		public UIView CurrentView {
			get { return currentView; }
		}

		/// <summary>
		/// Open popups, oldest first.
		/// </summary>
		public List<UIPopup> CurrentPopups {
			get { return popups; }
		}

		public List<UILayer> CurrentFooters {
			get { return footers; }
		}

		void Awake ()
		{
			instance = this;
			if (DataSource.HasInstance) {
				DataSource.Instance.OnEndDataSync += OnEndDataSync;
			}
			OnAwakeUI ();
		}

		/// <summary>
		/// After a reply's sync records, this root and the shown layers get "OnSync" and the synced data's name, once
		/// each: "/players/21" sends OnSyncPlayers, "/user" OnSyncUser.
		/// </summary>
		void OnEndDataSync (List<DataSync> syncs)
		{
			var names = new List<string> ();
			foreach (var sync in syncs) {
				var name = (sync.path ?? string.Empty).TrimStart ('/').Split ('/') [0];
				if (name.Length > 0 && !names.Contains (name)) {
					names.Add (name);
				}
			}
			foreach (var name in names) {
				var message = "OnSync" + char.ToUpperInvariant (name [0]) + name.Substring (1);
				SendMessage (message, SendMessageOptions.DontRequireReceiver);
				SendMessageToLayers (message, null, SendMessageOptions.DontRequireReceiver);
			}
		}

		void Start ()
		{
			var viewName = levelView ?? StartView;
			var param = levelParam;
			levelView = null;
			levelParam = null;
			if (!string.IsNullOrEmpty (viewName)) {
				ShowView (viewName, param);
			}
		}

		void Update ()
		{
			if (Input.GetKeyDown (KeyCode.Escape) && loadingCount == 0) {
				var top = TopLayer;
				if (top != null) {
					top.OnEscapePressed ();
				}
			}
		}

		void OnDestroy ()
		{
			if (DataSource.HasInstance) {
				DataSource.Instance.OnEndDataSync -= OnEndDataSync;
			}
			OnDestroyUI ();
			if (instance == this) {
				instance = null;
			}
		}

		protected virtual void OnAwakeUI ()
		{
			UpdateTargetFrameRate ();
			// Layers placed in the scene under the root are known from the start.
			foreach (var layer in GetComponentsInChildren<UILayer> (true)) {
				layers.Add (layer);
			}
		}

		protected virtual void OnDestroyUI ()
		{
		}

		public void UpdateTargetFrameRate ()
		{
			Application.targetFrameRate = targetFrameRate;
		}

		//--Layers

		public T View<T> () where T : UIView
		{
			return (T)GetLayer (typeof(T), typeof(T).Name, viewFolder, false);
		}

		public bool IsViewLoaded<T> () where T : UIView
		{
			return FindLayer (typeof(T), typeof(T).Name) != null;
		}

		public T Popup<T> () where T : UIPopup
		{
			return Popup<T> (false);
		}

		/// <summary>
		/// The popup of type T, made on first use; topMost puts it above the ordinary popups.
		/// </summary>
		public T Popup<T> (bool topMost) where T : UIPopup
		{
			var popup = (T)GetLayer (typeof(T), typeof(T).Name, popupFolder, false);
			popup.TopMost = topMost;
			return popup;
		}

		/// <summary>
		/// Shows an alert with the localized title and message (keys), above the ordinary popups for a CapSys alert,
		/// and waits until it is closed. The numbers and the callback are the alert's look and reply options, which
		/// the message popup with a title has not.
		/// </summary>
		public IEnumerator Alert (int icon, int sound, string titleKey, string messageKey, int okText, int cancelText, Action<PopupResults> onResult, PopupType type)
		{
			var popup = Popup<HRBall.Popup.GoodsMessagePopup> (type == PopupType.CapSys);
			yield return popup.Open (Localization.Get (titleKey), Localization.Get (messageKey), HRBall.Popup.GoodsMessagePopup.MessagePopupSoundType.DEFAULT, true).WaitForCompletion ();
		}

		/// <summary>
		/// The popup made from the named prefab, whose component is T.
		/// </summary>
		public T Popup<T> (string prefabName) where T : UIPopup
		{
			return (T)GetLayer (typeof(T), prefabName, popupFolder, false);
		}

		/// <summary>
		/// A new popup of type T even when one is already made, so the same popup can be open
		/// twice.
		/// </summary>
		public T PopupAdd<T> () where T : UIPopup
		{
			return (T)GetLayer (typeof(T), typeof(T).Name, popupFolder, true);
		}

		/// <summary>
		/// The popup of type T if one is made, or null; never makes one.
		/// </summary>
		public T FindPopup<T> () where T : UIPopup
		{
			return (T)FindLayer (typeof(T), typeof(T).Name);
		}

		public T Header<T> () where T : UILayer
		{
			return (T)GetLayer (typeof(T), typeof(T).Name, layerFolder, false);
		}

		public T Footer<T> () where T : UILayer
		{
			return (T)GetLayer (typeof(T), typeof(T).Name, layerFolder, false);
		}

		/// <summary>
		/// Sends the message to every active layer.
		/// </summary>
		public void SendMessageToLayers (string methodName, object value, SendMessageOptions options)
		{
			Prune ();
			foreach (var layer in layers.ToArray ()) {
				if (layer != null && layer.gameObject.activeInHierarchy) {
					layer.SendMessage (methodName, value, options);
				}
			}
		}

		/// <summary>
		/// The top popup, or the current view when no popup is open.
		/// </summary>
		private UILayer TopLayer {
			get {
				Prune ();
				if (popups.Count > 0) {
					return popups [popups.Count - 1];
				}
				return currentView;
			}
		}

		private void Prune ()
		{
			layers.RemoveAll (l => l == null);
			popups.RemoveAll (l => l == null);
			footers.RemoveAll (l => l == null);
		}

		private UILayer FindLayer (Type type, string name)
		{
			Prune ();
			return layers.Find (l => type.IsInstanceOfType (l) && l.name == name);
		}

		private UILayer GetLayer (Type type, string name, string folder, bool add)
		{
			var layer = add ? null : FindLayer (type, name);
			if (layer == null) {
				layer = CreateLayer (type, name, folder);
				layers.Add (layer);
			}
			return layer;
		}

		/// <summary>
		/// Instantiates the prefab folder + name under the root, inactive. Without a prefab, a
		/// GameObject of that name gets the component itself.
		/// </summary>
		private UILayer CreateLayer (Type type, string name, string folder)
		{
			var prefab = Resources.Load<GameObject> (folder + name);
			GameObject go;
			if (prefab != null) {
				go = (GameObject)Instantiate (prefab, transform);
				go.SetActive (false);
			} else {
				go = new GameObject ();
				go.SetActive (false);
				go.transform.parent = transform;
			}
			go.name = name;
			var layer = (UILayer)go.GetComponent (type);
			if (layer == null) {
				layer = (UILayer)go.AddComponent (type);
			}
			return layer;
		}

		/// <summary>
		/// Shows the named view and hands it param through its Show method.
		/// </summary>
		private void ShowView (string viewName, object param)
		{
			var layer = FindLayer (typeof(UIView), viewName);
			if (layer == null) {
				var type = FindViewType (viewName);
				if (type == null) {
					Debug.LogWarning ("UIManager: no view " + viewName);
					return;
				}
				layer = GetLayer (type, viewName, viewFolder, false);
			}
			// Show(param) when the view has one that takes it, else Show(), else Show(null) for no
			// param, else the layer alone.
			System.Reflection.MethodInfo show = null, showNull = null;
			foreach (var method in layer.GetType ().GetMethods ()) {
				var ps = method.GetParameters ();
				if (method.Name != "Show" || ps.Length > 1) {
					continue;
				}
				if (ps.Length == 0) {
					show = method;
				} else if (param != null && ps [0].ParameterType.IsInstanceOfType (param)) {
					method.Invoke (layer, new object[] { param });
					return;
				} else if (param == null && !ps [0].ParameterType.IsValueType) {
					showNull = method;
				}
			}
			if (show != null) {
				show.Invoke (layer, null);
			} else if (showNull != null) {
				showNull.Invoke (layer, new object[] { null });
			} else {
				layer.ShowLayer ();
			}
		}

		private Type FindViewType (string viewName)
		{
			var prefab = Resources.Load<GameObject> (viewFolder + viewName);
			if (prefab != null && prefab.GetComponent<UIView> () != null) {
				return prefab.GetComponent<UIView> ().GetType ();
			}
			return FindLayerType (viewName, typeof(UIView));
		}

		/// <summary>
		/// The game's layer type of that name deriving from baseType, or null.
		/// </summary>
		private Type FindLayerType (string name, Type baseType)
		{
			return Array.Find (GetType ().Assembly.GetTypes (), t => t.Name == name && baseType.IsAssignableFrom (t));
		}

		internal void ShowLayer (UILayer layer)
		{
			OnShowLayer (layer);
		}

		internal void HideLayer (UILayer layer)
		{
			OnHideLayer (layer);
		}

		/// <summary>
		/// Places the layer and shows it: a view replaces the current view along with the header
		/// and footers; a popup goes on top of the stack.
		/// </summary>
		protected virtual void OnShowLayer (UILayer layer)
		{
			switch (layer.LayerType) {
			case UILayerTypes.View:
				var view = (UIView)layer;
				var oldView = currentView;
				currentView = view;
				if (oldView != null && oldView != view) {
					OnHideLayer (oldView);
				}
				ShowViewLayers (view);
				break;
			case UILayerTypes.Popup:
				var popup = (UIPopup)layer;
				var oldTop = TopLayer;
				if (!popups.Contains (popup)) {
					popups.Add (popup);
					OnShowPopup (popup, oldTop);
				}
				break;
			case UILayerTypes.Header:
				if (currentHeader != null && currentHeader != layer) {
					OnHideLayer (currentHeader);
				}
				currentHeader = layer;
				break;
			case UILayerTypes.Footer:
				if (!footers.Contains (layer)) {
					footers.Add (layer);
				}
				break;
			}
			layer.Activate ();
		}

		protected virtual void OnHideLayer (UILayer layer)
		{
			switch (layer.LayerType) {
			case UILayerTypes.View:
				if (currentView == layer) {
					currentView = null;
				}
				break;
			case UILayerTypes.Popup:
				var popup = (UIPopup)layer;
				if (popups.Remove (popup)) {
					layer.Deactivate ();
					OnHidePopup (popup, TopLayer);
					return;
				}
				break;
			case UILayerTypes.Header:
				if (currentHeader == layer) {
					currentHeader = null;
				}
				break;
			case UILayerTypes.Footer:
				footers.Remove (layer);
				break;
			}
			layer.Deactivate ();
		}

		/// <summary>
		/// Shows the header and footers the view names (made on first use) and hides the others.
		/// </summary>
		private void ShowViewLayers (UIView view)
		{
			if (currentHeader != null && currentHeader.name != view.Header) {
				OnHideLayer (currentHeader);
			}
			foreach (var footer in footers.ToArray ()) {
				if (Array.IndexOf (view.Footers, footer.name) < 0) {
					OnHideLayer (footer);
				}
			}
			if (!string.IsNullOrEmpty (view.Header)) {
				OnShowLayer (GetNamedLayer (view.Header));
			}
			foreach (var name in view.Footers) {
				OnShowLayer (GetNamedLayer (name));
			}
		}

		/// <summary>
		/// The header or footer layer of that name, made from the layer folder on first use.
		/// </summary>
		private UILayer GetNamedLayer (string name)
		{
			var layer = FindLayer (typeof(UILayer), name);
			if (layer != null) {
				return layer;
			}
			return GetLayer (FindLayerType (name, typeof(UILayer)) ?? typeof(UILayer), name, layerFolder, false);
		}

		/// <summary>
		/// popup is now on top of oldTop (the popup or view below it, or null).
		/// </summary>
		protected virtual void OnShowPopup (UILayer popup, UILayer oldTop)
		{
		}

		/// <summary>
		/// popup has gone and newTop (a popup or the view, or null) is on top again.
		/// </summary>
		protected virtual void OnHidePopup (UILayer popup, UILayer newTop)
		{
		}

		/// <summary>
		/// The back key on a view; nothing here.
		/// </summary>
		public virtual void GoBack (object param = null)
		{
		}

		//--Loading

		/// <summary>
		/// Counts layers that are loading: the first begins the loading display, the last ends it.
		/// </summary>
		internal void SetLoading (bool loading)
		{
			if (loading) {
				if (loadingCount++ == 0) {
					OnBeginLoading ();
				}
			} else if (loadingCount > 0) {
				if (--loadingCount == 0) {
					OnEndLoading ();
				}
			}
		}

		protected virtual void OnBeginLoading ()
		{
		}

		protected virtual void OnEndLoading ()
		{
		}

		//--Requests

		/// <summary>
		/// Sends the request (unless it was sent already) with the loading display up, and hands
		/// the reply, mapped to T, to onResponse when it succeeds. A failed request goes only
		/// where the request's own handlers send it.
		/// </summary>
		public void WaitForResponse<T> (HttpRequest request, Action<T> onResponse)
		{
			StartCoroutine (DoWaitForResponse (request, onResponse));
		}

		private IEnumerator DoWaitForResponse<T> (HttpRequest request, Action<T> onResponse)
		{
			SetLoading (true);
			try {
				yield return request.State == HttpRequestStates.Unsent ? request.Send () : request.WaitForCompletion ();
			} finally {
				SetLoading (false);
			}
			if (request.ResultState.IsOK ()) {
				onResponse (request.ResponseJson<T> ());
			}
		}

		//--Scenes

		/// <summary>
		/// Loads the scene; its UI root then shows viewName (or its start view) and hands it param.
		/// </summary>
		public void LoadLevel (string sceneName, string viewName = null, object param = null)
		{
			levelView = viewName;
			levelParam = param;
			SceneManager.LoadScene (sceneName);
		}

		public void LoadLevel (string sceneName, object param)
		{
			LoadLevel (sceneName, null, param);
		}

		public AsyncOperation LoadLevelAsync (string sceneName, string viewName, object param)
		{
			levelView = viewName;
			levelParam = param;
			return SceneManager.LoadSceneAsync (sceneName);
		}
	}
}
