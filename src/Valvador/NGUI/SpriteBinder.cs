/*
 * Sets the required sibling UISprite's name and enabled state from data bindings; with IgnoreCase,
 * the bound name is first matched case-insensitively against the sprite names of the atlas.
 */
using System;
using System.Collections.Generic;
using Valvador.Data;
using UnityEngine;

namespace Valvador.NGUI
{
	[RequireComponent (typeof(UISprite))]
	public class SpriteBinder : DataBindingTarget
	{
		[SerializeField] private FormattedStringDataBinding spriteName;
		[SerializeField] private BoolDataBinding enable;

		public bool IgnoreCase;

		/// <summary>
		/// Sprite name lists keyed by atlas name, shared by every SpriteBinder and filled on the
		/// first lookup for each atlas.
		/// </summary>
		private static Dictionary<string, BetterList<string>> spriteLists = new Dictionary<string, BetterList<string>> ();

		private UISprite sprite;

		protected override void BindAll ()
		{
			sprite = GetComponent<UISprite> ();
			Bind<string> (spriteName, OnSpriteNameChange);
			Bind<bool> (enable, OnEnableChange);
		}

		private void OnSpriteNameChange (string spriteName)
		{
			if (IgnoreCase && sprite.atlas != null) {
				BetterList<string> spriteList;
				if (!spriteLists.TryGetValue (sprite.atlas.name, out spriteList)) {
					spriteList = sprite.atlas.GetListOfSprites ();
					spriteLists [sprite.atlas.name] = spriteList;
				}
				// The first name that matches wins, so "Icon_A" becomes "icon_a" if the atlas has
				// that sprite; with no match the bound name is used as given.
				foreach (var name in spriteList) {
					if (name.Equals (spriteName, StringComparison.OrdinalIgnoreCase)) {
						spriteName = name;
						break;
					}
				}
			}
			sprite.spriteName = spriteName;
		}

		private void OnEnableChange (bool enable)
		{
			sprite.enabled = enable;
		}
	}
}
