/*
 * Shows a scrolling list of closed-beta items with each item's name and amount. Open shows the
 * popup and then assigns the list. OnFirstShow installs the row drawer.
 */
using UnityEngine;
using System.Collections.Generic;
using Valvador.UI;
using Valvador.NGUI;
using HRBall.DataModel;
using Valvador.Data;
using Valvador;

namespace HRBall.Popup
{
	public class CloseBetaItemDataPopup : NGUIPopup
	{
		public PopupState Open(List<Item> items)
		{
			this.ShowPopup ();

			this.Find<DataHolder>("List/Scroll/Data").Data = items;

			return state;
		}

		protected override void OnFirstShow ()
		{
			this.Find<DataScrollPanel>("List/Scroll/Data").RenderItem = this.DrawItem;
		}

		private void DrawItem(GameObject go, object value)
		{
			Item item = value as Item;

			// Row shading depends on whether the character code of the last character in the row
			// name is odd or even. For a digit this matches the digit's parity, so a name ending
			// in '3' gets table_blue_3 and one ending in '4' gets table_blue_2.
			string gradientName = go.name[go.name.Length - 1] % 2 != 0 ? "table_blue_3" : "table_blue_2";

			go.Find<UISprite> ("Name").spriteName = gradientName;
            go.Find<UISprite> ("Amount").spriteName = gradientName;

            go.Find<UILabel> ("Name/Label").text = item.resourceInfo.itemNameJp;
			go.Find<UILabel> ("Amount/Label").text = item.amount.ToString("N0");
		}
	}
}
