using System.Collections.Generic;
using UnityEngine;

namespace Valvador.UI
{
	/// <summary>
	/// Helpers for layers and their children: find a child by path (the path may be a format
	/// string), instantiate a prefab under a parent.
	/// </summary>
	public static class UIUtils
	{
		/// <summary>
		/// The child of go at the path, formatted with args when any are given; null when missing.
		/// </summary>
		public static GameObject Find (this GameObject go, string path, params object[] args)
		{
			if (go == null) {
				return null;
			}
			var child = go.transform.Find (args != null && args.Length > 0 ? string.Format (path, args) : path);
			return child != null ? child.gameObject : null;
		}

		/// <summary>
		/// The component T of the child of go at the path, or null.
		/// </summary>
		public static T Find<T> (this GameObject go, string path, params object[] args) where T : Component
		{
			var child = Find (go, path, args);
			return child != null ? child.GetComponent<T> () : null;
		}

		/// <summary>
		/// The child of the component's game object at the path, or null.
		/// </summary>
		public static GameObject Find (Component component, string path, params object[] args)
		{
			return Find (component != null ? component.gameObject : null, path, args);
		}

		public static T Find<T> (Component component, string path, params object[] args) where T : Component
		{
			return Find<T> (component != null ? component.gameObject : null, path, args);
		}

		/// <summary>
		/// The first T on go or one of its parents, inactive ones included.
		/// </summary>
		public static T FindInParents<T> (GameObject go) where T : Component
		{
			for (var t = go != null ? go.transform : null; t != null; t = t.parent) {
				// GetComponents finds only what is there (on a placeholder, GetComponent would add it).
				var found = t.GetComponents<T> ();
				if (found.Length > 0) {
					return found [0];
				}
			}
			return null;
		}

		/// <summary>
		/// Instantiates the prefab under parent, keeping its local placement, and names the copy
		/// (the prefab's name when name is null). Without a prefab, as UIManager does, an empty
		/// GameObject of that name is made under parent.
		/// </summary>
		public static GameObject Instantiate (GameObject prefab, Transform parent, string name = null)
		{
			if (prefab == null) {
				var empty = new GameObject (name);
				empty.transform.parent = parent;
				return empty;
			}
			var go = (GameObject)Object.Instantiate (prefab, parent, false);
			go.name = name ?? prefab.name;
			return go;
		}

		/// <summary>
		/// The components T under the transform (inactive ones included) whose object has the name.
		/// </summary>
		public static List<T> FindAll<T> (this Transform transform, string name) where T : Component
		{
			var found = new List<T> ();
			foreach (var component in transform.GetComponentsInChildren<T> (true)) {
				if (component.name == name) {
					found.Add (component);
				}
			}
			return found;
		}

		/// <summary>
		/// The component, or a plain null when it is missing or destroyed.
		/// </summary>
		public static T ValvadorSafe<T> (this T component) where T : Component
		{
			return component != null ? component : null;
		}

		/// <summary>
		/// The game object of a component, or null.
		/// </summary>
		public static GameObject CachedGameObject (this Component component)
		{
			return component != null ? component.gameObject : null;
		}

		/// <summary>
		/// The layer as its subclass T, or null.
		/// </summary>
		public static T As<T> (this Component component) where T : Component
		{
			return component as T;
		}

		/// <summary>
		/// True for the None result (no button).
		/// </summary>
		public static bool IsNone (this PopupResults result)
		{
			return result == PopupResults.None;
		}
	}
}
