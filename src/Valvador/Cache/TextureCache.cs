/*
 * Holds named textures under a per-cache budget in megabytes and evicts the least recently used
 * ones that nobody still holds. Each component adds itself to a static list on Awake, and the
 * static lookups and Search scan that list. Load and Download add textures. Get and Load raise an
 * item's reference count and return a CachedTexture, while Release only queues the texture so that
 * Update or Flush lowers the count later. Flush frees unreferenced items from the back of the
 * list, which keeps the most recently used first, until the total fits.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
namespace Valvador.Cache {
public class TextureCache : MonoBehaviour {
	public static readonly string DefaultCacheName = "Default";
	public static int DefaultCacheCapacity = 8;
	public static int MaxConcurrentDownload = 2;

	public string Name = DefaultCacheName;
	[SerializeField]
	private int capacityMB = DefaultCacheCapacity;
	public int CapacityMB {
		get { return capacityMB; } 
		// Any change flushes at once, so lowering the budget evicts unreferenced textures
		// immediately.
		set {
			if (value != capacityMB) {
				capacityMB = value;
				Flush ();
			}
		}
	}
	public int ConcurrentDownload = 2;

	private class Item {
		internal enum TextureTypes {
			Downloaded,
			Resource,
			AssetBundle,
		}

		TextureTypes type;
		internal int Ref;

		internal Item(string name, TextureTypes type, Texture2D tex) {
			this.type = type;
			Name = name;
			Tex = tex;
		}

		internal string Name { get; private set; }
		internal Texture2D Tex { get; private set; }
		/// <summary>
		/// An estimate from dimensions and format: 256x256 RGBA32 gives 256*256*32/8 = 262,144
		/// bytes, and a null texture counts 0.
		/// </summary>
		internal long Size {
			get {
				return Tex == null ? 0L : 
					Tex.width * Tex.height * GetBitPerPixel (Tex.format) / 8;
			}
		}
		/// <summary>
		/// AssetBundle textures get no unload call here, but the reference is dropped for every
		/// type, so a second Destroy does nothing.
		/// </summary>
		internal void Destroy() {
			if (Tex != null) {
				switch (type) {
				case TextureTypes.Downloaded:
					UnityEngine.Object.Destroy (Tex);
					break;
				case TextureTypes.Resource:
					Resources.UnloadAsset (Tex);
					break;
				}
				Tex = null;
			}
		}
	}
	List<Item> textures = new List<Item>();
	long totalSize = 0;

	List<Texture2D> released = new List<Texture2D>();

	/// <summary>
	/// Set when a flush could not reach capacity, so Update tries again.
	/// </summary>
	bool flush = false;

	private static List<TextureCache> all = new List<TextureCache>();

	public sealed class Indexer {
		public TextureCache this[string name] {
			get {
				return GetTextureCache (name);
			}
		}
	}
	public static Indexer Instances = new Indexer ();
	public static TextureCache DefaultCache {
		get { 
			return GetTextureCache (DefaultCacheName, true); 
		}
	}
	public static TextureCache GetTextureCache(string name, bool createIfNotExists = false) {
		var tc = all.Find (c => c.Name == name);
		if (tc == null) {
			if (createIfNotExists) {
				var go = new GameObject (string.Format ("TextureCache[{0}]", name));
				tc = go.AddComponent<TextureCache> ();
				tc.CapacityMB = DefaultCacheCapacity;
			}
		}
		return tc;
	}
	public static CachedTexture Search(string name) {
		foreach (var tc in all) {
			var tx = tc.Get (name);
			if (tx != null) {
				return tx;
			}
		}
		return null;
	}
	/// <summary>
	/// Formats not listed count as 32 bits. For example, 1024x1024 DXT1 is 1024*1024*4/8 = 524,288
	/// bytes.
	/// </summary>
	public static int GetBitPerPixel(TextureFormat format) {
		switch (format) {
		case TextureFormat.Alpha8:
			return 8;
		case TextureFormat.ARGB32:
			return 32;
		case TextureFormat.ARGB4444:
			return 16;
		case TextureFormat.BGRA32:
			return 32;
		case TextureFormat.DXT1:
			return 4;
		case TextureFormat.DXT5:
			return 8;
		case TextureFormat.RGB24:
			return 24;
		case TextureFormat.RGBA32:
			return 32;
		case TextureFormat.RGB565:
			return 16;
		case TextureFormat.RGBA4444:
			return 16;
		case TextureFormat.PVRTC_RGB2:
			return 2;
		case TextureFormat.PVRTC_RGB4:
			return 4;
		case TextureFormat.PVRTC_RGBA2:
			return 2;
		case TextureFormat.PVRTC_RGBA4:
			return 4;
		}
		return 32;
	}
	void Awake() {
		all.Add (this);
	}
	void OnDestroy() {
		Clear ();

		all.Remove (this);
	}
	void Update() {
		InternalRelease ();

		if (flush) {
			Flush ();
		}
	}

	void Add(Item texture){
		// Index 0 is exempt from a normal Flush, so the new texture survives the flush below even
		// with no references.
		textures.Insert (0, texture);
		totalSize += texture.Size;

		Flush ();

		Debug.LogFormat ("[TextureCache] Name={0}, Count={1}, Size={2:#,##0}", Name, textures.Count, totalSize);
	}
	/// <summary>
	/// Each queued entry lowers the count once, so a texture released twice drops by two. An item
	/// reaching zero moves ahead of the first other unreferenced item, or to the end when there is
	/// none, so Flush evicts it after the older unreferenced ones behind it.
	/// </summary>
	void InternalRelease() {
		if (released.Count > 0) {
			foreach (var texture in released) {
				var tx = textures.Find (tex => tex.Tex == texture);
				if (tx != null) {
					if ((--tx.Ref) <= 0) {
						textures.Remove (tx);
						var index = textures.FindIndex (tex => tex.Ref <= 0);
						if (index < 0) {
							textures.Add (tx);
						} else {
							textures.Insert (index, tx);
						}
					}
				}
			}
			released.Clear ();
		}
	}
	internal void Release(Texture2D texture) {
		released.Add (texture);
	}

	/// <summary>
	/// Raises the count on every call and moves the item to the front. An unknown name returns null
	/// without touching the list.
	/// </summary>
	public CachedTexture Get(string name) {
		int index = textures.FindIndex (tex => tex.Name == name);
		if (index < 0) {
			return null;
		}
		Item tx = textures [index];
		tx.Ref++;

		if (index > 0) {
			textures.RemoveAt (index);
			textures.Insert (0, tx);
		}

		return new CachedTexture (this, tx.Tex);
	}
	/// <summary>
	/// The new item starts with one reference for the caller. If the loader returns null, Resources
	/// is tried and the type is reset to Resource.
	/// </summary>
	public CachedTexture Load(string name) {
		Texture2D texture = null;
		var type = Item.TextureTypes.Resource;
		if (Valvador.Resource.ResourceLoader.HasInstance) {
			texture = Valvador.Resource.ResourceLoader.Instance.Load<Texture2D>(name, false);
			type = Item.TextureTypes.AssetBundle;
		}
		if (texture == null) {
			texture = Resources.Load<Texture2D> (name);
			type = Item.TextureTypes.Resource;
		}
		if (texture == null) {
			return null;
		}

		var item = new Item (name, type, texture);
		item.Ref = 1;
		Add (item);
		return new CachedTexture (this, texture);
	}
	/// <summary>
	/// With all set, the cap is 0 and index 0 may go too. Otherwise, with the default 8 MB the cap
	/// is 8,388,608 bytes, and unreferenced items are removed from the end until the total is
	/// within it.
	/// </summary>
	public void Flush(bool all = false) {
		flush = false;

		var cap = all ? 0 : CapacityMB * 1024 * 1024;
		InternalRelease ();

		for (var i = textures.Count - 1; i >= (all ? 0 : 1); --i) {
			if (totalSize <= cap) {
				break;
			}

			var tx = textures [i];
			if (tx.Ref <= 0) {
				totalSize -= tx.Size;
				textures.RemoveAt (i);
				tx.Destroy ();

				Debug.LogFormat ("[TextureCache] Name={0}, Count={1}, Size={2:#,##0}", Name, textures.Count, totalSize);
			}
		}
		// Referenced items or the exempt front item kept the total over the cap, and the flag
		// retries on the next Update.
		if (totalSize > cap && textures.Count > 1) {
			flush = true;
		}
	}
	public void Clear() {
		textures.ForEach (tex => tex.Destroy ());
		textures.Clear ();
		totalSize = 0;
	}
	public bool Contains(string name) {
		return textures.Find (tex => tex.Name == name) != null;
	}
	public Coroutine Download(string url, float keepTime = 1f) {
		return StartCoroutine (DownloadUrl (url, keepTime));
	}
	/// <summary>
	/// Holds a reference through Get for keepTime seconds and disposes the CachedTexture when the
	/// using block ends. A null from Get is allowed.
	/// </summary>
	IEnumerator KeepTexture(string name, float keepTime) {
		using (Get(name)) {
			yield return new WaitForSeconds (keepTime);
		}
	}
	private List<string> downloading = new List<string>();
	IEnumerator DownloadUrl(string url, float keepTime) {
		// Waits one frame only, then proceeds even if the limit is still reached.
		if (downloading.Count >= ConcurrentDownload) {
			yield return new WaitForEndOfFrame ();
		}
		// Texture search
		var tex = textures.Find( item => item.Name == url );
		if (tex != null) {
			tex.Ref++;

			if (keepTime > 0) {
				 StartCoroutine (KeepTexture (url, keepTime));
			}

			yield break;
		}
		// A downloaded item starts with zero references, so only KeepTexture protects it from
		// later flushes.
		using( var www = new WWW(url) ) {
			downloading.Add (url);
			try {
				while(!www.isDone) {
					yield return new WaitForEndOfFrame ();
				}
				var tx = www.texture;
				// A failed download is not cached, so a later Get finds nothing and the caller's
				// fallback shows.
				if (string.IsNullOrEmpty (www.error)) {
					Add (new Item (url, Item.TextureTypes.Downloaded, tx));
					if (keepTime > 0) {
						StartCoroutine (KeepTexture (url, keepTime));
					}
				}
			} finally {
				downloading.Remove (url);
			}
		}
		yield return null;
	}
}
}
