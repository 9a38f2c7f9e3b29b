// Stands in for UnityEngine.WWW: a real HTTP request through HttpClient (GET, or POST when there is post data),
// a file:// URL reads the local file; with text, bytes, error, responseHeaders (upper-case keys) and isDone; a coroutine can yield it.
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public partial class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		readonly CancellationTokenSource cancel = new CancellationTokenSource();
		volatile bool done;
		byte[] data = new byte[0];
		string errorText;
		Dictionary<string, string> headers = new Dictionary<string, string>();

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
		public WWW(string url, byte[] postData) : this(url, postData, null) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			PlayerLoop.BeginRequest();
			Task.Run(() => Send(url, postData, headers));
		}

		async Task Send(string url, byte[] postData, Dictionary<string, string> requestHeaders)
		{
			try
			{
				if (url.StartsWith("file://"))
				{
					// A local file, as Unity's WWW reads one.
					data = File.ReadAllBytes(new Uri(url).LocalPath);
					headers = new Dictionary<string, string>();
					return;
				}
				var req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
				if (postData != null) req.Content = new ByteArrayContent(postData);
				if (requestHeaders != null)
					foreach (var h in requestHeaders)
						if (!req.Headers.TryAddWithoutValidation(h.Key, h.Value) && req.Content != null)
						{
							req.Content.Headers.Remove(h.Key);
							req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
						}
				using (HttpResponseMessage res = await client.SendAsync(req, cancel.Token))
				{
					data = await res.Content.ReadAsByteArrayAsync();
					var h = new Dictionary<string, string>();
					foreach (var pair in res.Headers.Concat(res.Content.Headers))
						h[pair.Key.ToUpperInvariant()] = string.Join(", ", pair.Value);
					h["STATUS"] = "HTTP/1.1 " + (int)res.StatusCode + " " + res.ReasonPhrase;
					headers = h;
					if (!res.IsSuccessStatusCode) errorText = (int)res.StatusCode + " " + res.ReasonPhrase;
				}
			}
			catch (Exception e) { errorText = e.Message; }
			finally
			{
				done = true;
				PlayerLoop.EndRequest();
			}
		}

		public string url { get; private set; }
		public bool isDone { get { return done; } }
		/// <summary>
		/// Only 0 or 1 here, with no fraction while the transfer runs as Unity reports.
		/// </summary>
		public float progress { get { return done ? 1f : 0f; } }
		public float uploadProgress { get { return done ? 1f : 0f; } }
		public string error { get { return done ? errorText : null; } }
		public byte[] bytes { get { return done ? data : new byte[0]; } }
		public string text { get { return done ? Encoding.UTF8.GetString(data) : ""; } }
		public Dictionary<string, string> responseHeaders { get { return done ? headers : new Dictionary<string, string>(); } }
		/// <summary>
		/// A new blank 8x8 texture named after the URL, not decoded from the downloaded bytes as in
		/// Unity.
		/// </summary>
		public Texture2D texture { get { return new Texture2D(8, 8) { name = url }; } }
		public AudioClip audioClip { get { return new AudioClip { name = url }; } }
		public AssetBundle assetBundle { get { return AssetBundle.LoadFromMemory(bytes); } }
		public override bool keepWaiting { get { return !done; } }

		public void Dispose() { if (!done) cancel.Cancel(); }

		public static string EscapeURL(string s) { return Uri.EscapeDataString(s ?? "").Replace("%20", "+"); }
		public static string UnEscapeURL(string s) { return Uri.UnescapeDataString((s ?? "").Replace('+', ' ')); }
	}

	/// <summary>Form fields sent with WWW as application/x-www-form-urlencoded.</summary>
	public partial class WWWForm
	{
		readonly List<string> fields = new List<string>();
		public void AddField(string fieldName, string value) { fields.Add(WWW.EscapeURL(fieldName) + "=" + WWW.EscapeURL(value)); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
		public byte[] data { get { return Encoding.UTF8.GetBytes(string.Join("&", fields)); } }
		public Dictionary<string, string> headers { get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; } }
	}

	/// <summary>An asset bundle: holds no assets here; art comes back as blank placeholders.</summary>
	public partial class AssetBundle : Object
	{
		public static AssetBundle LoadFromFile(string path) { return System.IO.File.Exists(path) ? new AssetBundle { name = System.IO.Path.GetFileName(path) } : null; }
		/// <summary>
		/// Any non-null array gives an empty bundle here. Unity parses the data and gives null when
		/// it is not a bundle.
		/// </summary>
		public static AssetBundle LoadFromMemory(byte[] binary) { return binary == null ? null : new AssetBundle(); }
		public T LoadAsset<T>(string name) where T : Object { return LoadAsset(name, typeof(T)) as T; }
		/// <summary>The bundle holds no assets (no bundle content is written), so none.</summary>
		public T[] LoadAllAssets<T>() where T : Object { return new T[0]; }
		/// <summary>
		/// The name is ignored and a blank art object of the asked type is made, where Unity gives
		/// the named asset from the bundle or null.
		/// </summary>
		public Object LoadAsset(string name, Type type)
		{
			return typeof(Texture).IsAssignableFrom(type) || type == typeof(Sprite) || type == typeof(AudioClip) || type == typeof(Material)
				? (Object)Activator.CreateInstance(type, true) : null;
		}
		public AssetBundleRequest LoadAssetAsync(string name, Type type)
		{
			var req = new AssetBundleRequest { asset = LoadAsset(name, type) };
			req.Complete();
			return req;
		}
		/// <summary>
		/// Always false here, while Unity reports whether the bundle holds the named asset.
		/// </summary>
		public bool Contains(string name) { return false; }
		public void Unload(bool unloadAllLoadedObjects) { }
	}
	public partial class AssetBundleRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}

	/// <summary>JSON to and from objects' public fields, through System.Text.Json.</summary>
	public static partial class JsonUtility
	{
		static readonly System.Text.Json.JsonSerializerOptions options = new System.Text.Json.JsonSerializerOptions { IncludeFields = true };
		public static T FromJson<T>(string json) { return System.Text.Json.JsonSerializer.Deserialize<T>(json, options); }
		public static object FromJson(string json, Type type) { return System.Text.Json.JsonSerializer.Deserialize(json, type, options); }
		/// <summary>
		/// System.Text.Json also writes public properties, which Unity's JsonUtility leaves out.
		/// </summary>
		public static string ToJson(object obj) { return System.Text.Json.JsonSerializer.Serialize(obj, obj.GetType(), options); }
		public static string ToJson(object obj, bool prettyPrint) { return System.Text.Json.JsonSerializer.Serialize(obj, obj.GetType(), new System.Text.Json.JsonSerializerOptions { IncludeFields = true, WriteIndented = prettyPrint }); }
		public static void FromJsonOverwrite(string json, object objectToOverwrite)
		{
			object read = FromJson(json, objectToOverwrite.GetType());
			foreach (var f in objectToOverwrite.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public))
				if (json.Contains("\"" + f.Name + "\"")) f.SetValue(objectToOverwrite, f.GetValue(read));
		}
	}
}
