// Stands in for NGUI's layout and scrolling: UIGrid and UITable place their children (Reposition, or
// repositionNow for the next frame), UIScrollView/UIDragScrollView/SpringPanel/UICenterOnChild/
// UIWrapContent hold their values (nothing is dragged here).
using System.Collections.Generic;
using UnityEngine;

/// <summary>Places its active children in cells of cellWidth x cellHeight, row by row, in sibling order.</summary>
public partial class UIGrid : UIWidgetContainer
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	/// <summary>Cells per row (per column when vertical); 0 puts all in one line.</summary>
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
	public bool repositionNow;

	void Start() { Reposition(); }

	void Update()
	{
		if (!repositionNow) return;
		repositionNow = false;
		Reposition();
	}

	public void Reposition()
	{
		List<Transform> children = NGUITools.LaidOutChildren(transform);
		int x = 0, y = 0, maxX = 0, maxY = 0;
		foreach (Transform child in children)
		{
			float z = child.localPosition.z;
			child.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * x, -cellHeight * y, z)
				: new Vector3(cellWidth * y, -cellHeight * x, z);
			maxX = Mathf.Max(maxX, x);
			maxY = Mathf.Max(maxY, y);
			if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
		}
		if (pivot == UIWidget.Pivot.TopLeft) return;

		// Shift the cells so that the pivot point of their spread sits on the grid's origin.
		int p = (int)pivot;
		float spanX = (arrangement == Arrangement.Horizontal ? maxX : maxY) * cellWidth;
		float spanY = (arrangement == Arrangement.Horizontal ? maxY : maxX) * cellHeight;
		Vector3 shift = new Vector3(-spanX * (p % 3) / 2f, spanY * (p / 3) / 2f, 0f);
		foreach (Transform child in children) child.localPosition += shift;
	}
}

/// <summary>Places its active children one under another (or in columns), each by the size of its widget plus padding.</summary>
public partial class UITable : UIWidgetContainer
{
	/// <summary>Children per row; 0 stacks them in one column.</summary>
	public int columns;
	public Vector2 padding;
	public bool repositionNow;

	void Start() { Reposition(); }

	void Update()
	{
		if (!repositionNow) return;
		repositionNow = false;
		Reposition();
	}

	public void Reposition()
	{
		List<Transform> children = NGUITools.LaidOutChildren(transform);
		int cols = columns > 0 ? columns : 1;
		int rows = (children.Count + cols - 1) / cols;
		float[] colWidth = new float[cols];
		float[] rowHeight = new float[rows];
		for (int i = 0; i < children.Count; i++)
		{
			Vector2 size = SizeOf(children[i]);
			colWidth[i % cols] = Mathf.Max(colWidth[i % cols], size.x);
			rowHeight[i / cols] = Mathf.Max(rowHeight[i / cols], size.y);
		}
		float y = 0f;
		for (int row = 0; row < rows; row++)
		{
			float x = 0f;
			for (int col = 0; col < cols && row * cols + col < children.Count; col++)
			{
				Transform child = children[row * cols + col];
				child.localPosition = new Vector3(x + padding.x, y - padding.y, child.localPosition.z);
				x += colWidth[col] + padding.x * 2f;
			}
			y -= rowHeight[row] + padding.y * 2f;
		}
	}

	static Vector2 SizeOf(Transform child)
	{
		UIWidget w = child.GetComponent<UIWidget>();
		if (w == null) w = child.GetComponentInChildren<UIWidget>();
		return w != null ? w.localSize : Vector2.zero;
	}
}

public partial class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical, Unrestricted, Custom }
	public delegate void OnDragNotification();

	public Movement movement = Movement.Horizontal;
	public UIWidget.Pivot contentPivot = UIWidget.Pivot.TopLeft;
	public OnDragNotification onDragStarted;
	public OnDragNotification onDragFinished;
	public OnDragNotification onStoppedMoving;
	/// <summary>Nothing is dragged, so the scroll never moves on by itself.</summary>
	public Vector3 currentMomentum = Vector3.zero;

	public UIPanel panel { get { return GetComponent<UIPanel>(); } }

	/// <summary>The spread of the child widgets, relative to the scroll view.</summary>
	public Bounds bounds
	{
		get
		{
			UIWidget[] widgets = GetComponentsInChildren<UIWidget>();
			if (widgets.Length == 0) return new Bounds(Vector3.zero, Vector3.zero);
			Bounds b = new Bounds(widgets[0].worldCenter - transform.position, Vector3.zero);
			foreach (UIWidget w in widgets)
			{
				foreach (Vector3 c in w.worldCorners) b.Encapsulate(c - transform.position);
			}
			return b;
		}
	}

	public void ResetPosition() { }
	public void InvalidateBounds() { }
	public bool RestrictWithinBounds(bool instant) { return false; }
	public void DisableSpring() { }
	public void SetDragAmount(float x, float y, bool updateScrollbars) { }
}

public partial class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;
}

public partial class SpringPanel : MonoBehaviour
{
}

/// <summary>Centres its scroll view on one child; here it picks the child nearest the panel's centre.</summary>
public partial class UICenterOnChild : MonoBehaviour
{
	public GameObject centeredObject;

	public void Recenter()
	{
		UIPanel panel = GetComponentInParent<UIPanel>();
		Vector3 center = panel != null
			? panel.transform.position + new Vector3(panel.baseClipRegion.x + panel.clipOffset.x, panel.baseClipRegion.y + panel.clipOffset.y, 0f)
			: transform.position;
		float best = float.MaxValue;
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			if (!child.gameObject.activeInHierarchy) continue;
			float d = Vector3.Distance(child.position, center);
			if (d < best) { best = d; centeredObject = child.gameObject; }
		}
	}
}

public partial class UIWrapContent : MonoBehaviour
{
	public int itemSize = 100;

	public void WrapContent() { }
}
