// Stand-in for NGUI's input side (UICamera, UIEventListener, EventDelegate, UIButton, UIToggle, UISlider, UIInput): values held in memory, messages sent by the start's input.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public static int currentTouchID = -100;
    static GameObject mSelected;

    /// <summary>As in NGUI: the old object gets OnSelect(false), the new one OnSelect(true).</summary>
    public static GameObject selectedObject
    {
        get { return mSelected; }
        set
        {
            if (mSelected == value) return;
            var old = mSelected;
            mSelected = value;
            if (old != null) old.SendMessage("OnSelect", false, SendMessageOptions.DontRequireReceiver);
            if (value != null) value.SendMessage("OnSelect", true, SendMessageOptions.DontRequireReceiver);
        }
    }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);
    public VoidDelegate onClick, onDragEnd;
    public BoolDelegate onPress;
    public VectorDelegate onDrag;

    void OnClick() { if (onClick != null) onClick(gameObject); }
    void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }
    void OnDrag(Vector2 delta) { if (onDrag != null) onDrag(gameObject, delta); }
    void OnDragEnd() { if (onDragEnd != null) onDragEnd(gameObject); }

    public static UIEventListener Get(GameObject go)
    {
        var l = go.GetComponent<UIEventListener>();
        return l != null ? l : go.AddComponent<UIEventListener>();
    }
}

public class EventDelegate
{
    public delegate void Callback();
    readonly Callback mCallback;

    public EventDelegate(Callback call) { mCallback = call; }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (var d in list.ToArray()) if (d != null && d.mCallback != null) d.mCallback();
    }
}

public class UIButton : MonoBehaviour
{
    public string normalSprite = "";

    /// <summary>Enabled and its collider enabled (a blank button stands for one with a collider); setting it switches the collider, or the button when it has none.</summary>
    public bool isEnabled
    {
        get { var c = GetComponents<Collider>(); return enabled && (c.Length == 0 || c[0].enabled); }
        set { var c = GetComponents<Collider>(); if (c.Length > 0) c[0].enabled = value; else enabled = value; }
    }
}

public class UIToggle : MonoBehaviour
{
    static readonly List<UIToggle> list = new List<UIToggle>();
    public int group;
    bool startsActive, mIsActive, mStarted;

    /// <summary>Before Start it sets the starting state; in a group, switching one off is refused (one stays on), as in NGUI.</summary>
    public bool value
    {
        get { return mStarted ? mIsActive : startsActive; }
        set { if (!mStarted) startsActive = value; else if (group == 0 || value) Set(value); }
    }

    void OnEnable() { list.Add(this); }
    void OnDisable() { list.Remove(this); }
    void Start() { mStarted = true; mIsActive = !startsActive; Set(startsActive); }
    void OnClick() { if (enabled) value = !value; }

    void Set(bool state)
    {
        if (mIsActive == state) return;
        if (state && group != 0)
            foreach (var t in list.ToArray()) if (t != this && t.group == group && t.mStarted) t.Set(false);
        mIsActive = state;
    }
}

public class UISlider : MonoBehaviour
{
    float mValue = 1f;
    public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}

public class UIInput : MonoBehaviour
{
    static UIInput selection;
    public UILabel label;
    string mValue = "";

    /// <summary>The text; the label shows it.</summary>
    public string value
    {
        get { return mValue; }
        set { mValue = value ?? ""; if (label != null) label.text = mValue; }
    }

    public string text { get { return value; } set { this.value = value; } }

    /// <summary>As in NGUI: selecting makes it UICamera.selectedObject.</summary>
    public bool isSelected
    {
        get { return selection == this; }
        set { if (value) UICamera.selectedObject = gameObject; else if (isSelected) UICamera.selectedObject = null; }
    }

    void OnSelect(bool selected) { if (selected) selection = this; else if (selection == this) selection = null; }

    /// <summary>The selected input takes the typed keys (Input.inputString): characters are added, backspace removes one.</summary>
    void Update()
    {
        if (selection != this) return;
        foreach (char c in Input.inputString)
        {
            if (c == '\b') { if (mValue.Length > 0) value = mValue.Substring(0, mValue.Length - 1); }
            else if (c != '\n' && c != '\r') value = mValue + c;
        }
    }
}
