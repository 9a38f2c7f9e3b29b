// Stands in for NGUI's drawing widgets (UIRect, UIWidget, UILabel, UISprite, UITexture), their atlas and
// font assets, and UIPanel/UIRoot. Nothing is drawn: each widget holds the values the code gives it.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>Base of widgets and panels: alpha and anchors.</summary>
public abstract partial class UIRect : MonoBehaviour
{
	/// <summary>One side's anchor: its pixel offset.</summary>
	public partial class AnchorPoint
	{
		public int absolute;
	}

	public AnchorPoint leftAnchor = new AnchorPoint();
	public AnchorPoint topAnchor = new AnchorPoint();

	public abstract float alpha { get; set; }

	public void UpdateAnchors() { }
}

/// <summary>A sized, coloured rectangle placed by its transform and pivot.</summary>
public partial class UIWidget : UIRect
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	public Color color = Color.white;
	public Pivot pivot = Pivot.Center;
	public int depth;
	public int width = 100;
	public int height = 100;

	public override float alpha
	{
		get { return color.a; }
		set { Color c = color; c.a = value; color = c; }
	}

	public Vector2 localSize { get { return new Vector2(width, height); } }

	/// <summary>The draw call the widget is batched into; none, as nothing is drawn.</summary>
	public UIDrawCall drawCall { get { return null; } }

	/// <summary>Offset of the centre from the transform, by the pivot (Top puts the centre below).</summary>
	Vector3 CenterOffset()
	{
		int p = (int)pivot;
		float x = (1 - p % 3) * width / 2f;
		float y = (p / 3 - 1) * height / 2f;
		return new Vector3(x, y, 0f);
	}

	public Vector3 worldCenter { get { return transform.position + CenterOffset(); } }

	/// <summary>Bottom-left, top-left, top-right, bottom-right, as NGUI orders them (unrotated, unscaled).</summary>
	public Vector3[] worldCorners
	{
		get
		{
			Vector3 c = worldCenter;
			float hw = width / 2f, hh = height / 2f;
			return new Vector3[]
			{
				new Vector3(c.x - hw, c.y - hh, c.z),
				new Vector3(c.x - hw, c.y + hh, c.z),
				new Vector3(c.x + hw, c.y + hh, c.z),
				new Vector3(c.x + hw, c.y - hh, c.z),
			};
		}
	}

	public virtual void MakePixelPerfect() { }
}

public partial class UILabel : UIWidget
{
	public enum Effect { None, Shadow, Outline, Outline8 }
	public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }

	public string text = "";
	public Effect effectStyle;
	public Color effectColor = Color.black;
	public bool applyGradient;
	public Color gradientTop = Color.white;
	public Color gradientBottom = new Color(0.7f, 0.7f, 0.7f);
	public Overflow overflowMethod;
	public UIFont bitmapFont;
	public int fontSize = 16;

	public void SetText(string value) { text = value; }
	public void SetText(string format, params object[] args) { text = string.Format(format, args); }

	public void ResizeCollider() { }

	/// <summary>Nothing is laid out, so the label's first [url=...] link stands for the one under the point.</summary>
	public string GetUrlAtPosition(Vector3 worldPos)
	{
		Match m = Regex.Match(text ?? "", @"\[url=([^\]]*)\]");
		return m.Success ? m.Groups[1].Value : null;
	}
}

public partial class UIBasicSprite : UIWidget
{
	public float fillAmount = 1f;
}

public partial class UISprite : UIBasicSprite
{
	public string spriteName = "";
	public UIAtlas atlas;
}

public partial class UITexture : UIBasicSprite
{
	public Texture mainTexture;
	public Shader shader;
	public Vector4 border;

	/// <summary>Takes the texture's own size.</summary>
	public override void MakePixelPerfect()
	{
		if (mainTexture != null)
		{
			width = mainTexture.width;
			height = mainTexture.height;
		}
	}
}

/// <summary>The sprite sheet a UISprite names its sprite in.</summary>
public partial class UIAtlas : MonoBehaviour
{
	public UIAtlas replacement;
	public List<string> spriteNames = new List<string>();

	public BetterList<string> GetListOfSprites()
	{
		BetterList<string> list = new BetterList<string>();
		foreach (string s in (replacement != null ? replacement.spriteNames : spriteNames)) list.Add(s);
		return list;
	}
}

public partial class UIFont : MonoBehaviour
{
	public UIFont replacement;
}

/// <summary>Groups widgets; clips them to its region, scrolled by clipOffset.</summary>
public partial class UIPanel : UIRect
{
	public delegate void OnClippingMoved(UIPanel panel);

	public int depth;
	public Vector4 baseClipRegion;
	public Vector2 clipSoftness;
	/// <summary>Called whenever clipOffset changes.</summary>
	public OnClippingMoved onClipMove;

	float mAlpha = 1f;
	Vector2 mClipOffset;

	public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }

	public Vector2 clipOffset
	{
		get { return mClipOffset; }
		set
		{
			if (mClipOffset.x == value.x && mClipOffset.y == value.y) return;
			mClipOffset = value;
			if (onClipMove != null) onClipMove(this);
		}
	}

	/// <summary>The clip region's size, or the screen's where the panel does not clip.</summary>
	public Vector2 GetViewSize()
	{
		if (baseClipRegion.z > 0f && baseClipRegion.w > 0f) return new Vector2(baseClipRegion.z, baseClipRegion.w);
		return NGUITools.screenSize;
	}

	/// <summary>How far content spanning min..max must move to sit inside the clipped view.</summary>
	public Vector3 CalculateConstrainOffset(Vector2 min, Vector2 max)
	{
		Vector2 size = GetViewSize() - clipSoftness * 2f;
		Vector2 center = new Vector2(baseClipRegion.x + mClipOffset.x, baseClipRegion.y + mClipOffset.y);
		return new Vector3(
			Constrain(min.x, max.x, center.x - size.x / 2f, center.x + size.x / 2f),
			Constrain(min.y, max.y, center.y - size.y / 2f, center.y + size.y / 2f), 0f);
	}

	static float Constrain(float min, float max, float viewMin, float viewMax)
	{
		if (max - min > viewMax - viewMin)
		{
			if (min > viewMin) return viewMin - min;
			if (max < viewMax) return viewMax - max;
			return 0f;
		}
		if (min < viewMin) return viewMin - min;
		if (max > viewMax) return viewMax - max;
		return 0f;
	}
}

/// <summary>The top of the UI hierarchy ("UI Root").</summary>
public partial class UIRoot : MonoBehaviour
{
	/// <summary>The UI's height in virtual pixels, whatever the screen's.</summary>
	public int manualHeight = 720;
}

/// <summary>A batch of widgets drawn with one material.</summary>
public partial class UIDrawCall : MonoBehaviour
{
	public int renderQueue = 3000;
}
