// Stand-in for NGUI's tweens (UITweener, TweenPosition, TweenAlpha, TweenScale, TweenRotation, TweenColor, TweenHeight, SpringPosition): values moved on the frame clock.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    [System.NonSerialized] public AnimationCurve animationCurve;   // null: linear
    float mDuration = 1f, mFactor;
    EventDelegate.Callback mOnFinished;

    /// <summary>Moves by the unscaled frame time (NGUI tweens ignore timeScale); at the end it takes the end value, stops and calls back.</summary>
    void Update()
    {
        mFactor = mDuration > 0f ? mFactor + Time.unscaledDeltaTime / mDuration : 1f;
        Sample(mFactor);
        if (mFactor < 1f) return;
        enabled = false;
        if (mOnFinished != null) mOnFinished();
    }

    /// <summary>The callback replaces what was set before.</summary>
    public void SetOnFinished(EventDelegate.Callback del) { mOnFinished = del; }

    void Sample(float factor)
    {
        float v = Mathf.Clamp01(factor);
        OnUpdate(animationCurve != null ? animationCurve.Evaluate(v) : v);
    }

    protected abstract void OnUpdate(float factor);

    /// <summary>Gets or adds a T on go and starts it from the beginning.</summary>
    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        var c = go.GetComponents<T>();
        T comp = c.Length > 0 ? c[0] : go.AddComponent<T>();
        comp.mDuration = duration;
        comp.mFactor = 0f;
        comp.animationCurve = null;
        comp.enabled = true;
        return comp;
    }

    /// <summary>A zero duration takes the end value at once, as NGUI's Begin does.</summary>
    protected static T Finish<T>(T comp, float duration) where T : UITweener
    {
        if (duration <= 0f) { comp.Sample(1f); comp.enabled = false; }
        return comp;
    }

    /// <summary>The first UIRect on go, else in its children (none is made).</summary>
    internal static T Rect<T>(GameObject go) where T : UIRect
    {
        var r = go.GetComponents<T>();
        if (r.Length > 0) return r[0];
        r = go.GetComponentsInChildren<T>();
        return r.Length > 0 ? r[0] : null;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;
    public Vector3 value { get { return transform.localPosition; } set { transform.localPosition = value; } }
    protected override void OnUpdate(float f) { value = from * (1f - f) + to * f; }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        var comp = Begin<TweenPosition>(go, duration);
        comp.from = comp.value;
        comp.to = pos;
        return Finish(comp, duration);
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;
    public Vector3 value { get { return transform.localScale; } set { transform.localScale = value; } }
    protected override void OnUpdate(float f) { value = from * (1f - f) + to * f; }

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        var comp = Begin<TweenScale>(go, duration);
        comp.from = comp.value;
        comp.to = scale;
        return Finish(comp, duration);
    }
}

public class TweenRotation : UITweener
{
    public Vector3 from, to;
    public Quaternion value { get { return transform.localRotation; } set { transform.localRotation = value; } }
    protected override void OnUpdate(float f)
    {
        value = Quaternion.Euler(new Vector3(Mathf.Lerp(from.x, to.x, f), Mathf.Lerp(from.y, to.y, f), Mathf.Lerp(from.z, to.z, f)));
    }

    public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
    {
        var comp = Begin<TweenRotation>(go, duration);
        comp.from = comp.value.eulerAngles;
        comp.to = rot.eulerAngles;
        return Finish(comp, duration);
    }
}

/// <summary>Fades the UIWidget or UIPanel on the object, else the first one below it.</summary>
public class TweenAlpha : UITweener
{
    public float from = 1f, to = 1f;
    float mAlpha = 1f;
    public float value
    {
        get { var r = Rect<UIRect>(gameObject); return r != null ? r.alpha : mAlpha; }
        set { var r = Rect<UIRect>(gameObject); if (r != null) r.alpha = value; else mAlpha = value; }
    }
    protected override void OnUpdate(float f) { value = Mathf.Lerp(from, to, f); }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        var comp = Begin<TweenAlpha>(go, duration);
        comp.from = comp.value;
        comp.to = alpha;
        return Finish(comp, duration);
    }
}

/// <summary>Colours the UIWidget on the object, else the first one below it.</summary>
public class TweenColor : UITweener
{
    public Color from = Color.white, to = Color.white;
    Color mColor = Color.white;
    public Color value
    {
        get { var w = Rect<UIWidget>(gameObject); return w != null ? w.color : mColor; }
        set { var w = Rect<UIWidget>(gameObject); if (w != null) w.color = value; else mColor = value; }
    }
    protected override void OnUpdate(float f) { value = Color.Lerp(from, to, f); }

    public static TweenColor Begin(GameObject go, float duration, Color color)
    {
        var comp = Begin<TweenColor>(go, duration);
        comp.from = comp.value;
        comp.to = color;
        return Finish(comp, duration);
    }
}

public class TweenHeight : UITweener
{
    public int from = 100, to = 100;
    public int value { get { return GetComponent<UIWidget>().height; } set { GetComponent<UIWidget>().height = value; } }
    protected override void OnUpdate(float f) { value = Mathf.RoundToInt(from * (1f - f) + to * f); }

    public static TweenHeight Begin(UIWidget widget, float duration, int height)
    {
        var comp = Begin<TweenHeight>(widget.gameObject, duration);
        comp.from = widget.height;
        comp.to = height;
        return Finish(comp, duration);
    }
}

public class SpringPosition : MonoBehaviour { }
