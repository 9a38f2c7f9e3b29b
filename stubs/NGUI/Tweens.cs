// Stands in for NGUI's tweens: UITweener moves a factor from 0 to 1 (or back) over its duration on the
// player loop's clock (Time.deltaTime in Update), after its delay, and samples its value each frame;
// when a Once tween ends it disables itself, executes onFinished and sends callWhenFinished to
// eventReceiver. TweenAlpha/Position/Scale/Rotation/Color/Transform/FOV each move one value.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Which way a tween plays. Compares equal to the AnimationOrTween.Direction value of the same sign
/// (that enum is the project's own, so it is compared here by its number).
/// </summary>
public readonly partial struct TweenDirection
{
	readonly int sign;

	public TweenDirection(int sign) { this.sign = sign; }

	public static bool operator ==(TweenDirection a, Enum b) { return b != null && a.sign == Convert.ToInt32(b); }
	public static bool operator !=(TweenDirection a, Enum b) { return !(a == b); }
	public static bool operator ==(Enum b, TweenDirection a) { return a == b; }
	public static bool operator !=(Enum b, TweenDirection a) { return !(a == b); }
	public override bool Equals(object obj) { return obj is TweenDirection d ? d.sign == sign : obj is Enum e && this == e; }
	public override int GetHashCode() { return sign; }
	public override string ToString() { return sign < 0 ? "Reverse" : "Forward"; }
}

public abstract partial class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }

	public Style style = Style.Once;
	/// <summary>Shapes the factor; none means linear.</summary>
	public AnimationCurve animationCurve;
	public float delay;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	public GameObject eventReceiver;
	public string callWhenFinished;

	float mFactor;
	float mSign = 1f;
	float mWaited;

	/// <summary>A copy (Instantiate) gets its own list, as Unity's copy of the serialized list would be.</summary>
	internal override UnityEngine.Object CloneObject()
	{
		UITweener copy = (UITweener)base.CloneObject();
		copy.onFinished = new List<EventDelegate>(onFinished);
		return copy;
	}

	public TweenDirection direction { get { return new TweenDirection(mSign < 0f ? -1 : 1); } }

	protected virtual void Update()
	{
		float delta = Time.deltaTime;
		if (mWaited < delay)
		{
			mWaited += delta;
			if (mWaited < delay) return;
			delta = mWaited - delay;
		}

		mFactor += duration > 0f ? mSign * delta / duration : mSign;

		if (style == Style.Loop)
		{
			if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
			else if (mFactor < 0f) mFactor -= Mathf.Floor(mFactor);
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f) { mFactor = 2f - mFactor; mSign = -mSign; }
			else if (mFactor < 0f) { mFactor = -mFactor; mSign = -mSign; }
		}

		if (style == Style.Once && (mSign > 0f ? mFactor >= 1f : mFactor <= 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			enabled = false;
			Finish();
		}
		else
		{
			Sample(mFactor, false);
		}
	}

	void Finish()
	{
		EventDelegate.Execute(onFinished);
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
		{
			eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>Shapes the factor by the curve and hands it to OnUpdate.</summary>
	public void Sample(float factor, bool isFinished)
	{
		float val = Mathf.Clamp01(factor);
		if (animationCurve != null) val = animationCurve.Evaluate(val);
		OnUpdate(val, isFinished);
	}

	/// <summary>Sets the tweened value for the shaped factor.</summary>
	protected abstract void OnUpdate(float factor, bool isFinished);

	public void PlayForward() { Play(true); }
	public void PlayReverse() { Play(false); }

	/// <summary>Plays on from the current factor towards the end (forward) or the start; the loop moves it.
	/// A stopped tween waits its delay again.</summary>
	public void Play(bool forward)
	{
		mSign = forward ? 1f : -1f;
		if (!enabled) mWaited = 0f;
		enabled = true;
	}

	/// <summary>Back to the start of the current direction, delay included.</summary>
	public void ResetToBeginning()
	{
		mWaited = 0f;
		mFactor = mSign < 0f ? 1f : 0f;
		Sample(mFactor, false);
	}

	public void SetOnFinished(EventDelegate.Callback del) { EventDelegate.Set(onFinished, del); }
	public void SetOnFinished(EventDelegate del) { EventDelegate.Set(onFinished, del); }

	public virtual void SetStartToCurrentValue() { }
	public virtual void SetEndToCurrentValue() { }

	/// <summary>Gets or adds the tween on the object and starts it afresh, forward, over duration.</summary>
	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.duration = duration;
		comp.mFactor = 0f;
		comp.mSign = 1f;
		comp.mWaited = 0f;
		comp.style = Style.Once;
		comp.eventReceiver = null;
		comp.callWhenFinished = null;
		comp.enabled = true;
		return comp;
	}

	/// <summary>What a Begin overload does after setting from and to: a zero duration ends at once.</summary>
	protected static T EndIfInstant<T>(T comp, float duration) where T : UITweener
	{
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}

public partial class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	/// <summary>The alpha of the object's widget or panel.</summary>
	public float value
	{
		get { UIRect r = GetComponent<UIRect>(); return r != null ? r.alpha : 1f; }
		set { UIRect r = GetComponent<UIRect>(); if (r != null) r.alpha = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished) { value = Mathf.Lerp(from, to, factor); }

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = Begin<TweenAlpha>(go, duration);
		comp.from = comp.value;
		comp.to = alpha;
		return EndIfInstant(comp, duration);
	}

	public override void SetStartToCurrentValue() { from = value; }
	public override void SetEndToCurrentValue() { to = value; }
}

public partial class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public Vector3 value { get { return transform.localPosition; } set { transform.localPosition = value; } }

	protected override void OnUpdate(float factor, bool isFinished) { value = from * (1f - factor) + to * factor; }

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition comp = Begin<TweenPosition>(go, duration);
		comp.from = comp.value;
		comp.to = pos;
		return EndIfInstant(comp, duration);
	}

	public override void SetStartToCurrentValue() { from = value; }
	public override void SetEndToCurrentValue() { to = value; }
}

public partial class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	public Vector3 value { get { return transform.localScale; } set { transform.localScale = value; } }

	protected override void OnUpdate(float factor, bool isFinished) { value = from * (1f - factor) + to * factor; }

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale comp = Begin<TweenScale>(go, duration);
		comp.from = comp.value;
		comp.to = scale;
		return EndIfInstant(comp, duration);
	}

	public override void SetStartToCurrentValue() { from = value; }
	public override void SetEndToCurrentValue() { to = value; }
}

public partial class TweenRotation : UITweener
{
	/// <summary>Euler angles.</summary>
	public Vector3 from;
	public Vector3 to;

	public Quaternion value { get { return transform.localRotation; } set { transform.localRotation = value; } }

	protected override void OnUpdate(float factor, bool isFinished) { value = Quaternion.Euler(from * (1f - factor) + to * factor); }

	public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
	{
		TweenRotation comp = Begin<TweenRotation>(go, duration);
		comp.from = comp.value.eulerAngles;
		comp.to = rot.eulerAngles;
		return EndIfInstant(comp, duration);
	}

	public override void SetStartToCurrentValue() { from = value.eulerAngles; }
	public override void SetEndToCurrentValue() { to = value.eulerAngles; }
}

public partial class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	/// <summary>The colour of the object's widget.</summary>
	public Color value
	{
		get { UIWidget w = GetComponent<UIWidget>(); return w != null ? w.color : Color.white; }
		set { UIWidget w = GetComponent<UIWidget>(); if (w != null) w.color = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished) { value = Color.Lerp(from, to, factor); }

	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor comp = Begin<TweenColor>(go, duration);
		comp.from = comp.value;
		comp.to = color;
		return EndIfInstant(comp, duration);
	}

	public override void SetStartToCurrentValue() { from = value; }
	public override void SetEndToCurrentValue() { to = value; }
}

/// <summary>Moves the object from one transform's place, turn and size to another's.</summary>
public partial class TweenTransform : UITweener
{
	public Transform from;
	public Transform to;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		if (to == null) return;
		Vector3 p = from != null ? from.position : transform.position;
		Quaternion r = from != null ? from.rotation : transform.rotation;
		Vector3 s = from != null ? from.localScale : transform.localScale;
		transform.position = p * (1f - factor) + to.position * factor;
		transform.rotation = Quaternion.Slerp(r, to.rotation, factor);
		transform.localScale = s * (1f - factor) + to.localScale * factor;
	}

	public static TweenTransform Begin(GameObject go, float duration, Transform from, Transform to)
	{
		TweenTransform comp = Begin<TweenTransform>(go, duration);
		comp.from = from;
		comp.to = to;
		return EndIfInstant(comp, duration);
	}
}

/// <summary>Moves the object's camera's field of view.</summary>
public partial class TweenFOV : UITweener
{
	public float from = 45f;
	public float to = 45f;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		Camera cam = GetComponent<Camera>();
		if (cam != null) cam.fieldOfView = Mathf.Lerp(from, to, factor);
	}
}
