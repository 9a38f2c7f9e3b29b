/*
 * Lays out data items in wrapping rows inside an NGUI scroll view and keeps child objects only for
 * rows that intersect the clipped view. UpdateItems measures every item, through CalcItemSize or a
 * 100x100 default, and stores each item's bounds and each row's first index. UpdateOffset then
 * picks the visible rows from those bounds, passes the rest to the base pool and positions the
 * shown children. Layout is computed in a vertical frame whose y grows downward: for horizontal
 * scrolling, sizes, spacing, view size and margin have x and y swapped, and GetItemPosition swaps
 * them back. Clip movement calls UpdateOffset, and EnsureItemVisible jumps the panel to an item's
 * row.
 */
using System;
using System.Collections.Generic;
using Valvador.Data;
using UnityEngine;

namespace Valvador.NGUI
{
	public class DataWrapScrollPanel : DataPanel
	{
		public delegate Vector2 CalcItemSizeDelegate (object value);

		public UIScrollView ScrollView;
		public Vector2 ItemSpace = Vector2.one;
		public CalcItemSizeDelegate CalcItemSize;

		/// <summary>
		/// True for every movement except Horizontal, so vertical is also the mode for unrestricted
		/// or custom movement.
		/// </summary>
		private bool vertical = true;
		private UIPanel panel;

		private List<Bounds> itemBounds = new List<Bounds>();
		private List<int> rowIndex = new List<int>();
		private bool initialized;

		private Vector2 margin;
		private Vector2 viewSize, itemSize, itemSpace;

		private int maxVisibleRow;
		private int minVisibleRow;

		/// <summary>
		/// firstVisibleItem and lastVisibleItem hold the last shown index range; int.MaxValue and
		/// int.MinValue mean no children are shown, and UpdateOffset skips work when a new range
		/// falls inside this one.
		/// </summary>
		private int firstVisibleItem = int.MaxValue;
		private int lastVisibleItem = int.MinValue;

		/// <summary>
		/// Index of the tallest item in the last row, with ties going to the earliest one, because
		/// a new row resets it to its first item.
		/// </summary>
		private int lastMaxHeightItem;

		/// <summary>
		/// Actions queued while the object is inactive; OnEnable runs each one once.
		/// </summary>
		private List<Action> onEnableActions = new List<Action>();

		private void Awake ()
		{
			Initialize ();
		}

		/// <summary>
		/// Idempotent, and also called from the public entry points, which may run before Awake.
		/// Example: horizontal movement with a clip region 400 wide and 100 high gives viewSize
		/// (100, 400).
		/// </summary>
		private void Initialize ()
		{
			if (initialized) {
				return;
			}

			if (ScrollView == null) {
				ScrollView = GetComponent<UIScrollView> ();
			}
			panel = ScrollView.GetComponent<UIPanel> ();
			var region = panel.baseClipRegion;
			margin = panel.clipSoftness;

			vertical = ScrollView.movement != UIScrollView.Movement.Horizontal;
			if (vertical) {
				itemSpace = ItemSpace;
				viewSize = new Vector2 (region.z, region.w);
			} else {
				itemSpace = new Vector2 (ItemSpace.y, ItemSpace.x);
				viewSize = new Vector2 (region.w, region.z);
				margin = new Vector2 (margin.y, margin.x);
			}

			panel.onClipMove = OnClipMove;
			ItemPoolSize = 100;
			initialized = true;
		}

		private void OnEnable ()
		{
			// Runs the queued actions in order, then empties the list so none of them runs again.
			onEnableActions.ForEach (a => a ());
			onEnableActions.Clear ();
		}

		private void OnClipMove (UIPanel panel)
		{
			UpdateOffset (false);
		}

		/// <summary>
		/// Returns the top-left corner of the item's layout bounds, negating y because layout y
		/// grows downward. Example: center (60, 80), size (100, 100) gives top-left (10, 30), so
		/// vertical yields (10, -30, 0) and horizontal yields (30, -10, 0).
		/// </summary>
		private Vector3 GetItemPosition (int index)
		{
			var bounds = itemBounds [index];
			var topLeft = new Vector2 (bounds.center.x - bounds.extents.x, bounds.center.y - bounds.extents.y);
			return vertical ? new Vector3 (topLeft.x, -topLeft.y, 0) : new Vector3 (topLeft.y, -topLeft.x, 0);
		}

		/// <summary>
		/// A missing child is always created and filled; an existing one is refreshed only when
		/// force is set, which UpdateOffset passes as true after a data change.
		/// </summary>
		private void ShowItem (int index, string key, bool force)
		{
			var go = GetChild (key);
			if (go == null) {
				go = CreateChild (key);
			} else if (!force) {
				return;
			}
			UpdateItem (index, key, go);
		}

		private void ExecWhenActive (Action action)
		{
			if (gameObject.activeInHierarchy) {
				action ();
			} else {
				onEnableActions.Add (action);
			}
		}

		private void RestrictWithinBounds ()
		{
			ScrollView.InvalidateBounds ();
			ScrollView.RestrictWithinBounds (true);
		}

		/// <summary>
		/// Scrolls so the top of the item's row, less the margin, sits at the top of the view;
		/// index must be within the laid-out items.
		/// </summary>
		public void EnsureItemVisible (int index)
		{
			Initialize ();
			if (GetItemPrefab () == null) {
				return;
			}
			if (panel == null) {
				return;
			}

			var keys = new List<string> (items.Keys);

			ScrollView.DisableSpring ();
			// onClipMove is detached while the offset is set, so the move doesn't call
			// UpdateOffset; it is called once explicitly below.
			panel.onClipMove = null;

			if (keys.Count > 0) {
				var bounds = itemBounds [index];
				// Example: an item whose layout top is 210 with margin.y 10 gives offset 200, so a
				// vertical panel gets clipOffset (0, -200) and localPosition (0, 200).
				float offset = bounds.center.y - bounds.extents.y - margin.y;
				panel.clipOffset = vertical ? new Vector2 (0, -offset) : new Vector2 (offset, 0);
				panel.transform.localPosition = vertical ? new Vector2 (0, offset) : new Vector2 (-offset, 0);
			} else {
				panel.clipOffset = Vector2.zero;
				panel.transform.localPosition = Vector3.zero;
			}
			panel.onClipMove = OnClipMove;

			UpdateOffset (false);

			ExecWhenActive (RestrictWithinBounds);
		}

		private void UpdateOffset (bool dataChanged)
		{
			Initialize ();
			if (GetItemPrefab () == null) {
				return;
			}
			if (panel == null) {
				return;
			}

			var clipOffset = panel.clipOffset;
			// Converts the clip offset into the layout frame, where y grows downward.
			var offset = vertical ? new Vector2 (clipOffset.x, -clipOffset.y) : new Vector2 (-clipOffset.y, clipOffset.x);

			var keys = new List<string> (items.Keys);
			var itemCount = keys.Count;

			int first, last;
			if (itemCount > 0) {
				// Example: offset (0, 200) and viewSize (300, 400) give a region centered at (150,
				// 400) covering layout y 200 to 600.
				var viewRegion = new Bounds (new Vector2 (offset.x + viewSize.x / 2, offset.y + viewSize.y / 2), viewSize);

				var rowCount = rowIndex.Count;
				first = int.MaxValue;
				last = int.MinValue;
				// Rows are scanned top to bottom; the range runs from the first row with any
				// intersecting item to the end of that contiguous run, and the scan stops at the
				// first hidden row after a visible one.
				for (var row = 0; row < rowCount; row++) {
					var startIndex = rowIndex [row];
					int count;
					if (row < rowIndex.Count - 1) {
						count = rowIndex [row + 1] - startIndex;
					} else {
						// The last row has no next start index, so its count comes from the total
						// item count.
						count = itemCount - startIndex;
					}
					var hasVisible = false;
					for (var col = 0; col < count; col++) {
						if (itemBounds [startIndex + col].Intersects (viewRegion)) {
							hasVisible = true;
							break;
						}
					}

					if (hasVisible) {
						if (first == int.MaxValue) {
							first = startIndex;
						}
						last = startIndex + count - 1;
					} else {
						if (first != int.MaxValue) {
							break;
						}
					}
				}

				// With unchanged data and a range inside the current one, every needed child
				// already exists.
				if (!dataChanged && first >= firstVisibleItem && last <= lastVisibleItem) {
					return;
				}

				// Keys that keep a child: the first item when it is scrolled out, the tallest item
				// of the last row when the range ends before it, and the visible range. Children
				// of the first and last rows stay, so the scroll view's bounds, which NGUI takes
				// from its children, span the whole list.
				var createList = new List<string> ();

				if (first > 0) {
					createList.Add (keys [0]);
				}
				if (last < lastMaxHeightItem) {
					// get the item with max height above
					createList.Add (keys [lastMaxHeightItem]);
				}
				for (var i = first; i <= last; i++) {
					createList.Add (keys [i]);
				}

				// The kept keys are passed before any ShowItem call, and FlushPool runs only after
				// the range is stored.
				EnqueueNotIn (createList);

				if (first > 0) {
					ShowItem (0, keys [0], dataChanged);
				}

				if (last < lastMaxHeightItem) {
					ShowItem (lastMaxHeightItem, keys [lastMaxHeightItem], dataChanged);
				}

				for (var i = first; i <= last; i++) {
					ShowItem (i, keys [i], dataChanged);
				}
			} else {
				// Already showing nothing, so there is nothing to pool.
				if (firstVisibleItem == int.MaxValue) {
					return;
				}
				first = int.MaxValue;
				last = int.MinValue;
				EnqueueAll ();
			}

			// Restricts only when the range's end moved up, such as after the list shrank, and
			// only when the view is scrolled past the top.
			var restrict = last < lastVisibleItem;
			firstVisibleItem = first;
			lastVisibleItem = last;

			FlushPool ();

			if (restrict) {
				if (offset.y > 0) {
					ScrollView.InvalidateBounds ();
					ScrollView.RestrictWithinBounds (false);
				}
			}
		}

		public void ResetPosition ()
		{
			EnsureItemVisible (0);
		}

		/// <summary>
		/// Children with a collider get a UIDragScrollView aimed at ScrollView, so dragging an item
		/// scrolls the list.
		/// </summary>
		protected override GameObject InstantiateChild ()
		{
			var go = base.InstantiateChild ();
			if (go.GetComponent<Collider> () != null) {
				var scrollBar = go.GetComponent<UIDragScrollView> ();
				if (scrollBar == null) {
					scrollBar = go.AddComponent<UIDragScrollView> ();
				}
				scrollBar.scrollView = ScrollView;
			}
			return go;
		}

		protected override void UpdateItem (int index, string key, GameObject child)
		{
			// The position is set before the base update so the child is already placed when it is
			// refreshed.
			child.transform.localPosition = GetItemPosition (index);
			base.UpdateItem (index, key, child);
		}

		/// <summary>
		/// Places items left to right and wraps when the next one would pass viewSize.x + margin.x
		/// and the row isn't empty, so an oversized item still gets a row of its own. Example:
		/// viewSize.x 300, margin.x 10, spacing 1 and 100-wide items fit at x 10 and 111, but the
		/// third ends at 312 &gt; 310 and wraps.
		/// </summary>
		protected override void UpdateItems ()
		{
			Initialize ();
			var keys = new List<string> (items.Keys);
			var itemCount = keys.Count;

			var col = 0;
			var x = margin.x;
			var y = margin.y;
			var maxHeight = 0f;
			var maxHeightItem = 0;

			itemBounds.Clear ();
			rowIndex.Clear ();

			for (var i = 0; i < itemCount; i++) {
				Vector2 s;
				if (CalcItemSize != null) {
					s = CalcItemSize (items [keys [i]]);
				} else {
					s = new Vector2 (100, 100);
				}
				s = vertical ? s : new Vector2 (s.y, s.x);

				if (x + s.x > viewSize.x + margin.x && col > 0) {
					// new row
					x = margin.x;
					// The next row starts below the tallest item of this row plus the vertical
					// spacing.
					y += maxHeight + itemSpace.y;
					col = 0;
					maxHeight = 0;
					maxHeightItem = i;
				}

				if (s.y > maxHeight) {
					maxHeightItem = i;
					maxHeight = s.y;
				}

				itemBounds.Add (new Bounds (new Vector2 (x + s.x / 2, y + s.y / 2), s));
				x += s.x + itemSpace.x;

				if (col == 0) {
					rowIndex.Add (i);
				}
				col++;
			}

			lastMaxHeightItem = maxHeightItem;
			// dataChanged=true makes UpdateOffset refresh every visible child even if the range is
			// unchanged.
			UpdateOffset (true);

			OnEndDataChange ();
		}
	}
}
