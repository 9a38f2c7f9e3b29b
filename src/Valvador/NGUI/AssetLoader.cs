/*
 * Loads an asset of type T from an asset bundle through ResourceLoader and hands it to a subclass,
 * which writes it onto a required sibling NGUI component: the atlas or font replacement, or a
 * UITexture's main texture. Loading runs on Awake, also in the editor, and again from the Reload
 * context menu.
 */
using System;
using Valvador.Resource;
using UnityEngine;

namespace Valvador.NGUI
{
	// load data from the assets and set some field. ex: replace field of UIAtlas
	[ExecuteInEditMode]
	public abstract class AssetLoader<T> : MonoBehaviour where T : UnityEngine.Object
	{
		public string AssetBundleName;
		public string AssetName;

		private void Awake ()
		{
			Reload ();
		}

		[ContextMenu ("Reload")]
		public void Reload ()
		{
			// The bundle and asset names are read at call time, so inspector edits apply on the
			// next Reload.
			SetAsset (ResourceLoader.Instance.LoadFrom<T> (AssetBundleName, AssetName));
		}

		protected abstract void SetAsset (T asset);
	}

	[RequireComponent (typeof(UIAtlas))]
	public class AtlasAssetLoader : AssetLoader<UIAtlas>
	{
		protected override void SetAsset (UIAtlas asset)
		{
			GetComponent<UIAtlas> ().replacement = asset;
		}
	}

	[RequireComponent (typeof(UIFont))]
	public class FontAssetLoader : AssetLoader<UIFont>
	{
		protected override void SetAsset (UIFont asset)
		{
			GetComponent<UIFont> ().replacement = asset;
		}
	}

	[RequireComponent (typeof(UITexture))]
	public class TextureAssetLoader : AssetLoader<Texture2D>
	{
		protected override void SetAsset (Texture2D asset)
		{
			GetComponent<UITexture> ().mainTexture = asset;
		}
	}
}
