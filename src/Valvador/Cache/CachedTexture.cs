/*
 * Wraps a texture so that disposing the wrapper hands the texture back to the cache it came from;
 * a texture not taken from a cache is only wrapped.
 */
using System;
using UnityEngine;

namespace Valvador.Cache
{
	/// <summary>
	/// This class is used for TextureCache.
	/// How to use : using ({class} cache = (Texture2D) TextureCache.Instance.Load ("file_name"))
	/// 			 { GUI.mainTexture(cache.texture); }
	/// </summary>
	public class CachedTexture : IDisposable
	{
		TextureCache cache;
		Texture2D texture;
		bool cached, disposed;
		
		internal CachedTexture(TextureCache cache, Texture2D texture)
		{
			this.cached = true;
			this.cache = cache;
			this.texture = texture;
		}
		
		internal CachedTexture(Texture2D texture)
		{
			this.cached = false;
			this.cache = null;
			this.texture = texture;
		}

		~CachedTexture ()
		{
			Dispose (false);
		}
		
		public void Dispose()
		{
			Dispose (true);
			GC.SuppressFinalize (this);
		}
		
		void Dispose(bool disposing)
		{
			// The disposed flag ensures that repeat Dispose calls, or the finalizer after Dispose,
			// release the texture only once.
			if (disposed)
				return;
			// Runs for both Dispose and the finalizer, so a cached wrapper that is never disposed
			// still releases its texture when collected.
			if (cached)
				cache.Release(texture);
			disposed = true;
		}

		public static implicit operator Texture (CachedTexture tex)
		{
			// A null wrapper converts to a null Texture.
			return tex != null ? tex.texture : null;
		}

	}

}
