/*
 * Shows on a sibling UITexture the image named by TextureName. A name already in the cache is
 * shown at once. An http or https name is downloaded by a coroutine while a default image shows.
 * Any other name is loaded from file through the cache. Only one CachedTexture is held at a time:
 * SetTexture disposes the one it replaces, and OnDestroy disposes the last.
 */
using UnityEngine;
using Valvador;
using Valvador.Cache;

namespace Valvador.NGUI
{
	[RequireComponent(typeof(UITexture))]
	public class TextureLoader : MonoBehaviour
	{
		[SerializeField]
		string textureName;

		public TextureCache Cache;
		public bool MakePixelPerfect;
		public float DownloadDelay;
		public Texture2D DefaultTexture;
		public Texture2D FallbackTexture;
		public UISprite DefaultSprite;

		UITexture texture;
		CachedTexture currentTexture;
		string dowloadingUrl;

		public bool IsDownloading { get { return !string.IsNullOrEmpty(dowloadingUrl); } }

		public string TextureName
		{
			get { return textureName; }
			set
			{
				// Reloads only once Awake has fetched the UITexture; before that, Awake's own Load
				// picks up the new name.
				if (textureName != value) {
					textureName = value;
					if (texture != null) {
						Load();
					}
				}
			}
		}

		void Awake()
		{
			texture = GetComponent<UITexture>();
			Load();
		}

		void OnDestroy()
		{
			SetTexture(null);
		}

		void OnEnable()
		{
			// Restarts a download that was still pending when the object went inactive, since Load
			// starts the coroutine only while the object is active in the hierarchy.
			if (!string.IsNullOrEmpty(dowloadingUrl)) {
				Load();
			}
		}

		void SetTexture(CachedTexture tex)
		{
			if (currentTexture != null) {
				currentTexture.Dispose();
			}

			currentTexture = tex;

			texture.mainTexture = tex;
			if (MakePixelPerfect) {
				texture.MakePixelPerfect();
			}
			if (DefaultSprite != null) {
				// The sprite shows only while no texture is set, for example after SetDefault runs
				// with no DefaultTexture assigned.
				DefaultSprite.enabled = tex == null;
			}
		}

		void SetDefault()
		{
			if (DefaultTexture != null) {
				SetTexture(new CachedTexture(DefaultTexture));
			} else if (DefaultSprite != null) {
				SetTexture(null);
			}
		}

		void Load()
		{
			// clear
			StopCoroutine("DownloadTexture");
			dowloadingUrl = null;

			// clear texture
			if (string.IsNullOrEmpty(textureName)) {
				SetTexture(null);
				return;
			}

			var cache = Cache ?? TextureCache.DefaultCache;

			// find in cache
			var cached = cache.Get(textureName);

			if (cached != null) {
				// found in cache
				SetTexture(cached);
			}
			else if (textureName.StartsWith("http://") || textureName.StartsWith("https://")) {
				// network url
				SetDefault();
				dowloadingUrl = textureName;
				if (gameObject.activeInHierarchy) {
					StartCoroutine("DownloadTexture");
				}
			}
			else {
				// file
				SetTexture(cache.Load(textureName));
			}
		}

		System.Collections.IEnumerator DownloadTexture()
		{
			// wait for delay
			if (DownloadDelay > 0f) {
				yield return new WaitForSeconds(DownloadDelay);
			}

			var cache = Cache ?? TextureCache.DefaultCache;

			yield return cache.Download(dowloadingUrl, 1f);
			var tex = cache.Get(dowloadingUrl);
			if (tex != null) {
				SetTexture(tex);
			}
			else if (FallbackTexture != null) {
				SetTexture(new CachedTexture(FallbackTexture));
			}
			// Clearing the URL marks the download as finished, so a later OnEnable does not start
			// it again.
			dowloadingUrl = null;
		}
	}
}
