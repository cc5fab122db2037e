// Stand-in for iTween: MoveTo with Hashtable arguments, moving the transform on the frame clock and sending "oncomplete".
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeOutCubic, easeOutExpo }

    Vector3 mFrom, mTo;
    float mTime, mElapsed;
    bool mLocal;
    EaseType mEase;
    string mOnComplete;

    public static Hashtable Hash(params object[] args)
    {
        var h = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    /// <summary>
    /// Keys (any case): position, or x/y/z; time (default 1 s) or speed (units per second);
    /// islocal; easetype (default easeOutExpo); oncomplete (sent to the object at the end).
    /// A new MoveTo replaces the object's running one.
    /// </summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        var a = new Hashtable();
        foreach (DictionaryEntry e in args) a[((string)e.Key).ToLower()] = e.Value;
        var c = target.GetComponents<iTween>();
        var t = c.Length > 0 ? c[0] : target.AddComponent<iTween>();
        t.mLocal = a["islocal"] is bool && (bool)a["islocal"];
        t.mFrom = t.mLocal ? target.transform.localPosition : target.transform.position;
        t.mTo = a.ContainsKey("position") ? (Vector3)a["position"] : t.mFrom;
        if (a.ContainsKey("x")) t.mTo.x = System.Convert.ToSingle(a["x"]);
        if (a.ContainsKey("y")) t.mTo.y = System.Convert.ToSingle(a["y"]);
        if (a.ContainsKey("z")) t.mTo.z = System.Convert.ToSingle(a["z"]);
        t.mTime = a.ContainsKey("speed") ? Vector3.Distance(t.mFrom, t.mTo) / System.Convert.ToSingle(a["speed"])
            : a.ContainsKey("time") ? System.Convert.ToSingle(a["time"]) : 1f;
        t.mEase = a["easetype"] is EaseType ? (EaseType)a["easetype"] : EaseType.easeOutExpo;
        t.mOnComplete = a["oncomplete"] as string;
        t.mElapsed = 0f;
        t.enabled = true;
    }

    void Update()
    {
        mElapsed += Time.deltaTime;
        float f = mTime > 0f ? Mathf.Clamp01(mElapsed / mTime) : 1f;
        float e = mEase == EaseType.linear ? f
            : mEase == EaseType.easeOutCubic ? 1f - (1f - f) * (1f - f) * (1f - f)
            : f >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * f);
        var p = mFrom + (mTo - mFrom) * e;
        if (mLocal) transform.localPosition = p; else transform.position = p;
        if (f < 1f) return;
        enabled = false;
        if (!string.IsNullOrEmpty(mOnComplete)) gameObject.SendMessage(mOnComplete, SendMessageOptions.DontRequireReceiver);
    }
}
