/*
 * An NGUI UITweener that animates a number shown in a child UILabel. number parses the label text
 * as a float and writes values back through stringFormat. OnUpdate interpolates from→to, and Begin
 * starts from the number currently shown.
 */
using UnityEngine;

public class TweenUINumberLabel : UITweener
{
    UILabel mLabel;//设置数字的数值
    public float from = 1f;
    public float to = 1f;
    /// <summary>
    /// "{0:f0}" rounds to no decimals, so 12.6 is shown as "13".
    /// </summary>
    public string stringFormat = "{0:f0}";//保留整数

    public float number
    {
        get
        {
            if (mLabel != null)
            {
                float result = 0;
                // TryParse leaves 0 on failure, so non-numeric text makes a tween start from 0.
                float.TryParse(mLabel.text, out result);
                return result;
            }
            return 0;
        }
        set
        {
            if (mLabel != null)
            {
                // Without a label, values are silently dropped.
                mLabel.text = string.Format(this.stringFormat, value);
            }
        }
    }

    void Awake()
    {
        if (mLabel == null)
        {
            mLabel = GetComponentInChildren<UILabel>();
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        number = Mathf.Lerp(from, to, factor);
    }


    public static TweenUINumberLabel Begin(GameObject go, float duration, float toNumber)
    {
        TweenUINumberLabel comp = UITweener.Begin<TweenUINumberLabel>(go, duration);
        comp.from = comp.number;
        comp.to = toNumber;
        // A zero or negative duration jumps straight to the target and disables the tween.
        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}
