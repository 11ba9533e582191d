/*
 * An NGUI UITweener that animates a child UISlider's sliderValue. OnUpdate interpolates from→to,
 * and Begin starts from the slider's current value.
 */
using UnityEngine;
public class TweenUISlider : UITweener
{
    UISlider mSlider;
    public float from = 1f;
    public float to = 1f;

    public float number
    {
        get
        {
            if (mSlider != null)
            {
                // Without a slider the value reads as 0, and writes are dropped.
                return mSlider.sliderValue;
            }
            return 0;
        }
        set
        {
            if (mSlider != null)
            {
                mSlider.sliderValue = value;
            }
        }
    }

    void Awake()
    {
        if (mSlider == null)
        {
            mSlider = GetComponentInChildren<UISlider>();
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        number = Mathf.Lerp(from, to, factor);
    }


    public static TweenUISlider Begin(GameObject go, float duration, float targetValue)
    {
        TweenUISlider comp = UITweener.Begin<TweenUISlider>(go, duration);
        comp.from = comp.number;
        comp.to = targetValue;
        // A zero or negative duration sets the target at once and disables the tween.
        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}
