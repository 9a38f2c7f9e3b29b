/*
 * An NGUI tweener that counts a UILabel's number from one value to another, writing each step as a
 * truncated integer through a format string.
 */
using UnityEngine;
using System;

[AddComponentMenu("NGUI/Tween/Value")]
public class TweenValue : UITweener
{
    public delegate void OnCompleteHandler();
    public event OnCompleteHandler OnCompleteEvent;
    private bool isCached;
    public UILabel uiText;
    public float from;
    public float to;

    private bool isFinish = false;

    private string strFormat = string.Empty;

    /// <summary>
    /// The getter parses the label text with Int32.Parse, so it works only when the label holds a
    /// plain integer. The setter truncates the value and formats it; for example, 12.7 with "{0}"
    /// shows "12".
    /// </summary>
    public float value
    {
        get
        {
            if (!isCached) Cache();
            return uiText != null ? Int32.Parse(uiText.text) : 0f;
        }
        set
        {
            if (!isCached) Cache();
            {
                if (uiText != null)
                    uiText.text = string.Format(strFormat, (int)value);
            }
        }
    }

    void Cache()
    {
        isCached = true;
        uiText = GetComponent<UILabel>();
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        // Example: from 0 to 100 at factor 0.5 gives 50, shown as "50" with the format "{0}".
        value = from * (1f - factor) + to * factor;
    }

    /// <summary>
    /// Counts up from 0. A duration of zero or less writes the end value at once and disables the
    /// tween.
    /// </summary>
    public static TweenValue Begin(GameObject go, float duration, string strFormat, float value)
    {
        TweenValue comp = UITweener.Begin<TweenValue>(go, duration);
        comp.from = 0;
        comp.to = value;
        comp.strFormat = strFormat;

        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }

        return comp;
    }

    public static TweenValue Begin(GameObject go, float duration, string strFormat, float from, float to)
    {
        TweenValue comp = UITweener.Begin<TweenValue>(go, duration);
        comp.from = from;
        comp.to = to;
        comp.strFormat = strFormat;

        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }

        return comp;
    }

    /// <summary>
    /// Both this method and SetEndToCurrentValue read the number back from the label through the
    /// value getter.
    /// </summary>
    public override void SetStartToCurrentValue()
    { this.from = value; }

    public override void SetEndToCurrentValue()
    { this.to = value; }
}
