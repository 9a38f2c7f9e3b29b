// Stands in for the prefabs of the project's Resources folders that the host does not register (engine art, not
// written): a blank placeholder per path. Its look-ups give what the code asks for: Transform.Find makes the missing
// children on the path (GetChild(index) the children up to the index), GetComponent and GetComponentInChildren add the
// missing component (on a copy of the asset and on the children: the asset's root holds only the components given to
// it), and a component added to it
// has its unset serialized fields set as the prefab would set them: Component and GameObject references (public or
// [SerializeField]) hold placeholder children named after the field (an abstract type: its first kind by name), arrays
// and lists are empty, serializable classes hold an instance. No art, no layout. A scene's object may be such a
// placeholder too (PlaceholderObject).
using System;
using System.Collections;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static partial class Resources
	{
		/// <summary>A new blank placeholder prefab registered at the path, kept inactive; as an asset, it outlives scene loads.</summary>
		public static GameObject Placeholder(string path)
		{
			var go = new GameObject(path.Substring(path.LastIndexOf('/') + 1)) { placeholder = true, asset = true };
			go.SetActive(false);
			Object.DontDestroyOnLoad(go);
			Prefabs[path] = go;
			return go;
		}

		/// <summary>A blank placeholder object of a scene (not an asset): its look-ups make what they ask for, as the scene file's object holds it.</summary>
		public static GameObject PlaceholderObject(string name)
		{
			return new GameObject(name) { placeholder = true };
		}
	}

	public partial class GameObject
	{
		/// <summary>Part of a placeholder prefab (or a copy of one): its look-ups make what they ask for.</summary>
		internal bool placeholder;

		/// <summary>The placeholder asset's own root holds only the components given to it, as a prefab holds its own.</summary>
		internal bool asset;

		/// <summary>How many serialized references lead here from the asset; they are filled this many levels deep, so that references between types end.</summary>
		internal int referenceDepth;
		const int filledDepth = 4;

		Component AddMissing(Type type)
		{
			if (asset || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.ContainsGenericParameters) return null;
			return AddComponent(type);
		}

		internal Transform AddChild(string childName)
		{
			var child = new GameObject(childName) { placeholder = true, referenceDepth = referenceDepth };
			child.transform.SetParentRaw(transform);
			return child.transform;
		}

		void FillSerialized(Component c)
		{
			for (Type type = c.GetType(); type != null && type.Assembly != typeof(GameObject).Assembly; type = type.BaseType)
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!Serialized(f) || f.GetValue(c) != null) continue;
					Type ft = f.FieldType;
					if (ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft))
					{
						if (referenceDepth >= filledDepth) continue;
						Transform child = transform.Find(f.Name);
						child.gameObject.referenceDepth = referenceDepth + 1;
						// An abstract type is set in the prefab as one of its kinds: the first by name (e.g. DataPanel: DataGridPanel).
						if (ft.IsAbstract) ft = ft.Assembly.GetTypes().Where(t => ft.IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters).OrderBy(t => t.FullName).FirstOrDefault() ?? ft;
						object value = ft == typeof(GameObject) ? child.gameObject : child.gameObject.GetComponent(ft);
						if (value != null) f.SetValue(c, value);
					}
					else if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(System.Collections.Generic.List<>)) f.SetValue(c, Activator.CreateInstance(ft));
					else if (ft.IsClass && ft.IsSerializable && ft != typeof(string) && !typeof(Delegate).IsAssignableFrom(ft) && ft.GetConstructor(Type.EmptyTypes) != null)
						f.SetValue(c, Activator.CreateInstance(ft));
				}
		}
	}
}
