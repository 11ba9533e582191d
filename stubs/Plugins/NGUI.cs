// Stand-in for NGUI 2.x: the widgets, input components and helpers the scripts use; they keep text, values and state and draw nothing.
using System;
using UnityEngine;

/// <summary>Base of the drawn elements: keeps colour, pivot and depth.</summary>
public class UIWidget : MonoBehaviour
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    public Color color { get; set; } = Color.white;
    public Pivot pivot { get; set; } = Pivot.Center;
    public int depth { get; set; }

    public float alpha
    {
        get { return color.a; }
        set { Color c = color; c.a = value; color = c; }
    }

    /// <summary>Sizes the widget to its art; there is no art, so nothing changes.</summary>
    public virtual void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
    string mText = "";

    /// <summary>As in NGUI, null is ignored and the old text stays.</summary>
    public string text
    {
        get { return mText; }
        set { if (value != null) mText = value; }
    }

    public bool password { get; set; }

    /// <summary>Printed size in units of the font size: the longest line's length by the number of lines.</summary>
    public Vector2 relativeSize
    {
        get
        {
            string[] lines = mText.Split('\n');
            int width = 1;
            foreach (string line in lines) width = Math.Max(width, line.Length);
            return new Vector2(width, lines.Length);
        }
    }
}

public class UIAtlas : MonoBehaviour
{
    public Material spriteMaterial;
}

public class UISprite : UIWidget
{
    public enum Type { Simple, Sliced, Tiled }

    Type mType = Type.Simple;

    public virtual Type type { get { return mType; } set { mType = value; } }
    public UIAtlas atlas { get; set; }
    public string spriteName { get; set; }
}

public class UISlicedSprite : UISprite
{
    public override Type type { get { return Type.Sliced; } }
}

public class UITexture : UIWidget
{
    public Material material { get; set; }
}

/// <summary>A disabled button turns its collider off, so (as with NGUI's camera) it should get no clicks.</summary>
public class UIButton : MonoBehaviour
{
    bool mEnabled = true;

    public bool isEnabled
    {
        get { Collider col = collider; return col != null ? col.enabled : mEnabled; }
        set { mEnabled = value; Collider col = collider; if (col != null) col.enabled = value; }
    }
}

/// <summary>An input field; its label shows the typed text, or the label's first text while nothing is typed.</summary>
public class UIInput : MonoBehaviour
{
    public UILabel label;
    public GameObject eventReceiver;
    public string functionName = "OnSubmit";

    /// <summary>Enter pressed: sends functionName with the text to eventReceiver (or this object).</summary>
    public void Submit()
    {
        (eventReceiver != null ? eventReceiver : gameObject).SendMessage(functionName, text, SendMessageOptions.DontRequireReceiver);
    }

    string mText = "";
    string mDefaultText = "";

    public string text
    {
        get { FindLabel(); return mText; }
        set
        {
            FindLabel();
            mText = value ?? "";
            if (label != null) label.text = mText.Length > 0 ? mText : mDefaultText;
        }
    }

    void FindLabel()
    {
        if (label != null) return;
        label = GetComponentInChildren<UILabel>();
        if (label != null) mDefaultText = label.text;
    }
}

/// <summary>A slider from 0 to 1; onValueChange hears each change, onSliderClick each click on it.</summary>
public class UISlider : MonoBehaviour
{
    public delegate void OnValueChange(float val);
    public delegate void OnSliderClick();

    public OnValueChange onValueChange;
    public OnSliderClick onSliderClick;

    float mValue = 1f;

    public float sliderValue
    {
        get { return mValue; }
        set
        {
            float val = Math.Clamp(value, 0f, 1f);
            if (val < 0.001f) val = 0f;
            if (val == mValue) return;
            mValue = val;
            if (onValueChange != null) onValueChange(val);
        }
    }

    protected void OnClick()
    {
        if (onSliderClick != null) onSliderClick();
    }
}

/// <summary>A click toggles the box and then fires ResponseOnClickEvent; setting isChecked from code fires nothing.</summary>
public class UICheckbox : MonoBehaviour
{
    public bool isChecked { get; set; }
    public Action ResponseOnClickEvent;

    /// <summary>Prepares the box before its first use; the state lives in isChecked, so there is nothing to prepare.</summary>
    public void Init() { }

    protected void OnClick()
    {
        if (!enabled) return;
        isChecked = !isChecked;
        if (ResponseOnClickEvent != null) ResponseOnClickEvent();
    }
}

/// <summary>Lays its active children out in rows of maxPerLine (0: one row), cellWidth apart, rows cellHeight down.</summary>
public class UIGrid : MonoBehaviour
{
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;

    void Start() { Reposition(); }

    public void Reposition()
    {
        Transform myTrans = transform;
        int x = 0, y = 0;
        foreach (Transform t in GetComponentsInChildren<Transform>())
        {
            if (t.parent != myTrans || !t.gameObject.activeSelf) continue;
            t.localPosition = new Vector3(cellWidth * x, -cellHeight * y, t.localPosition.z);
            if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
        }
    }
}

public class UIPanel : MonoBehaviour
{
    public float alpha { get; set; } = 1f;
    public Vector4 clipRange { get; set; }
}

/// <summary>
/// Scrolls its panel's content by moving the panel and shifting its clip range back. Content is not
/// measured, so setting a drag amount (and resetting) puts the content back where it started.
/// </summary>
public class UIDraggablePanel : MonoBehaviour
{
    public Vector2 relativePositionOnReset = Vector2.zero;

    Vector3 mMoved = Vector3.zero;

    public void MoveRelative(Vector3 relative)
    {
        transform.localPosition += relative;
        mMoved += relative;
        UIPanel panel = GetComponent<UIPanel>();
        if (panel == null) return;
        Vector4 cr = panel.clipRange;
        panel.clipRange = new Vector4(cr.x - relative.x, cr.y - relative.y, cr.z, cr.w);
    }

    public void SetDragAmount(float x, float y, bool updateScrollbars)
    {
        MoveRelative(-mMoved);
    }

    public void ResetPosition()
    {
        SetDragAmount(relativePositionOnReset.x, relativePositionOnReset.y, false);
    }
}

/// <summary>Turns the OnClick/OnPress/OnDrag messages its object receives into delegate calls.</summary>
public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);

    public VoidDelegate onClick;
    public BoolDelegate onPress;
    public VectorDelegate onDrag;

    void OnClick() { if (onClick != null) onClick(gameObject); }
    void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }
    void OnDrag(Vector2 delta) { if (onDrag != null) onDrag(gameObject, delta); }

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null) listener = go.AddComponent<UIEventListener>();
        return listener;
    }
}

/// <summary>NGUI's event camera: what the event being handled came from; whoever delivers input sets these.</summary>
public class UICamera : MonoBehaviour
{
    public enum ClickNotification { None, Always, BasedOnDelta }

    public class MouseOrTouch
    {
        public Vector2 pos;
        public ClickNotification clickNotification = ClickNotification.Always;
    }

    /// <summary>The engine stand-in has no physics raycasts, so the hit point of the last event is kept here.</summary>
    public struct RaycastHit
    {
        public Vector3 point;
    }

    public static Camera currentCamera;
    public static MouseOrTouch currentTouch = new MouseOrTouch();
    public static RaycastHit lastHit;
}

public static class NGUITools
{
    public static void SetActive(GameObject go, bool state)
    {
        go.SetActive(state);
    }
}

/// <summary>Measures time that passes while the game is paused (Time.timeScale 0).</summary>
public class IgnoreTimeScale : MonoBehaviour
{
    float mLastTime;
    bool mTimeStarted;

    protected virtual void OnEnable()
    {
        mTimeStarted = true;
        mLastTime = Time.realtimeSinceStartup;
    }

    /// <summary>Real seconds since the last call (0 on the first).</summary>
    protected float UpdateRealTimeDelta()
    {
        float now = Time.realtimeSinceStartup;
        float delta = mTimeStarted ? Math.Max(0f, now - mLastTime) : 0f;
        mTimeStarted = true;
        mLastTime = now;
        return delta;
    }
}
