// Stands in for NGUI's input side: buttons, toggles, sliders, text input, event triggers/listeners,
// UICamera (the event sender) and UILocalize. Controls hold their values; a click on a UIButton
// (its OnClick message, as UICamera sends it) executes its onClick delegates.
using System.Collections.Generic;
using UnityEngine;

public partial class UIWidgetContainer : MonoBehaviour
{
}

public partial class UIButtonColor : UIWidgetContainer
{
	public Color defaultColor = Color.white;
	public Color hover = new Color(0.88f, 1f, 1f, 1f);
	public Color pressed = new Color(0.72f, 0.72f, 0.72f, 1f);

	public virtual bool isEnabled { get { return enabled; } set { enabled = value; } }
}

public partial class UIButton : UIButtonColor
{
	public List<EventDelegate> onClick = new List<EventDelegate>();
	public string hoverSprite;

	/// <summary>A copy (Instantiate) gets its own list, as Unity's copy of the serialized list would be.</summary>
	internal override Object CloneObject()
	{
		UIButton copy = (UIButton)base.CloneObject();
		copy.onClick = new List<EventDelegate>(onClick);
		return copy;
	}
	public string pressedSprite;
	public string disabledSprite;

	bool mIsEnabled = true;
	string mNormalSprite;

	/// <summary>A disabled button ignores clicks and shows its disabled sprite.</summary>
	public override bool isEnabled
	{
		get { return mIsEnabled; }
		set { mIsEnabled = value; ShowSprite(); }
	}

	public string normalSprite
	{
		get { return mNormalSprite; }
		set { mNormalSprite = value; ShowSprite(); }
	}

	void ShowSprite()
	{
		UISprite sprite = GetComponent<UISprite>();
		if (sprite == null) return;
		string name = mIsEnabled || string.IsNullOrEmpty(disabledSprite) ? mNormalSprite : disabledSprite;
		if (!string.IsNullOrEmpty(name)) sprite.spriteName = name;
	}

	void OnClick()
	{
		if (mIsEnabled && enabled) EventDelegate.Execute(onClick);
	}
}

public partial class UIToggle : UIWidgetContainer
{
	public List<EventDelegate> onChange = new List<EventDelegate>();

	bool mValue;

	internal override Object CloneObject()
	{
		UIToggle copy = (UIToggle)base.CloneObject();
		copy.onChange = new List<EventDelegate>(onChange);
		return copy;
	}

	/// <summary>Setting another value executes onChange.</summary>
	public bool value
	{
		get { return mValue; }
		set
		{
			if (mValue == value) return;
			mValue = value;
			EventDelegate.Execute(onChange);
		}
	}
}

public partial class UIProgressBar : UIWidgetContainer
{
	public List<EventDelegate> onChange = new List<EventDelegate>();

	float mValue = 1f;

	internal override Object CloneObject()
	{
		UIProgressBar copy = (UIProgressBar)base.CloneObject();
		copy.onChange = new List<EventDelegate>(onChange);
		return copy;
	}

	/// <summary>0..1; setting another value executes onChange.</summary>
	public float value
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (mValue == v) return;
			mValue = v;
			EventDelegate.Execute(onChange);
		}
	}
}

public partial class UISlider : UIProgressBar
{
}

public partial class UIInput : MonoBehaviour
{
	public delegate char OnValidate(string text, int charIndex, char addedChar);

	public string value = "";
	public string defaultText = "";
	public OnValidate onValidate;
}

public partial class UIEventTrigger : MonoBehaviour
{
	public List<EventDelegate> onPress = new List<EventDelegate>();

	/// <summary>A press on the object (UICamera's message) runs onPress.</summary>
	void OnPress(bool pressed)
	{
		if (pressed) EventDelegate.Execute(onPress);
	}

	internal override Object CloneObject()
	{
		UIEventTrigger copy = (UIEventTrigger)base.CloneObject();
		copy.onPress = new List<EventDelegate>(onPress);
		return copy;
	}
}

public partial class UIEventListener : MonoBehaviour
{
	public delegate void BoolDelegate(GameObject go, bool state);

	public BoolDelegate onPress;
}

public partial class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;
}

/// <summary>Sends touches to the UI. Nothing is touched here, so it holds the last event's values.</summary>
public partial class UICamera : MonoBehaviour
{
	public enum ControlScheme { Mouse, Touch, Controller }

	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);

	static readonly List<UICamera> list = new List<UICamera>();

	public static ControlScheme currentScheme = ControlScheme.Touch;
	public static RaycastHit lastHit;
	public static Vector3 lastWorldPosition;
	public static VoidDelegate onClick;
	public static BoolDelegate onPress;

	/// <summary>The camera of the first enabled UICamera.</summary>
	public static Camera mainCamera { get { return list.Count > 0 ? list[0].GetComponent<Camera>() : null; } }

	void OnEnable() { list.Add(this); }
	void OnDisable() { list.Remove(this); }
}

/// <summary>Shows the localized text of its key on its label.</summary>
public partial class UILocalize : MonoBehaviour
{
	public string key;

	public string value
	{
		set
		{
			UILabel label = GetComponent<UILabel>();
			if (label != null) label.text = value;
		}
	}
}
