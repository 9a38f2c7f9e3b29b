// Stands in for UnityEngine.GameObject: a named node holding components, with its Transform,
// the active flag (OnEnable/OnDisable through the player loop), Find, SendMessage and cloning.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public partial class GameObject : Object
	{
		/// <summary>Every live GameObject, in creation order (the "scene").</summary>
		internal static readonly List<GameObject> all = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		internal bool dontDestroyOnLoad;
		bool selfActive = true;
		Transform transformComponent;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			all.Add(this);
			transformComponent = new Transform();
			Attach(transformComponent);
		}
		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type t in components) AddComponent(t);
		}

		public Transform transform { get { return transformComponent; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any int is kept here, while Unity accepts only layers 0 to 31 and logs an error
		/// otherwise.
		/// </summary>
		public int layer { get; set; }
		/// <summary>
		/// Any string is taken as a tag here, while Unity throws for a tag not defined in its tag
		/// settings.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public bool activeSelf { get { return selfActive; } }
		public bool activeInHierarchy
		{
			get
			{
				if (isDestroyed || !selfActive) return false;
				Transform p = transformComponent.parent;
				return p == null || p.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (value == selfActive) return;
			bool was = activeInHierarchy;
			selfActive = value;
			bool now = activeInHierarchy;
			if (was != now) PlayerLoop.ActiveChanged(this, now);
		}

		void Attach(Component c)
		{
			c.go = this;
			c.name = name;
			components.Add(c);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
					if (req != null && Existing(req) == null) AddComponent(req);
			Component c = (Component)Activator.CreateInstance(componentType, true);
			Attach(c);
			if (componentType == typeof(Transform)) return c;
			if (placeholder) FillSerialized(c);
			PlayerLoop.Added(c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		/// <summary>
		/// On an object whose placeholder flag is set, a component that is not found comes from
		/// AddMissing here, while Unity gives null.
		/// </summary>
		public Component GetComponent(Type type) { return Existing(type) ?? (placeholder ? AddMissing(type) : null); }
		Component Existing(Type type)
		{
			foreach (Component c in components)
				if (!c.isDestroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public Component GetComponent(string type)
		{
			foreach (Component c in components)
				if (!c.isDestroyed && c.GetType().Name == type) return c;
			return null;
		}
		public T[] GetComponents<T>() { return GetComponents(typeof(T)).Cast<T>().ToArray(); }
		public Component[] GetComponents(Type type) { return components.Where(c => !c.isDestroyed && type.IsInstanceOfType(c)).ToArray(); }
		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
		public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }
		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			return GetComponentsInChildren(type, includeInactive).FirstOrDefault() ?? (placeholder ? AddMissing(type) : null);
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }
		public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			var found = new List<Component>();
			Collect(this, type, includeInactive, found);
			return found.ToArray();
		}
		static void Collect(GameObject go, Type type, bool includeInactive, List<Component> found)
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			found.AddRange(go.GetComponents(type));
			foreach (Transform child in go.transform.children.ToArray())
				Collect(child.gameObject, type, includeInactive, found);
		}
		public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }
		public Component GetComponentInParent(Type type)
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				// Inactive objects are searched too here, while Unity's default skips inactive
				// parents.
				Component c = t.gameObject.GetComponent(type);
				if (c != null) return c;
			}
			return null;
		}
		public T[] GetComponentsInParent<T>() { return GetComponentsInParent<T>(false); }
		public T[] GetComponentsInParent<T>(bool includeInactive)
		{
			var found = new List<T>();
			for (Transform t = transform; t != null; t = t.parent)
				if (includeInactive || t.gameObject.activeInHierarchy) found.AddRange(t.gameObject.GetComponents<T>());
			return found.ToArray();
		}

		public bool CompareTag(string tag) { return this.tag == tag; }

		/// <summary>Finds an active GameObject by name, or by path ("A/B/C") from a root.</summary>
		public static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			string path = name.TrimStart('/');
			int slash = path.IndexOf('/');
			foreach (GameObject go in all.ToArray())
			{
				if (go.isDestroyed || !go.activeInHierarchy) continue;
				if (slash < 0)
				{
					if (go.name == path && (name[0] != '/' || go.transform.parent == null)) return go;
				}
				else if (go.transform.parent == null && go.name == path.Substring(0, slash))
				{
					Transform t = go.transform.Find(path.Substring(slash + 1));
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
			}
			return null;
		}
		public static GameObject FindWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
		public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }
		/// <summary>
		/// An undefined tag just gives an empty array here, while Unity throws for a tag it does
		/// not know.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) { return all.Where(g => !g.isDestroyed && g.activeInHierarchy && g.tag == tag).ToArray(); }

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour mb && !c.isDestroyed) received |= PlayerLoop.CallMessage(mb, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			// The options argument is ignored and each object is sent DontRequireReceiver, so no
			// error is logged when nothing receives, while Unity logs one for RequireReceiver.
			for (Transform t = transform; t != null; t = t.parent)
				t.gameObject.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
		}
		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			if (!activeInHierarchy) return;
			// Options never reach SendMessage here either, so a RequireReceiver broadcast that
			// nothing receives logs nothing, unlike in Unity.
			SendMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
			foreach (Transform child in transform.children.ToArray())
				child.gameObject.BroadcastMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
		}

		internal override void DestroyNow()
		{
			if (isDestroyed) return;
			foreach (Transform child in transform.children.ToArray()) child.gameObject.DestroyNow();
			bool wasActive = activeInHierarchy;
			foreach (Component c in components.ToArray())
			{
				if (c is MonoBehaviour mb) PlayerLoop.Destroying(mb, wasActive);
				c.isDestroyed = true;
			}
			isDestroyed = true;
			transform.DetachFromParent();
			all.Remove(this);
		}

		/// <summary>Copies this object with its children and components; references inside the copied hierarchy point at the copies.</summary>
		internal GameObject CloneGameObject(Transform parent, bool worldPositionStays)
		{
			var map = new Dictionary<Object, Object>();
			GameObject copy = CloneTree(map);
			copy.name = name + "(Clone)";
			foreach (var pair in map)
				if (pair.Value is Component c && !(c is Transform)) RemapFields(c, map);
			if (parent != null) copy.transform.SetParent(parent, worldPositionStays);
			foreach (var pair in map)
				if (pair.Value is Component c && !(c is Transform)) PlayerLoop.Added(c);
			return copy;
		}

		GameObject CloneTree(Dictionary<Object, Object> map)
		{
			var copy = new GameObject(name);
			copy.selfActive = selfActive;
			copy.placeholder = placeholder;
			copy.referenceDepth = referenceDepth;
			copy.layer = layer;
			copy.tag = tag;
			map[this] = copy;
			map[transform] = copy.transform;
			copy.transform.CopyLocalFrom(transform);
			foreach (Component c in components)
			{
				if (c is Transform || c.isDestroyed) continue;
				Component cc = (Component)c.CloneObject();
				PlayerLoop.ResetState(cc);
				cc.go = copy;
				copy.components.Add(cc);
				map[c] = cc;
			}
			foreach (Transform child in transform.children)
			{
				GameObject cchild = child.gameObject.CloneTree(map);
				cchild.transform.SetParentRaw(copy.transform);
			}
			return copy;
		}

		static void RemapFields(object c, Dictionary<Object, Object> map)
		{
			for (Type t = c.GetType(); t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(c);
					if (v is Object o) { if (map.TryGetValue(o, out Object nv)) f.SetValue(c, nv); }
					else if (v is Array arr && typeof(Object).IsAssignableFrom(f.FieldType.GetElementType()))
					{
						var na = (Array)arr.Clone();
						for (int i = 0; i < na.Length; i++)
							if (na.GetValue(i) is Object e && map.TryGetValue(e, out Object ne)) na.SetValue(ne, i);
						f.SetValue(c, na);
					}
					else if (Serialized(f) && v is Array items && Serialized(f.FieldType.GetElementType()))
					{
						// Serialized instances of a [Serializable] class are the copy's own, as Unity copies them.
						var na = (Array)items.Clone();
						for (int i = 0; i < na.Length; i++)
							if (na.GetValue(i) != null) na.SetValue(CopySerialized(na.GetValue(i), map), i);
						f.SetValue(c, na);
					}
					else if (Serialized(f) && v != null && Serialized(v.GetType())) f.SetValue(c, CopySerialized(v, map));
					else if (v is System.Collections.IList list && f.FieldType.IsGenericType && typeof(Object).IsAssignableFrom(f.FieldType.GetGenericArguments()[0]))
					{
						var nl = (System.Collections.IList)Activator.CreateInstance(f.FieldType);
						foreach (object e in list) nl.Add(e is Object eo && map.TryGetValue(eo, out Object ne) ? ne : e);
						f.SetValue(c, nl);
					}
				}
		}

		/// <summary>A field Unity serializes: public or [SerializeField], not readonly or [NonSerialized].</summary>
		static bool Serialized(FieldInfo f)
		{
			return !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false));
		}

		static bool Serialized(Type t)
		{
			return t.IsClass && t.IsSerializable && !typeof(Object).IsAssignableFrom(t) && t != typeof(string) && !typeof(Delegate).IsAssignableFrom(t) && !t.IsArray && !t.IsGenericType;
		}

		static object CopySerialized(object v, Dictionary<Object, Object> map)
		{
			object copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);
			RemapFields(copy, map);
			return copy;
		}
	}
}
