// Stand-in for NGUI's layout side (UIGrid, UITable, UIScrollView, UIDragScrollView, NGUITools): children kept in sibling order and laid out in a row.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    const float cellWidth = 200f;   // NGUI's defaults; no scene values here
    bool mReposition;

    public bool repositionNow { set { if (value) { mReposition = true; enabled = true; } } }

    /// <summary>The active children, in sibling order.</summary>
    public List<Transform> GetChildList()
    {
        var list = new List<Transform>();
        foreach (Transform t in transform) if (t.gameObject.activeSelf) list.Add(t);
        return list;
    }

    void Start() { Reposition(); }
    void Update() { if (mReposition) Reposition(); }

    void Reposition()
    {
        mReposition = false;
        int x = 0;
        foreach (var t in GetChildList()) t.localPosition = new Vector3(cellWidth * x++, 0f, t.localPosition.z);
    }
}

public class UITable : MonoBehaviour
{
    bool mReposition;

    public bool repositionNow { set { if (value) { mReposition = true; enabled = true; } } }

    void Start() { Reposition(); }
    void Update() { if (mReposition) Reposition(); }

    /// <summary>Active children side by side, each as wide as its widget.</summary>
    void Reposition()
    {
        mReposition = false;
        float x = 0f;
        foreach (Transform t in transform)
        {
            if (!t.gameObject.activeSelf) continue;
            t.localPosition = new Vector3(x, 0f, t.localPosition.z);
            var w = t.GetComponents<UIWidget>();
            x += w.Length > 0 ? w[0].width : 0;
        }
    }
}

public class UIScrollView : MonoBehaviour
{
    /// <summary>Nothing is scrolled here: the content is never drawn.</summary>
    public void ResetPosition() { }
}

public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;
}

public static class NGUITools
{
    /// <summary>The T on go or its nearest parent; none is made.</summary>
    public static T FindInParents<T>(GameObject go) where T : Component { return go == null ? null : go.GetComponentInParent<T>(); }
    public static T FindInParents<T>(Transform t) where T : Component { return t == null ? null : t.gameObject.GetComponentInParent<T>(); }

    /// <summary>Widgets are not drawn, so there is nothing to rebuild.</summary>
    public static void MarkParentAsChanged(GameObject go) { }

    public static void Destroy(Object obj)
    {
        if (obj == null) return;
        var go = obj as GameObject;
        if (go != null) go.transform.parent = null;
        Object.Destroy(obj);
    }
}
