// Stands in for UnityEngine.Resources and the assets it loads: TextAsset from the Resources folder next to
// the assembly (src/Resources copied to the output), a blank placeholder for art (textures, sprites, sounds,
// materials ...) and for prefabs (GameObject, Placeholder.cs), which are not written.
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public static partial class Resources
	{
		static readonly string[] textExtensions = { ".txt", ".json", ".bytes", ".csv", ".xml", ".tsv", ".html", ".htm", ".yaml" };

		/// <summary>The folder Resources.Load reads: AppContext.BaseDirectory/Resources.</summary>
		public static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		static string FindFile(string path)
		{
			string basePath = Path.Combine(Folder, path.Replace('\\', '/'));
			foreach (string ext in textExtensions)
				if (File.Exists(basePath + ext)) return basePath + ext;
			return File.Exists(basePath) && Path.HasExtension(basePath) ? basePath : null;
		}

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type systemTypeInstance)
		{
			GameObject prefab;
			if (Prefabs.TryGetValue(path, out prefab) && prefab != null && systemTypeInstance.IsInstanceOfType(prefab)) return prefab;
			string file = FindFile(path);
			string name = Path.GetFileName(path);
			if (file != null && systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
				return new TextAsset(File.ReadAllBytes(file)) { name = name };
			if (file != null && typeof(ScriptableObject).IsAssignableFrom(systemTypeInstance) && !systemTypeInstance.IsAbstract)
			{
				var so = ScriptableObject.CreateInstance(systemTypeInstance);
				JsonUtility.FromJsonOverwrite(File.ReadAllText(file), so);
				so.name = name;
				return so;
			}
			// A missing prefab path gives the result of Placeholder, where Unity gives null when
			// no asset is at the path.
			if (file == null && systemTypeInstance.IsAssignableFrom(typeof(GameObject))) return Placeholder(path);
			// Art types come back as a new blank object even when no file exists, where Unity
			// gives null for a missing asset.
			if (IsArt(systemTypeInstance))
			{
				var art = (Object)Activator.CreateInstance(systemTypeInstance, true);
				art.name = name;
				return art;
			}
			return null;
		}
		static bool IsArt(Type t)
		{
			return !t.IsAbstract && (typeof(Texture).IsAssignableFrom(t) || t == typeof(Sprite) || t == typeof(AudioClip) || t == typeof(Material)
				|| t == typeof(Shader) || t == typeof(RuntimeAnimatorController) || t == typeof(Font) || t == typeof(AnimationClip));
		}
		public static T[] LoadAll<T>(string path) where T : Object
		{
			string dir = Path.Combine(Folder, path);
			if (!Directory.Exists(dir)) return new T[0];
			return Directory.GetFiles(dir).Select(f => Load<T>(Path.Combine(path, Path.GetFileNameWithoutExtension(f)))).Where(o => o != null).ToArray();
		}
		public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }
		public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }
		public static ResourceRequest LoadAsync(string path, Type type)
		{
			// The load runs at once and the request is complete on return, where Unity loads over
			// later frames.
			var req = new ResourceRequest { asset = Load(path, type) };
			req.Complete();
			return req;
		}
		/// <summary>
		/// Does nothing here, while Unity unloads the asset from memory.
		/// </summary>
		public static void UnloadAsset(Object assetToUnload) { }
		public static AsyncOperation UnloadUnusedAssets() { var op = new AsyncOperation(); op.Complete(); return op; }
	}

	public partial class ResourceRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}

	/// <summary>Text or bytes loaded from the Resources folder.</summary>
	public partial class TextAsset : Object
	{
		readonly byte[] data;
		public TextAsset() : this("") { }
		public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text ?? ""); }
		internal TextAsset(byte[] bytes) { data = bytes; }
		public string text
		{
			get
			{
				bool bom = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF;
				return bom ? Encoding.UTF8.GetString(data, 3, data.Length - 3) : Encoding.UTF8.GetString(data);
			}
		}
		public byte[] bytes { get { return data; } }
		public override string ToString() { return text; }
	}

	// Art: blank placeholders holding their values.
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, RGBA4444 = 13, BGRA32 = 14, PVRTC_RGB2 = 30, PVRTC_RGBA2 = 31, PVRTC_RGB4 = 32, PVRTC_RGBA4 = 33 }
	public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
	public enum TextureWrapMode { Repeat = 0, Clamp = 1 }

	public partial class Texture : Object
	{
		public virtual int width { get; set; } = 2;
		public virtual int height { get; set; } = 2;
		public FilterMode filterMode { get; set; }
		public TextureWrapMode wrapMode { get; set; }
	}
	public partial class Texture2D : Texture
	{
		public Texture2D() { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { this.format = format; }
		public TextureFormat format { get; private set; } = TextureFormat.RGBA32;
		public static Texture2D whiteTexture { get { return new Texture2D(4, 4); } }
		/// <summary>
		/// Any non-empty data gives true without decoding or resizing, where Unity reads PNG or JPG
		/// data into the texture.
		/// </summary>
		public bool LoadImage(byte[] data) { return data != null && data.Length > 0; }
		public void Apply() { }
		public void SetPixel(int x, int y, Color color) { }
		/// <summary>
		/// No pixels are stored: SetPixel ignores its color and GetPixel always gives white, unlike
		/// Unity.
		/// </summary>
		public Color GetPixel(int x, int y) { return Color.white; }
		public byte[] EncodeToPNG() { return new byte[0]; }
	}
	public partial class RenderTexture : Texture { }
	public partial class Sprite : Object
	{
		public Texture2D texture { get; set; }
		public Rect rect { get; set; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect }; }
	}
	public partial class AudioClip : Object
	{
		public float length { get; set; }
	}
	public partial class Font : Object { }
	public partial class Shader : Object
	{
		/// <summary>
		/// Always gives a new shader, where Unity gives null for an unknown name.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}
	public partial class Material : Object
	{
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source.shader; mainTexture = source.mainTexture; color = source.color; }
		internal Material() { }
		public Shader shader { get; set; }
		public Texture mainTexture { get; set; }
		public Color color { get; set; } = Color.white;
		public Vector2 mainTextureOffset { get; set; }
		public Vector2 mainTextureScale { get; set; } = Vector2.one;
		public int renderQueue { get; set; }
		public void SetTexture(string name, Texture value) { if (name == "_MainTex") mainTexture = value; }
		public Texture GetTexture(string name) { return name == "_MainTex" ? mainTexture : null; }
		public void SetColor(string name, Color value) { if (name == "_Color") color = value; }
		public void SetFloat(string name, float value) { }
		public void SetTextureOffset(string name, Vector2 value) { }
		public void SetTextureScale(string name, Vector2 value) { }
	}
}
