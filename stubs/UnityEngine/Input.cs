// Stands in for UnityEngine.Input, Screen, Physics, LayerMask, GUI and Analytics: nothing is pressed but the
// touches the host's player sets, the screen has a fixed size, rays hit the box colliders, GUI draws nothing,
// analytics send nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }
	public partial struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
		public int tapCount { get; set; }
	}
	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
		A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
		N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Mouse0 = 323, Mouse1 = 324
	}

	/// <summary>Answers "nothing pressed", but for the touches on the screen, which the host's player sets.</summary>
	public static partial class Input
	{
		/// <summary>The touches on the screen now (set by the host's player).</summary>
		public static Touch[] Touches = new Touch[0];
		public static int touchCount { get { return Touches.Length; } }
		public static Touch[] touches { get { return Touches; } }
		public static Touch GetTouch(int index) { if (index < 0 || index >= Touches.Length) throw new ArgumentOutOfRangeException(nameof(index), "Index out of bounds."); return Touches[index]; }
		public static bool GetKey(KeyCode key) { return false; }
		public static bool GetKeyDown(KeyCode key) { return false; }
		public static bool GetKeyUp(KeyCode key) { return false; }
		public static bool GetKeyDown(string name) { return false; }
		public static bool GetMouseButton(int button) { return false; }
		public static bool GetMouseButtonDown(int button) { return false; }
		public static bool GetMouseButtonUp(int button) { return false; }
		public static Vector3 mousePosition { get { return Vector3.zero; } }
		public static bool anyKey { get { return false; } }
		public static bool anyKeyDown { get { return false; } }
		public static bool multiTouchEnabled { get; set; }
		public static float GetAxis(string axisName) { return 0f; }
	}

	public static partial class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
		/// <summary>
		/// dpi is fixed at 160 here, whereas Unity reports the device's dpi, or 0 when it cannot be
		/// read.
		/// </summary>
		public static float dpi { get { return 160f; } }
		public static int sleepTimeout { get; set; }
		public static bool fullScreen { get; set; }
		/// <summary>
		/// The new size takes effect at once here, whereas Unity applies a resolution change only
		/// when the current frame ends.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
	}

	public static partial class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	/// <summary>There is no physics scene: a ray hits the nearest active box collider (its box along the world axes).</summary>
	public static partial class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			float nearest = float.MaxValue;
			foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>())
			{
				Vector3 scale = box.transform.lossyScale, centre = box.transform.position + Vector3.Scale(box.center, scale), size = Vector3.Scale(box.size, scale);
				float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
				float[] c = { centre.x, centre.y, centre.z }, e = { Mathf.Abs(size.x) / 2f, Mathf.Abs(size.y) / 2f, Mathf.Abs(size.z) / 2f };
				// Starting near at 0 lets a ray whose origin is inside a box hit that box at
				// distance 0, whereas Unity's raycasts ignore colliders that contain the ray's
				// origin.
				float near = 0f, far = float.MaxValue;
				for (int i = 0; i < 3 && near <= far; i++)
				{
					if (d[i] == 0f) { if (Mathf.Abs(o[i] - c[i]) > e[i]) near = float.MaxValue; continue; }
					float t1 = (c[i] - e[i] - o[i]) / d[i], t2 = (c[i] + e[i] - o[i]) / d[i];
					near = Mathf.Max(near, Mathf.Min(t1, t2));
					far = Mathf.Min(far, Mathf.Max(t1, t2));
				}
				if (box.enabled && near <= far && near < nearest)
				{
					nearest = near;
					hitInfo = new RaycastHit { point = ray.GetPoint(near), distance = near, collider = box };
				}
			}
			return nearest < float.MaxValue;
		}
		/// <summary>
		/// These overloads always miss, even where the two-argument overload above would hit,
		/// whereas Unity casts against the colliders within maxDistance.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { hitInfo = new RaycastHit(); return false; }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) { hitInfo = new RaycastHit(); return false; }
		public static bool Raycast(Vector3 origin, Vector3 direction) { return false; }
		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
	}

	public partial struct LayerMask
	{
		static readonly string[] builtin = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
		public int value { get; set; }
		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int intVal) { return new LayerMask { value = intVal }; }
		public static int NameToLayer(string layerName) { return Array.IndexOf(builtin, layerName); }
		public static string LayerToName(int layer) { return layer >= 0 && layer < builtin.Length ? builtin[layer] : ""; }
		public static int GetMask(params string[] layerNames)
		{
			int m = 0;
			foreach (string n in layerNames) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; }
			return m;
		}
	}

	public enum TextAnchor { UpperLeft = 0, UpperCenter = 1, UpperRight = 2, MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5, LowerLeft = 6, LowerCenter = 7, LowerRight = 8 }

	public partial class GUIStyle
	{
		public GUIStyle() { }
		/// <summary>
		/// Only alignment and fontSize are copied, and the copy gets a fresh normal state, whereas
		/// Unity's copy constructor copies the whole style.
		/// </summary>
		public GUIStyle(GUIStyle other) { alignment = other.alignment; fontSize = other.fontSize; }
		public TextAnchor alignment { get; set; }
		public int fontSize { get; set; }
		public GUIStyleState normal { get; set; } = new GUIStyleState();
	}
	public partial class GUIStyleState
	{
		public Color textColor { get; set; }
	}
	public partial class GUISkin : Object
	{
		public GUIStyle label { get; set; } = new GUIStyle();
		public GUIStyle box { get; set; } = new GUIStyle();
		public GUIStyle button { get; set; } = new GUIStyle();
	}
	/// <summary>Immediate-mode GUI: draws nothing.</summary>
	public static partial class GUI
	{
		public static GUISkin skin { get; set; } = new GUISkin();
		public static Color color { get; set; } = Color.white;
		public static void Label(Rect position, string text) { }
		public static void Label(Rect position, string text, GUIStyle style) { }
		public static void Box(Rect position, string text) { }
		public static bool Button(Rect position, string text) { return false; }
	}
}

namespace UnityEngine.Analytics
{
	public enum Gender { Male = 0, Female = 1, Unknown = 2 }
	/// <summary>Sends nothing.</summary>
	public static partial class Analytics
	{
		public static AnalyticsResult SetUserId(string userId) { return AnalyticsResult.Ok; }
		public static AnalyticsResult SetUserGender(Gender gender) { return AnalyticsResult.Ok; }
		public static AnalyticsResult SetUserBirthYear(int birthYear) { return AnalyticsResult.Ok; }
		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData) { return AnalyticsResult.Ok; }
	}
	public enum AnalyticsResult { Ok = 0, NotInitialized = 1, AnalyticsDisabled = 2 }
}
