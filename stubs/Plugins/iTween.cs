// Stand-in for iTween: each call adds an iTween component that takes its object to the end value over "time" (default 1 s, after "delay"), then sends "oncomplete".
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Hash keys read: position / path (MoveTo; islocal), rotation (RotateTo), color and
/// namedcolorvalue (ColorTo, on the renderer's material), time, speed (time = distance / speed),
/// delay, easetype, oncomplete, oncompletetarget (default: the moved object), oncompleteparams.
/// A new tween of the same kind replaces a running one on the same object.
/// </summary>
public class iTween : MonoBehaviour
{
    /// <summary>
    /// Only three of iTween's ease types exist here, and any value other than linear or
    /// easeInOutSine eases like easeOutExpo.
    /// </summary>
    public enum EaseType { easeOutExpo, easeInOutSine, linear }

    enum Kind { Move, Scale, Rotate, RotateAdd, Color, ShakePosition, ShakeScale }

    Kind mKind;
    Hashtable mArgs;
    float mTime = 1f;
    float mDelay;
    float mElapsed;
    EaseType mEase = EaseType.easeOutExpo;
    bool mLocal, mStarted, mPaused, mDone;
    Vector3[] mPoints;      // Move: start and waypoints; the others: start value and end value or amount
    Quaternion mFromRotation, mToRotation;
    Material mMaterial;
    string mColorName;
    Color mFromColor, mToColor;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable(args.Length / 2);
        // An odd last argument is dropped silently here, while iTween's Hash logs an error and
        // returns null for an odd count.
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, Kind.Move, args); }
    public static void MoveTo(GameObject target, Vector3 position, float time) { Launch(target, Kind.Move, Hash("position", position, "time", time)); }
    public static void ScaleTo(GameObject target, Vector3 scale, float time) { Launch(target, Kind.Scale, Hash("scale", scale, "time", time)); }
    public static void RotateTo(GameObject target, Hashtable args) { Launch(target, Kind.Rotate, args); }
    public static void RotateAdd(GameObject target, Vector3 amount, float time) { Launch(target, Kind.RotateAdd, Hash("amount", amount, "time", time)); }
    public static void ColorTo(GameObject target, Hashtable args) { Launch(target, Kind.Color, args); }
    public static void ShakePosition(GameObject target, Vector3 amount, float time) { Launch(target, Kind.ShakePosition, Hash("amount", amount, "time", time)); }
    public static void ShakeScale(GameObject target, Vector3 amount, float time) { Launch(target, Kind.ShakeScale, Hash("amount", amount, "time", time)); }

    public static void Pause(GameObject target) { foreach (iTween tween in On(target)) tween.mPaused = true; }
    public static void Resume(GameObject target) { foreach (iTween tween in On(target)) tween.mPaused = false; }
    public static void Stop(GameObject target) { foreach (iTween tween in On(target)) tween.Dispose(); }

    static iTween[] On(GameObject target)
    {
        return Array.FindAll(target.GetComponentsInChildren<iTween>(true), t => t.gameObject == target && !t.mDone);
    }

    static void Launch(GameObject target, Kind kind, Hashtable args)
    {
        foreach (iTween running in On(target))
            if (running.mKind == kind) running.Dispose();
        iTween tween = target.AddComponent<iTween>();
        tween.mKind = kind;
        // Keys such as looptype, onstart or onupdate, which iTween reads, are ignored here, so a
        // looping tween runs once and then ends.
        tween.mArgs = args;
        if (args.Contains("time")) tween.mTime = Convert.ToSingle(args["time"]);
        if (args.Contains("delay")) tween.mDelay = Convert.ToSingle(args["delay"]);
        // Only an EaseType value works here, because a string such as "linear" throws
        // InvalidCastException; iTween also accepts the ease type's name as a string.
        if (args.Contains("easetype")) tween.mEase = (EaseType)args["easetype"];
        if (args.Contains("islocal")) tween.mLocal = (bool)args["islocal"];
    }

    void Dispose()
    {
        mDone = true;
        Destroy(this);
    }

    void Update()
    {
        if (mPaused || mDone) return;
        mElapsed += Time.deltaTime;
        if (!mStarted)
        {
            if (mElapsed < mDelay) return;
            mStarted = true;
            mElapsed -= mDelay;
            TakeStart();
        }
        float t = mTime > 0f ? Math.Min(1f, mElapsed / mTime) : 1f;
        Apply(t);
        if (t >= 1f) Complete();
    }

    /// <summary>Reads the start values when the tween starts, as iTween does.</summary>
    void TakeStart()
    {
        Transform tr = transform;
        switch (mKind)
        {
            case Kind.Move:
                Vector3[] path = mArgs.Contains("path") ? (Vector3[])mArgs["path"] : new[] { (Vector3)mArgs["position"] };
                mPoints = new Vector3[path.Length + 1];
                mPoints[0] = mLocal ? tr.localPosition : tr.position;
                path.CopyTo(mPoints, 1);
                if (mArgs.Contains("speed")) mTime = PathLength(mPoints.Length - 1) / Convert.ToSingle(mArgs["speed"]);
                break;
            case Kind.Scale:
                mPoints = new[] { tr.localScale, (Vector3)mArgs["scale"] };
                break;
            case Kind.Rotate:
                mFromRotation = mLocal ? tr.localRotation : tr.rotation;
                mToRotation = Quaternion.Euler((Vector3)mArgs["rotation"]);
                break;
            case Kind.RotateAdd:
                mPoints = new[] { tr.localEulerAngles, (Vector3)mArgs["amount"] };
                break;
            case Kind.Color:
                mColorName = mArgs.Contains("namedcolorvalue") ? (string)mArgs["namedcolorvalue"] : "_Color";
                // Only this object's own renderer is tinted here, while iTween's ColorTo also
                // tints the children unless includechildren is false.
                mMaterial = gameObject.renderer != null ? gameObject.renderer.material : null;
                if (mMaterial != null) mFromColor = mMaterial.GetColor(mColorName);
                mToColor = (Color)mArgs["color"];
                break;
            case Kind.ShakePosition:
                mPoints = new[] { tr.localPosition, (Vector3)mArgs["amount"] };
                break;
            case Kind.ShakeScale:
                mPoints = new[] { tr.localScale, (Vector3)mArgs["amount"] };
                break;
        }
    }

    /// <summary>Sets the value for the share t (0 to 1) of the time; at 1 it is exactly the end value.</summary>
    void Apply(float t)
    {
        Transform tr = transform;
        float e = Ease(t);
        switch (mKind)
        {
            case Kind.Move:
                Vector3 pos = PointAlongPath(e);
                if (mLocal) tr.localPosition = pos; else tr.position = pos;
                break;
            case Kind.Scale:
                tr.localScale = mPoints[0] + (mPoints[1] - mPoints[0]) * e;
                break;
            case Kind.Rotate:
                Quaternion rotation = t >= 1f ? mToRotation : Quaternion.Lerp(mFromRotation, mToRotation, e);
                if (mLocal) tr.localRotation = rotation; else tr.rotation = rotation;
                break;
            case Kind.RotateAdd:
                tr.localEulerAngles = mPoints[0] + mPoints[1] * e;
                break;
            case Kind.Color:
                if (mMaterial == null) break;
                float k = 1f - e;
                mMaterial.SetColor(mColorName, new Color(mFromColor.r * k + mToColor.r * e, mFromColor.g * k + mToColor.g * e,
                                                         mFromColor.b * k + mToColor.b * e, mFromColor.a * k + mToColor.a * e));
                break;
            case Kind.ShakePosition:
                tr.localPosition = mPoints[0] + Shake(mPoints[1], t);
                break;
            case Kind.ShakeScale:
                tr.localScale = mPoints[0] + Shake(mPoints[1], t);
                break;
        }
    }

    float Ease(float t)
    {
        if (t >= 1f) return 1f;
        switch (mEase)
        {
            case EaseType.linear: return t;
            case EaseType.easeInOutSine: return -0.5f * (MathF.Cos(MathF.PI * t) - 1f);
            default: return 1f - MathF.Pow(2f, -10f * t);
        }
    }

    /// <summary>A random offset within amount, shrinking to none at the end.</summary>
    static Vector3 Shake(Vector3 amount, float t)
    {
        float left = 1f - t;
        return new Vector3(UnityEngine.Random.Range(-amount.x, amount.x) * left,
                           UnityEngine.Random.Range(-amount.y, amount.y) * left,
                           UnityEngine.Random.Range(-amount.z, amount.z) * left);
    }

    float PathLength(int segments)
    {
        float length = 0f;
        for (int i = 0; i < segments; i++) length += Vector3.Distance(mPoints[i], mPoints[i + 1]);
        return length;
    }

    /// <summary>The point at the share e of the path's length, along straight segments.</summary>
    Vector3 PointAlongPath(float e)
    {
        // The object moves along straight lines between the path points, while iTween moves it
        // along a smooth curve through them.
        int last = mPoints.Length - 1;
        if (e >= 1f) return mPoints[last];
        float left = PathLength(last) * e;
        for (int i = 0; i < last; i++)
        {
            float segment = Vector3.Distance(mPoints[i], mPoints[i + 1]);
            if (left <= segment && segment > 0f) return mPoints[i] + (mPoints[i + 1] - mPoints[i]) * (left / segment);
            left -= segment;
        }
        return mPoints[last];
    }

    void Complete()
    {
        Dispose();
        string method = mArgs["oncomplete"] as string;
        if (string.IsNullOrEmpty(method)) return;
        GameObject receiver = mArgs["oncompletetarget"] as GameObject ?? gameObject;
        receiver.SendMessage(method, mArgs["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
    }
}
