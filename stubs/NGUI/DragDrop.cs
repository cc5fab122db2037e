// Stand-in for NGUI's drag and drop (UIDragDropItem, UIDragDropContainer, UIDragDropRoot): the start drags an item with DragTo.
using UnityEngine;

public class UIDragDropItem : MonoBehaviour
{
    public bool cloneOnDrag;
    protected Transform mTrans, mParent, mOTrans;
    protected Collider mCollider;
    protected UIButton mButton;
    protected UIDragScrollView mDragScrollView;
    protected UIRoot mRoot;
    protected UIGrid mGrid;
    protected UITable mTable;
    protected int mTouchID = int.MinValue;

    /// <summary>Caches what the item carries (none is made).</summary>
    protected virtual void Start()
    {
        mTrans = transform;
        var c = GetComponents<Collider>(); mCollider = c.Length > 0 ? c[0] : null;
        var b = GetComponents<UIButton>(); mButton = b.Length > 0 ? b[0] : null;
        var d = GetComponents<UIDragScrollView>(); mDragScrollView = d.Length > 0 ? d[0] : null;
    }

    protected virtual void OnDragDropStart() { }
    /// <summary>Follows the touch: delta in world units.</summary>
    protected virtual void OnDragDropMove(Vector2 delta) { mTrans.position += (Vector3)delta; }
    protected virtual void OnDragDropRelease(GameObject surface) { }

    /// <summary>
    /// The start's `drag ITEM ONTO TARGET`: a whole drag as a touch would do it (touch -1, start, move onto
    /// the target, release with the target as the surface under the touch). A target with no
    /// UIDragDropContainer on it or above it gets one that reparents onto the target itself.
    /// </summary>
    public void DragTo(GameObject target)
    {
        if (mTrans == null) Start();
        if (target != null && NGUITools.FindInParents<UIDragDropContainer>(target) == null)
            target.AddComponent<UIDragDropContainer>().reparentTarget = target.transform;
        UICamera.currentTouchID = -1;
        OnDragDropStart();
        if (target != null) OnDragDropMove(target.transform.position - mTrans.position);
        OnDragDropRelease(target);
    }
}

public class UIDragDropContainer : MonoBehaviour
{
    public Transform reparentTarget;
}

public class UIDragDropRoot : MonoBehaviour
{
    public static Transform root;
    void OnEnable() { root = transform; }
    void OnDisable() { if (root == transform) root = null; }
}
