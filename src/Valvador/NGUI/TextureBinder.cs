/*
 * Passes bound texture names to a TextureLoader on the same object and the bound enabled state to
 * the required UITexture.
 */
using Valvador.Data;
using UnityEngine;

namespace Valvador.NGUI
{
	[RequireComponent (typeof(UITexture))]
	public class TextureBinder : DataBindingTarget
	{
		[SerializeField] private FormattedStringDataBinding textureName;
		[SerializeField] private BoolDataBinding enable;

		private UITexture texture;
		private TextureLoader loader;

		protected override void BindAll ()
		{
			texture = GetComponent<UITexture> ();
			loader = GetComponent<TextureLoader> ();
			Bind<string> (textureName, OnTextureNameChange);
			Bind<bool> (enable, OnEnableChange);
		}

		private void OnTextureNameChange (string textureName)
		{
			// When the object has no TextureLoader, one is added on the first name change and
			// reused afterwards.
			if (loader == null) {
				loader = gameObject.AddComponent<TextureLoader> ();
			}
			loader.TextureName = textureName;
		}

		private void OnEnableChange (bool enable)
		{
			texture.enabled = enable;
		}
	}
}
