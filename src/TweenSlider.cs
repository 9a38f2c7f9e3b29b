/*
 * An NGUI tweener that moves the UISlider on the same GameObject linearly from one value to
 * another.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Tween/Slider")]
public class TweenSlider : UITweener
{
    public float from;
    public float to;

    public float SliderValue
    {
        get
        {
            UISlider uislider = gameObject.GetComponent<UISlider>();
            return uislider.value;
        }
    }

    /// <summary>
    /// The UISlider is looked up on every update. Example: from 0 to 1 at factor 0.25 sets the
    /// value to 0.25.
    /// </summary>
    protected override void OnUpdate(float factor, bool isFinished)
    {
        UISlider sl = gameObject.GetComponent<UISlider>();
        sl.value = from * (1f - factor) + to * factor;
    }

    /// <summary>
    /// Starts from 0. A duration of zero or less jumps straight to the end value and disables the
    /// tween.
    /// </summary>
    public static TweenSlider Begin(GameObject go, float duration, float sliderVal)
    {
        TweenSlider comp = UITweener.Begin<TweenSlider>(go, duration);
        comp.from = 0;
        comp.to = sliderVal;

        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }

    public static TweenSlider Begin(GameObject go, float duration, float from, float to)
    {
        TweenSlider comp = UITweener.Begin<TweenSlider>(go, duration);
        comp.from = from;
        comp.to = to;

        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}
