// Stands in for NGUI's helpers: NGUITools, RealTime, BetterList<T>.
using System.Collections.Generic;
using UnityEngine;

public static partial class NGUITools
{
	/// <summary>A copy of the prefab (or a new object) under parent, on parent's layer, at its origin.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = prefab != null ? (GameObject)Object.Instantiate(prefab) : new GameObject();
		if (parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	public static T AddMissingComponent<T>(GameObject go) where T : Component
	{
		T comp = go.GetComponent<T>();
		return comp != null ? comp : go.AddComponent<T>();
	}

	public static Vector2 screenSize { get { return new Vector2(Screen.width, Screen.height); } }

	/// <summary>The active children UIGrid and UITable place, in sibling order.</summary>
	internal static List<Transform> LaidOutChildren(Transform parent)
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < parent.childCount; i++)
		{
			Transform t = parent.GetChild(i);
			if (t.gameObject.activeSelf) list.Add(t);
		}
		return list;
	}
}

public static partial class RealTime
{
	public static float time { get { return Time.realtimeSinceStartup; } }
}

/// <summary>NGUI's list type; here a plain List.</summary>
public partial class BetterList<T> : List<T>
{
}
