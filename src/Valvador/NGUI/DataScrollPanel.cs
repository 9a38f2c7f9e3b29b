/*
 * Virtualizes a data list inside an NGUI scroll view, giving child objects only to rows inside the
 * clip region plus the first and last items, and placing them in a computed grid. Initialize reads
 * the clip size once and swaps axes for horizontal scrolling, so the layout math is written as if
 * vertical. Clip moves and data changes both go through UpdateOffset, which works out the visible
 * rows, recycles the other children into the pool and shows the rest. Bounds restriction is queued
 * until OnEnable while the object is inactive.
 */
using UnityEngine;
using Valvador.Data;
using System.Collections.Generic;

namespace Valvador.NGUI {
	public class DataScrollPanel : DataPanel {

		public UIScrollView ScrollView;

		private UIPanel panel;

		private bool initialized = false;
		private bool vertical = true;
		private Vector2 margin;
		private Vector2 itemSize;
		private Vector2 itemSpace;
		private float viewHeight;
		private int maxVisibleRow;
		private int minVisibleRow;

		public Vector2 ItemSize = Vector2.one;
		public Vector2 ItemSpace = Vector2.one;

		private int numColumn = 1;

		private int firstVisibleRow = int.MaxValue;
		private int lastVisibleRow = int.MinValue;

		private void Awake() {
			Initialize();
		}

		private List<System.Action> onEnableActions = new List<System.Action>();


		private void Initialize () {
			if (initialized) {
				return ;
			}

			if (ScrollView == null) {
				ScrollView = GetComponent<UIScrollView>();
			}
			panel = ScrollView.GetComponent<UIPanel>();

			Vector4 srcBaseClipRegion = panel.baseClipRegion;
			Vector2 clipSoftness = panel.clipSoftness;
			vertical = ScrollView.movement != UIScrollView.Movement.Horizontal;
			Vector2 panelSize;
			if (vertical) {
				this.itemSize = ItemSize;
				this.itemSpace = ItemSpace;
				panelSize = new Vector2(srcBaseClipRegion.z, srcBaseClipRegion.w);
			} else {
				this.itemSize = new Vector2(ItemSize.y, ItemSize.x);
				this.itemSpace = new Vector2(ItemSpace.y, ItemSpace.x);
				panelSize = new Vector2(srcBaseClipRegion.w, srcBaseClipRegion.z);
				clipSoftness = new Vector2(clipSoftness.y, clipSoftness.x);
			}
			// This is the largest n with n*size + (n-1)*space within the width, never below 1;
			// e.g. width 400, item 120, space 10, no softness: (400+10)/130 = 3.15, so 3 columns.
			this.numColumn = Mathf.Max(Mathf.FloorToInt ((panelSize.x + itemSpace.x - clipSoftness.x) / (itemSize.x + itemSpace.x)), 1);
			float marginX = 0;
			this.margin = new Vector2(clipSoftness.x + marginX, clipSoftness.y);
			this.viewHeight = panelSize.y;

			panel.onClipMove += OnClipMove;


			// A scrolled view can cut a row at both edges, hence the +1; e.g. height 300, item 90,
			// space 10: ceil(290/100)+1 = 4, while minVisibleRow = floor(310/100) = 3 rows always
			// fully fit.
			maxVisibleRow = Mathf.CeilToInt((viewHeight - itemSpace.y) / (itemSize.y + itemSpace.y)) + 1;
			minVisibleRow = Mathf.FloorToInt((viewHeight + itemSpace.y) / (itemSize.y + itemSpace.y));
			// The extra 2 covers the first and last items, which UpdateOffset keeps placed even
			// when their rows are off screen.
			ItemPoolSize = numColumn * maxVisibleRow + 2;
			
			initialized = true;
		}

		private void OnEnable() {
			// Runs actions queued by ExecWhenActive while the object was inactive, then drops them
			// so each runs once.
			onEnableActions.ForEach(a => a.Invoke());
			onEnableActions.Clear();
		}

		private void OnClipMove (UIPanel panel) {
			UpdateOffset (false);
		}

		private Vector3 GetItemPosition (int index) {
			// E.g. 3 columns, index 7: row 2, column 1. With item 120x90 and space 10 that gives x
			// 130 and y 200 before margins. Rows grow downward, hence the negative y. The
			// horizontal case swaps axes back.
			int row = index / numColumn;
			int col = index % numColumn;

			float posX = (itemSize.x + itemSpace.x) * col + margin.x;
			float posY = (itemSize.y + itemSpace.y) * row + margin.y;
			return vertical ? new Vector3(posX, -posY, 0) :  new Vector3(posY, -posX, 0);
		}

		private int GetRow (float pos) {
			// Half a spacing is added before flooring, and the result is clamped to 0; e.g. pos
			// 145, no margin: (145+5)/100 gives row 1.
			return Mathf.Max(Mathf.FloorToInt((pos + itemSpace.y / 2 - margin.y) / (itemSize.y + itemSpace.y)), 0);
		}

		private void ShowItem (int index, string key, bool force) {
			GameObject child = GetChild(key);
			// A child that already exists is only refreshed when forced after a data change; on a
			// plain scroll it stays where it is.
			if (child == null) {
				child = CreateChild(key);
			} else if (!force) {
				return ;
			}
			UpdateItem(index, key, child);
		}

		public void EnsureItemVisible(int index) {
			Initialize ();
			if (GetItemPrefab() == null) {
				return;
			}

			if (panel == null) {
				return ;
			}
			List<string> keys = new List<string>(items.Keys);
			ScrollView.DisableSpring();

			// The handler is detached while the clip offset and transform move together, so it
			// cannot run on a half-applied state; one UpdateOffset follows.
			panel.onClipMove -= OnClipMove;

			if (keys.Count > 0) {
				// Scroll distance to the row holding index, by the whole row index.
				float off = (this.itemSize.y + this.itemSpace.y) * (index / this.numColumn);
				panel.clipOffset = vertical ? new Vector2(0, -off) : new Vector2(off, 0);

				panel.transform.localPosition = vertical ? new Vector2(0, off) : new Vector2(-off, 0f);
			} else {
				panel.clipOffset = Vector2.zero;
				panel.transform.localPosition = Vector3.zero;
			}

			panel.onClipMove += OnClipMove;

			UpdateOffset(false);
			
			ExecWhenActive (RestrictWithinBounds); 
		}
		
		private void ExecWhenActive(System.Action action) {
			if (gameObject.activeInHierarchy) {
				action.Invoke();
			} else {
				onEnableActions.Add(action);
			}
		}

		private void RestrictWithinBounds() {
			ScrollView.InvalidateBounds ();
			ScrollView.RestrictWithinBounds(true);
		}

		private void UpdateOffset (bool dataChanged) {
			Initialize();
			if (GetItemPrefab() == null) {
				return ;
			}

			if (panel == null) {
				return ;
			}

			Vector2 clipOffset = panel.clipOffset;
			// Turns the clip offset into the scrolled distance along the scroll axis, measured
			// downward from the list start.
			Vector2 offset = vertical ? new Vector2(clipOffset.x, -clipOffset.y) : new Vector2(-clipOffset.y, clipOffset.x);

			int firstRow;
			int lastRow;

			List<string> keys = new List<string>(items.Keys);

			int maxRow = int.MinValue;

			if (keys.Count > 0) {

				// E.g. 8 keys with 3 columns gives maxRow (8-1)/3 = 2.
				maxRow = (keys.Count - 1) / numColumn;
				firstRow = GetRow (offset.y);

				lastRow = GetRow (offset.y + viewHeight);
				firstRow = Mathf.Min (firstRow, maxRow);
				lastRow = Mathf.Min (lastRow, maxRow);

				// firstVisibleRow starts at int.MaxValue, so the first call never returns here;
				// later scrolls skip work while the rows stay inside the range already shown.
				if (!dataChanged && firstRow >= firstVisibleRow && lastRow <= lastVisibleRow) {
					return;
				}

				List<string> recycleKeys = new List<string>();
				// The first and last items stay placed outside the visible rows, so the content
				// keeps spanning the whole list.
				if (firstRow > 0) {
					recycleKeys.Add (keys[0]);
				}
				if (lastRow < maxRow) {
					recycleKeys.Add (keys[keys.Count - 1]);
				}

				int firstIndex = firstRow * numColumn;
				// This is clamped to the last key because the final row may be partly filled; e.g.
				// lastRow 2, 3 columns, 8 keys: min(8, 7) = 7.
				int lastIndex = Mathf.Min((lastRow + 1) * numColumn - 1, keys.Count - 1);
				for (int index = firstIndex; index <= lastIndex; index++) {
					recycleKeys.Add (keys[index]);
				}

				ItemPoolSize = Mathf.Max(ItemPoolSize, lastRow - firstRow + 3);
				// Children whose keys are not in recycleKeys go back to the pool before new ones
				// are shown, so they can be reused.
				EnqueueNotIn(recycleKeys);

				if (firstRow > 0) {
					ShowItem (0, keys[0], dataChanged);
				}
				if (lastRow < maxRow) {
					ShowItem (keys.Count - 1, keys[keys.Count - 1], dataChanged);
				}
				for (int index = firstIndex; index <= lastIndex; index++) {
					ShowItem(index, keys[index], dataChanged);
				}
			} else {
				// Nothing was ever shown, so there is nothing to recycle.
				if (firstVisibleRow == int.MaxValue) {
					return ;
				}
				firstRow = int.MaxValue;
				lastRow = int.MinValue;
				EnqueueAll();
			}
			// A reset is needed when the list shrank below the last shown row or now fits within
			// the rows that always fit, since the old scroll position may lie past the content.
			bool needReset = maxRow < lastVisibleRow || minVisibleRow * numColumn >= keys.Count;

			firstVisibleRow = firstRow;
			lastVisibleRow = lastRow;

		
			FlushPool();

			if (needReset && offset.y > 0) {
				ScrollView.InvalidateBounds();
				ScrollView.RestrictWithinBounds(false);
			}
		}

		public void ResetPosition() {
			EnsureItemVisible (0);
		}

		protected override GameObject InstantiateChild() {
			GameObject instance = base.InstantiateChild ();
			// Items that have a Collider get a UIDragScrollView aimed at this scroll view, so
			// dragging on an item scrolls the list.
			if (instance.GetComponent<Collider>() != null) {
				UIDragScrollView scrollView = instance.GetComponent<UIDragScrollView>();
				if (scrollView == null) {
					scrollView = instance.AddComponent<UIDragScrollView>();
				}
				scrollView.scrollView = ScrollView;
			}
			return instance;
		}

		protected override void UpdateItem (int index, string key, GameObject child) {
			child.transform.localPosition = GetItemPosition(index);
			base.UpdateItem (index, key, child);
		}

		protected override void UpdateItems() {
			// Data changes force every visible child to be refreshed and repositioned.
			UpdateOffset(true);
			OnEndDataChange();
		}
	}

}
