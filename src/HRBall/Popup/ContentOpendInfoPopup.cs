/*
 * Lists the names of newly opened game modes in a scroll list, one label per string. ShowPopup
 * runs before the list is bound, and the first show wires RenderItem into the scroll panel.
 */
using System.Collections.Generic;
using Valvador.Data;
using UnityEngine;
using Valvador.UI;
using Valvador.NGUI;

namespace HRBall.Popup
{
	public class ContentOpendInfoPopup : NGUIPopup
	{
		public PopupState Open (List<string> newOpenedGameModes)
		{
			ShowPopup ();
			RenderPopup (newOpenedGameModes);

			return state;
		}

		void RenderPopup (List<string> newOpenedGameModes)
		{
			Find<DataHolder> ("OpenList/Scroll/Data").Data = newOpenedGameModes;
		}

		protected override void OnFirstShow ()
		{
			Find<DataScrollPanel> ("OpenList/Scroll/Data").RenderItem = RenderItem;
		}

		void RenderItem (GameObject go, object value)
		{
			// A value that is not a string becomes null here, so the title shows empty.
			var contentName = value as string;
			go.Find<UILabel>("Title").text = contentName;
		}
	}
}
