// Stand-in for NGUI 2.x tweens (UITweener, TweenPosition, TweenScale, TweenAlpha, TweenColor, TweenRotation): they take their value to the end over duration, then report and turn off.
using System;
using UnityEngine;

/// <summary>
/// As in NGUI, tweens run on real time, so they also play while the game is paused (Time.timeScale 0).
/// Each Update advances the factor by the frame's time / duration (after waiting out delay) and
/// hands it, shaped by method and animationCurve, to OnUpdate. At the end it fires onFinished, sends
/// callWhenFinished to eventReceiver, and disables itself unless those calls played it again.
/// </summary>
public abstract class UITweener : IgnoreTimeScale
{
    public enum Method { Linear, EaseOut }
    public delegate void OnFinished(UITweener tween);

    public Method method = Method.Linear;
    public AnimationCurve animationCurve;
    public float duration = 1f;
    public float delay;
    public GameObject eventReceiver;
    public string callWhenFinished;
    public OnFinished onFinished;

    bool mStarted;
    float mWaited;
    float mFactor;
    float mDirection = 1f;

    protected void Update()
    {
        float delta = UpdateRealTimeDelta();
        if (!mStarted) { mStarted = true; mWaited = 0f; }
        if (mWaited < delay)
        {
            mWaited += delta;
            if (mWaited < delay) return;
            delta = mWaited - delay;
        }

        mFactor += mDirection * (duration > 0f ? delta / duration : 1f);
        mFactor = Math.Clamp(mFactor, 0f, 1f);
        if (mDirection > 0f ? mFactor < 1f : mFactor > 0f) { Sample(mFactor, false); return; }

        Sample(mFactor, true);
        if (onFinished != null) onFinished(this);
        if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
            eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
        if (mDirection > 0f ? mFactor == 1f : mFactor == 0f) enabled = false;
    }

    public void Sample(float factor, bool isFinished)
    {
        float val = Math.Clamp(factor, 0f, 1f);
        if (method == Method.EaseOut) val = MathF.Sin(0.5f * MathF.PI * val);
        OnUpdate(animationCurve != null ? animationCurve.Evaluate(val) : val, isFinished);
    }

    public void Play(bool forward)
    {
        mDirection = forward ? 1f : -1f;
        enabled = true;
    }

    /// <summary>Back to the start of the current direction; the delay is waited again.</summary>
    public void Reset()
    {
        mStarted = false;
        mFactor = mDirection < 0f ? 1f : 0f;
        Sample(mFactor, false);
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    /// <summary>The object's tween of type T (added if missing), set to play forward from the start over duration, with no listeners.</summary>
    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null) comp = go.AddComponent<T>();
        comp.mStarted = false;
        comp.mFactor = 0f;
        comp.mDirection = 1f;
        comp.duration = duration;
        comp.animationCurve = null;
        comp.eventReceiver = null;
        comp.callWhenFinished = null;
        comp.onFinished = null;
        comp.enabled = true;
        return comp;
    }

    /// <summary>What each Begin does after setting from/to: a zero duration sets the end value at once.</summary>
    protected static T Started<T>(T comp, float duration) where T : UITweener
    {
        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from = Vector3.zero;
    public Vector3 to = Vector3.zero;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        transform.localPosition = from * (1f - factor) + to * factor;
    }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition comp = Begin<TweenPosition>(go, duration);
        comp.from = comp.transform.localPosition;
        comp.to = pos;
        return Started(comp, duration);
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        transform.localScale = from * (1f - factor) + to * factor;
    }

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale comp = Begin<TweenScale>(go, duration);
        comp.from = comp.transform.localScale;
        comp.to = scale;
        return Started(comp, duration);
    }
}

/// <summary>Rotates between the euler angles from and to.</summary>
public class TweenRotation : UITweener
{
    public Vector3 from = Vector3.zero;
    public Vector3 to = Vector3.zero;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        transform.localRotation = Quaternion.Lerp(Quaternion.Euler(from), Quaternion.Euler(to), factor);
    }

    public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
    {
        TweenRotation comp = Begin<TweenRotation>(go, duration);
        Transform t = comp.transform;
        Quaternion current = t.localRotation;
        comp.from = t.localEulerAngles;
        t.localRotation = rot;
        comp.to = t.localEulerAngles;
        t.localRotation = current;
        return Started(comp, duration);
    }
}

/// <summary>Fades the UIPanel on its object, or else the first widget on it or below it.</summary>
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    UIPanel mPanel;
    UIWidget mWidget;

    float Alpha
    {
        get { Find(); return mPanel != null ? mPanel.alpha : mWidget != null ? mWidget.alpha : 0f; }
        set { Find(); if (mPanel != null) mPanel.alpha = value; else if (mWidget != null) mWidget.alpha = value; }
    }

    void Find()
    {
        if (mPanel != null || mWidget != null) return;
        mPanel = Array.Find(GetComponentsInChildren<UIPanel>(), p => p.gameObject == gameObject);
        if (mPanel == null) mWidget = GetComponentInChildren<UIWidget>();
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        Alpha = from * (1f - factor) + to * factor;
    }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha comp = Begin<TweenAlpha>(go, duration);
        comp.from = comp.Alpha;
        comp.to = alpha;
        return Started(comp, duration);
    }
}

/// <summary>Colours the first widget on its object or below it.</summary>
public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    UIWidget mWidget;

    UIWidget Widget
    {
        get { if (mWidget == null) mWidget = GetComponentInChildren<UIWidget>(); return mWidget; }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        if (Widget == null) return;
        float k = 1f - factor;
        Widget.color = new Color(from.r * k + to.r * factor, from.g * k + to.g * factor,
                                 from.b * k + to.b * factor, from.a * k + to.a * factor);
    }

    public static TweenColor Begin(GameObject go, float duration, Color color)
    {
        TweenColor comp = Begin<TweenColor>(go, duration);
        comp.from = comp.Widget != null ? comp.Widget.color : Color.white;
        comp.to = color;
        return Started(comp, duration);
    }
}
