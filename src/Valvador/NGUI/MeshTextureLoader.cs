/*
 * Puts the texture named by TextureName onto a material, as its main texture or under
 * shaderTextureName. Names already in the TextureCache, the assigned one or the default, are used
 * at once; http and https names show DefaultTexture while a coroutine downloads them into the
 * cache; other names are loaded through the cache. Each held CachedTexture is disposed when
 * replaced or when the object is destroyed.
 */
using System;
using System.Collections;
using Valvador.Cache;
using Valvador.Resource;
using UnityEngine;

namespace Valvador.NGUI
{
	// name of a specific texture is set. Similar to UITexture
	public class MeshTextureLoader : MonoBehaviour
	{
		[SerializeField] private string textureName;
		public TextureCache Cache;
		public float DownloadDelay 	= 0;
		public Texture2D DefaultTexture;
		public string shaderTextureName;
		public Material material;

		private CachedTexture currentTexture;
		private string dowloadingUrl = null;

		/// <summary>
		/// True while a URL is still pending, including a download cut off by deactivation.
		/// </summary>
		public bool IsDownloading {
			get {
				return !string.IsNullOrEmpty (dowloadingUrl);
			}
		}

		public string TextureName {
			get { return textureName; }
			set {
				if (textureName != value) {
					textureName = value;
					if (material != null) {
						Load ();
					}
				}
			}
		}

		private void Awake ()
		{
			Load ();
		}

		private void OnDestroy ()
		{
			SetTexture (null);
		}

		/// <summary>
		/// Unity stops coroutines when a GameObject is deactivated, so a pending URL stays set and
		/// is restarted here through Load.
		/// </summary>
		private void OnEnable ()
		{
			if (!string.IsNullOrEmpty (dowloadingUrl)) {
				Load ();
			}
		}

		private void SetTexture (CachedTexture tex)
		{
			if (currentTexture != null) {
				currentTexture.Dispose ();
			}
			currentTexture = tex;
			if (material == null) {
				return;
			}
			if (string.IsNullOrEmpty (shaderTextureName)) {
				material.mainTexture = (Texture)tex;
			} else {
				material.SetTexture (shaderTextureName, (Texture)tex);
			}
		}

		private void SetDefault ()
		{
			if (DefaultTexture != null) {
				SetTexture (new CachedTexture (DefaultTexture));
			}
		}

		private void Load ()
		{
			// Stops the running download by name, which works because it was started by name, and
			// clears the URL before choosing a new source.
			StopCoroutine ("DownloadTexture");
			dowloadingUrl = null;
			if (string.IsNullOrEmpty (textureName)) {
                SetTexture(null);
                return;
			}

			var localCache = Cache ?? TextureCache.DefaultCache;
			var tex = localCache.Get (textureName);
			if (tex != null) {
				SetTexture (tex);
			} else if (textureName.StartsWith ("http://") || textureName.StartsWith ("https://")) {
				SetDefault ();
				dowloadingUrl = textureName;
				if (gameObject.activeInHierarchy) {
					StartCoroutine ("DownloadTexture");
				}
			} else {
				SetTexture (localCache.Load (textureName));
			}
		}

		private IEnumerator DownloadTexture ()
		{
			if (DownloadDelay > 0) {
				yield return new WaitForSeconds (DownloadDelay);
			}
			var cache = Cache ?? TextureCache.DefaultCache;
			yield return cache.Download (dowloadingUrl, 1f);
			// The downloaded texture is read back from the cache; if it isn't there,
			// DefaultTexture is shown instead.
			CachedTexture tex = cache.Get (dowloadingUrl);
			if (tex != null) {
				SetTexture (tex);
			} else {
				SetDefault ();
			}
			dowloadingUrl = null;
		}
	}
}
