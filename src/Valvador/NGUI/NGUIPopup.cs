/*
 * A popup on a UIPanel that stacks above the other shown popups with the same TopMost flag by
 * raising its panel depth, and hooks child buttons whose names match PopupResults values to
 * OnResult.
 */
using System;
using System.Collections.Generic;
using Valvador.UI;
using UnityEngine;

namespace Valvador.NGUI
{
	[RequireComponent (typeof(UIPanel))]
	public class NGUIPopup : UIPopup
	{
		public const int DefaultPopupDepth = 100;
		public const int TopMostPopupDepth = 10000;

		/// <summary>
		/// Set on the first ShowLayer; only popups that have been shown count when choosing the
		/// depth to stack on.
		/// </summary>
		private bool showed = false;

		public int Depth {
			get { return GetComponent<UIPanel> ().depth; }
			protected set { GetComponent<UIPanel> ().depth = value; }
		}

		/// <summary>
		/// Adjust depth before showing
		/// </summary>
		internal override void ShowLayer ()
		{
			// find the closest depth popup
			var parent = transform.parent;
			NGUIPopup depthPopup = null;
			// Siblings are searched from last to first, taking the last active, shown one with the
			// same TopMost; if that is this popup, its depths are left as they are.
			for (var i = parent.childCount - 1; i >= 0; i--) {
				var popup = parent.GetChild (i).GetComponent<NGUIPopup> ();
				if (popup != null && popup.gameObject.activeSelf && popup.showed && popup.TopMost == TopMost) {
					depthPopup = popup;
					break;
				}
			}

			showed = true;

			// set the depth on top of it
			if (depthPopup != this) {
				var min = TopMost ? TopMostPopupDepth : DefaultPopupDepth;
				// Example: above a popup at depth 200 this becomes 300; with none, it starts at
				// 100, or 10000 when TopMost.
				var depth = depthPopup != null ? depthPopup.Depth + DefaultPopupDepth : min;
				Depth = depth;

				// increment depth of other panels
				var panels = new List<UIPanel> (GetComponentsInChildren<UIPanel> (true));
				panels.Remove (GetComponent<UIPanel> ());
				if (panels.Count > 0) {
					panels.Sort ((x, y) => x.depth.CompareTo (y.depth));
					// Child panels are renumbered densely above the popup's depth, keeping their
					// order and keeping equal depths equal: 5, 5, 8 under depth 300 become 301,
					// 301, 302.
					var prev = panels [0].depth - 1;
					var cur = depth;
					foreach (var panel in panels) {
						if (panel.depth != prev) {
							prev = panel.depth;
							cur++;
						}
						panel.depth = cur;
					}
				}
			}

			base.ShowLayer ();
		}

		protected override void OnAwakeLayer ()
		{
			foreach (var button in transform.GetComponentsInChildren<UIButton> (true)) {
				var name = button.name;
				try {
					// Names are matched case-insensitively; a name that isn't a PopupResults value
					// throws and is skipped by the catch.
					var resultCode = (PopupResults)Enum.Parse (typeof(PopupResults), name, true);
					if (!resultCode.IsNone ()) {
						button.onClick.Add (new EventDelegate (() => OnResult (resultCode)));
					}
				} catch {
					// ignored
				}
			}
		}
	}
}
